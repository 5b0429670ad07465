namespace GalnoVo.Common.Model
{
    public class ResponseAccountSettingCommon
    {
        public ResponseAccountSettingCommon()
        {
            // Both members start as empty objects rather than null.
            UserDetail = new User();
            Departments = new UserDepartments();
        }

        public User UserDetail { get; set; }
        public UserDepartments Departments { get; set; }
    }
}
