using GalnoVo.Common.Model;
namespace GalnoVo.Common.Interface
{
    /// <summary>
    /// account settings
    /// </summary>
    public interface IAccountSetting
    {
        /// <summary>
        ///  Get User Account Setting 
        /// </summary>
        ResponseUserAccountSetting getUserAccountSetting(RequestUserAccountSetting request);

        /// <summary>
        /// Change setting by user
        /// </summary>
        bool changeSetting(RequestAccountSetting request);

        /// <summary>
        /// Read notification
        /// </summary>
        bool readNotification(RequestReadNotification request);

        /// <summary>
        /// Logout
        /// </summary>
        ChangePasswordResponse Logout(GalnoVo.Common.Model.RequestLgout request);

        /// <summary>
        /// Check if user exist and device exist
        /// </summary>
        ResponseHeaderModel IsValideUser(RequestHeaderModel request);

        /// <summary>
        /// This returns the change-password response type and does not have a dedicated one.
        /// </summary>
        ChangePasswordResponse ProfessionalInvitation(RequestInvitation model);

        /// <summary>
        /// Account Switch        
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        InvitationToIndividualResponse AccountSwitch(AccountSwitchRequest model);

    }
}
