using System.Collections.Generic;
using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    /// User registration
    /// </summary>
    public interface ISignUpRepository
    {
        /// <summary>
        ///  FirstStepSignUp
        /// </summary>
        SignUpFirstStepResult FirstStepSignUp(SignUpModel model);

        /// <summary>
        ///  SignUp Account Setup
        /// </summary>
        SignUpFirstStepResult SignUpAccountSetup(SignUpModel model);

        /// <summary>
        /// This shares its signature with SignUpAccountSetup; the two are separate implementations.
        /// </summary>
        SignUpFirstStepResult SignUpAccountSetupUpdated(SignUpModel model);

        /// <summary>
        ///  Last Sign Up Step
        /// </summary>
        SignUpFirstStepResult SignUpCompleteProfileSetup(SignUpModel model);

        /// <summary>
        /// This returns the same result type as every other sign-up step.
        /// </summary>
        SignUpFirstStepResult SignUpFinalStepSetup(SignUpModel model);
        List<ResponseDiscoverUserList> DiscoverUsersList(RequestDiscoverUsers request);
        List<ResponseDiscoverPost> DiscoverPostUsersList(RequestDiscoverPostNew request);

        /// <summary>
        /// The v2 lookup returns one root object instead of a list.
        /// </summary>
        RootEventObject DiscoverPostUsersListV2(RequestDiscoverPostNew req);

        /// <summary>
        /// Sign up from web portal
        /// </summary>
        SignUpFirstStepResult SignUpFromWeb(SignUpModelWeb model);

        /// <summary>
        /// Filename names a template that the implementation reads.
        /// </summary>
        string ReadEmailformats(string Filename);

        /// <summary>
        /// This checks whether the model's email is already registered.
        /// </summary>
        bool IsRegisteredMail(SignUpModel model);
    }
}
