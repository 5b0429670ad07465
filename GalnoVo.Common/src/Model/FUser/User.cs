namespace GalnoVo.Common.Model.FUser
{
    /// <summary>
    /// Holder for the user detail in ResponseAccountSettingCommon.UserDetail; no code reads it,
    /// so it has no members yet. It lives in its own namespace so that `User` stays the chat
    /// user where GalnoVo.Common.Model.Chat is used.
    /// </summary>
    public class User
    {
    }

    /// <summary>
    /// Holder for ResponseAccountSettingCommon.Departments; no code reads it, so it has no members
    /// yet.
    /// </summary>
    public class UserDepartments
    {
    }
}
