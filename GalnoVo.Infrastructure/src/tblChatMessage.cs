/*
 * Entity for one message between chat users, holding text, an optional file URL and file type, a
 * soft-delete flag and timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblChatMessage
    {
        public long ChatMessageId { get; set; }
        public Nullable<long> ChatFromId { get; set; }
        public Nullable<long> ChatToId { get; set; }
        public string Message { get; set; }
        public string FileUrl { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string FileType { get; set; }
    
        /// <summary>
        /// Single reference to a tblChatUser; being virtual, it is fetched on first access when
        /// lazy loading is on.
        /// </summary>
        public virtual tblChatUser tblChatUser { get; set; }
    }
}
