/*
 * Entity for one chat row with sender, receiver, optional group id, read flag and chat type,
 * stored without navigation properties.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblChat
    {
        public long id { get; set; }
        public Nullable<long> receiverId { get; set; }
        public string message { get; set; }
        /// <summary>
        /// time is text, so ordering or comparing by it follows string rules rather than date
        /// rules.
        /// </summary>
        public string time { get; set; }
        public Nullable<long> senderId { get; set; }
        public Nullable<long> groupId { get; set; }
        public Nullable<bool> isRead { get; set; }
        public Nullable<int> chatType { get; set; }
    }
}
