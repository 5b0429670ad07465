using GalnoVo.Common.Model;

namespace GalnoVo.Infrastructure.Repository
{
    public class AndroidPushNotificationRespository
    {
        /// <summary>
        /// Posts the push message to the Android push gateway named by the appSetting AndroidPushUrl.
        /// </summary>
        public bool AndroidPushNotification(PushNotificationModel objPush)
        {
            return IOSPushNotificationRepository.PostToGateway("AndroidPushUrl", objPush);
        }
    }
}
