/*
 * Plain entity for one admin user row, read and tracked through the context's tblAdminUsers set.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblAdminUser
    {
        public long pkUserId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string userEmail { get; set; }
        public string password { get; set; }
        public string phoneNumber { get; set; }
        /// <summary>
        /// These flags are nullable, so a stored row may hold null, and callers must treat null
        /// apart from false.
        /// </summary>
        public Nullable<bool> isActive { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
}
