/*
 * Lookup entity for a department with name and description, linked to user department rows.
 */
namespace GalnoVo.Infrastructure
{
    using System.Collections.Generic;
    
    public partial class tblDepartmentMaster
    {
        /// <summary>
        /// The collection starts empty so a new department can take rows with Add before saving.
        /// </summary>
        public tblDepartmentMaster()
        {
            this.tblUserDepartments = new HashSet<tblUserDepartment>();
        }
    
        public long DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<tblUserDepartment> tblUserDepartments { get; set; }
    }
}
