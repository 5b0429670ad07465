/*
 * Maps one attachment row: its URL, type, duration, pixel height and width, a nullable isDeleted
 * flag and timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserPostAttachment
    {
        /// <summary>
        /// One file of a post. UserPostId has no navigation property in this class.
        /// </summary>
        public long UserPostAttachmentId { get; set; }
        public Nullable<long> UserPostId { get; set; }
        public string AttachmentUrl { get; set; }
        public Nullable<int> AttachmentType { get; set; }
        /// <summary>
        /// Duration, height and width are nullable longs here, whereas tblUserPost keeps the
        /// duration as a string and the size as ints.
        /// </summary>
        public Nullable<long> AttachmentDuration { get; set; }
        public Nullable<long> AttachmentFileHeight { get; set; }
        public Nullable<long> AttachmentFileWidth { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
