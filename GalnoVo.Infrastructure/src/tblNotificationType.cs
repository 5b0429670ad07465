/*
 * Lookup entity pairing an integer id with a detail text.
 */
namespace GalnoVo.Infrastructure
{
    public partial class tblNotificationType
    {
        public int notificationId { get; set; }
        public string detail { get; set; }
    }
}
