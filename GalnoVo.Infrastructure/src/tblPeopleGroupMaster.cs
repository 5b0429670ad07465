/*
 * Lookup entity for a named people group with a description, a short status code and an active
 * flag.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPeopleGroupMaster
    {
        public int PeopleGroupMasterId { get; set; }
        public string GroupName { get; set; }
        public string GroupDescription { get; set; }
        public Nullable<short> statusCode { get; set; }
        public Nullable<bool> IsActive { get; set; }
    }
}
