namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Latitude and longitude found for an address.
    /// </summary>
    public class RespCordinates
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
