using GalnoVo.Common.Phase2.Model;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    /// User registration
    /// </summary>
    public interface ISignUpV1Repository
    {
        /// <summary>
        ///  Account Setup Repository Post implimentaion
        /// </summary>
        SignUpV1Result AccountSetup(AccountSetUpModelV2 model);

        /// <summary>
        /// Getting Started Step
        /// </summary>
        SignUpV1Result GettingStarted(GettingStarted model);

        /// <summary>
        /// Final Step
        /// </summary>
        SignUpV1Result FinalStep(FinalSetup model);
    }
}
