using GalnoVo.Common.Model;
using System;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    ///     Authentication interface for API's
    /// </summary>
    public interface ITokenRepository
    {

        /// <summary>
        ///     generate token implementation
        /// </summary>
        /// <param name="request">as per the user access level api key</param>
        /// <returns>returns api key</returns>
        TokenResponse GenerateToken(TokenRequest request);

        /// <summary>
        ///     generate temp token implementation 
        /// </summary>
        /// <param name="objReq">as per user selected option</param>
        /// <returns>returns temp token</returns>
        TempTokenResponse GenerateTempToken(TempTokenRequest objReq);

        /// <summary>
        ///     Validate user
        /// </summary>
        /// <param name="objReq">token, macAddress,DeviceId</param>
        /// <returns>returns validate authentication</returns>
        int ValidateAuthenticaion(ServiceAuthenticationRequest objReq);

        /// <summary>
        /// This validates both the session token and the temp token on one request.
        /// </summary>
        int ValidateBothToken(ServiceAuthenticationRequest request);

        /// <summary>
        /// get device unique Id based on user temp token
        /// </summary>
        /// <param name="tempToken">user temp token</param>
        /// <returns>returns deviceUniqueId</returns>
        string GetDeviceUniqueIdByTempToken(string tempToken);

        /// <summary>
        /// To Validate the from the client passed MAC address
        /// </summary>
        /// <param name="deviceUniqueId">Client passed DeviceId</param>
        /// <returns>returns validate based on user selected option</returns>
        string ValidateMacAddress(string deviceUniqueId);

        /// <summary>
        /// This removes the temp token tied to the device id.
        /// </summary>
        void RemoveATempToken(string DeviceUniqueId);

        /// <summary>
        ///     to get user Id from session
        /// </summary>
        /// <returns>returns user id</returns>
        SessionResponse GetUserIdBySession();

        /// <summary>
        /// The overload without parameters must find the token from ambient request context, since
        /// none is passed in.
        /// </summary>
        SessionResponse KeysByTempToken();

        SessionResponse KeysByTempToken(string token);

        /// <summary>
        /// This mirrors KeysByTempToken for the session token, with and without an explicit token.
        /// </summary>
        TempSessionResponse KeysBySessionToken();

        TempSessionResponse KeysBySessionToken(string token);

        /// <summary>
        /// This gives the expiry time for tokens issued now.
        /// </summary>
        DateTime GetTokenExpiryTime();
    }
}
