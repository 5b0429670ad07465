/*
 * Entity recording one view of a post by a user id, with timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPostView
    {
        public long PostViewId { get; set; }
        public long UserPostId { get; set; }
        public long ViewedBy { get; set; }
        public Nullable<System.DateTime> createdDate { get; set; }
        public Nullable<System.DateTime> updatedDate { get; set; }
        /// <summary>
        /// Non-nullable isDelete starts as false on a new row, so a view counts as present unless
        /// set.
        /// </summary>
        public bool isDelete { get; set; }
    
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
