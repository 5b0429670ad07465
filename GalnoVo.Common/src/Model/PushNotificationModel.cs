namespace GalnoVo.Common.Model
{
    /// <summary>
    /// One push to send: the device it goes to, the kind of device (a DeviceTypes value: 1 for
    /// iOS, 2 for Android) and the JSON payload.
    /// </summary>
    public class PushNotificationModel
    {
        public string deviceKey { get; set; }
        public int deviceType { get; set; }
        public string message { get; set; }
    }
}
