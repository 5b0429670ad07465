/*
 * Maps a row pairing a nullable UserId with a nullable DepartmentId. The virtual
 * tblDepartmentMaster property reaches the related department master row, and the deletion flag
 * and both dates may be null.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserDepartment
    {
        public long UserDepartmentId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> DepartmentId { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    
        public virtual tblDepartmentMaster tblDepartmentMaster { get; set; }
    }
}
