/*
 * Issues, validates and looks up two kinds of tokens: temp tokens keyed by a device token, and
 * session tokens tied to a user id. A client first gets a temp token from GenerateTempToken.
 * GenerateToken later creates the session row and links it to the temp token named in the current
 * request's Token header, found through KeysByTempToken. Both tables store a generated key pair
 * beside the token value, and the Keys* lookups and GetUserIdBySession hand that pair back.
 * Successful session checks push the expiry forward, and GetTokenExpiryTime is the only source of
 * the lifetime.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace GalnoVo.Infrastructure.Repository
{
    public class TokenRepository : ITokenRepository
    {
        /// <summary>
        /// ValidateAuthenticaion reads this switch; when it is false, every request gets Success
        /// without a database lookup. Nothing in this class sets it to anything but true.
        /// </summary>
        private bool EnabledTokenSecurity = true;

        /// <summary>
        /// Creates a session for a user on one device and returns its token and keys. It returns an
        /// empty TokenResponse when UserId is not positive, when the device token is blank, or when
        /// any step throws; the error is logged, not rethrown.
        /// </summary>
        public TokenResponse GenerateToken(TokenRequest request)
        {
            var response = new TokenResponse();
            try
            {
                using (var context = new GalnoVoContext())
                {
                    if (request.UserId > 0 && !string.IsNullOrWhiteSpace(request.DeviceToken))
                    {
                        // The token value is a hash of a fresh GUID, so it carries no user data
                        // and differs on each call.
                        var hash = SHA256ALGO.HashPassword(Guid.NewGuid().ToString());
                        DateTime issuedTime = DateTime.UtcNow;
                        DateTime expiryTime = GetTokenExpiryTime();
                        var keyPair = AES256.UserKeyPair();
                        // Sessions with the same device token and device type are deleted first,
                        // so the insert below leaves one session row per device. The lookup
                        // compares against the trimmed device token, while the new row stores it
                        // as sent.
                        var oldTokens = context.tblSessionTokens.Where(x => x.DeviceToken == request.DeviceToken.Trim() && x.DeviceType == request.DeviceType).ToList();
                        if (oldTokens != null && oldTokens.Count > 0)
                        {
                            context.tblSessionTokens.RemoveRange(oldTokens);
                            context.SaveChanges();
                        }
                        // Treats the current request's Token header as a temp token. If the header
                        // is missing or matches no temp token, TempTokenId keeps its default and
                        // the session is saved without a link.
                        var tempSession = KeysByTempToken();
                        var session = new tblSessionToken
                        {
                            UserId = request.UserId,
                            TokenValue = hash.HashedPassword,
                            IssuedTime = issuedTime,
                            ExpiryTime = expiryTime,
                            PublicKey = keyPair.PublicKey,
                            PrivateKey = keyPair.PrivateKey,
                            IsDeleted = false,
                            DeviceToken = request.DeviceToken,
                            DeviceType = request.DeviceType,
                            TempTokenId = tempSession.TempTokenId
                        };
                        context.tblSessionTokens.Add(session);
                        // The response is filled only after SaveChanges succeeds, so a failed
                        // insert leaves the caller with an empty response.
                        context.SaveChanges();
                        response.UserId = request.UserId;
                        response.IssuedOn = issuedTime;
                        response.ExpiresOn = expiryTime;
                        response.PublicKey = keyPair.PublicKey;
                        response.PrivateKey = keyPair.PrivateKey;
                        response.TokenValue = hash.HashedPassword;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "GenerateToken", request);
            }
            return response;
        }

        /// <summary>
        /// Issues a temp token for a device before any user session exists. A blank device token
        /// yields an empty response, and unlike GenerateToken, failures are logged and rethrown.
        /// </summary>
        public TempTokenResponse GenerateTempToken(TempTokenRequest request)
        {
            var response = new TempTokenResponse();
            try
            {
                if (!string.IsNullOrWhiteSpace(request.DeviceToken))
                {
                    using (var context = new GalnoVoContext())
                    {
                        // Clears earlier temp tokens for this device in a separate context and
                        // commits at once, so the existence check below normally finds nothing.
                        RemoveATempToken(request.DeviceToken);
                        var keyPair = AES256.UserKeyPair();
                        // If a row for the trimmed device token remains, no token is created and
                        // the response stays empty. This happens, for example, when the removal
                        // matched only the untrimmed value or failed silently.
                        if (context.tblTempTokens.FirstOrDefault(x => x.DeviceToken == request.DeviceToken.Trim()) == null)
                        {
                            var hash = SHA256ALGO.HashPassword(Guid.NewGuid().ToString());
                            string tokenValue = hash.HashedPassword;
                            var tempToken = new tblTempToken();
                            tempToken.TokenValue = tokenValue;
                            tempToken.DeviceToken = request.DeviceToken;
                            tempToken.DeviceType = request.DeviceType;
                            tempToken.PrivateKey = keyPair.PrivateKey;
                            tempToken.PublicKey = keyPair.PublicKey;
                            tempToken.IsDeleted = false;
                            tempToken.CreatedDate = DateTime.UtcNow;
                            context.tblTempTokens.Add(tempToken);
                            context.SaveChanges();
                            response.TokenValue = hash.HashedPassword;
                            response.PrivateKey = keyPair.PrivateKey;
                            response.PublicKey = keyPair.PublicKey;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository", "GenerateTempToken", request);
                throw;
            }
            return response;
        }

        /// <summary>
        /// Maps a temp token value to the device token it was issued for. It returns an empty
        /// string when no row matches or the lookup throws; a null argument fails on Trim and ends
        /// in the catch.
        /// </summary>
        public string GetDeviceUniqueIdByTempToken(string TokenValue)
        {
            string deviceToken = string.Empty;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var tempToken = context.tblTempTokens.FirstOrDefault(x => x.TokenValue == TokenValue.Trim());
                    if (tempToken != null)
                    {
                        deviceToken = tempToken.DeviceToken;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "GetUniqueIdByTempToken");
            }
            return deviceToken;
        }

        /// <summary>
        /// Returns a TokenStatusCode as an int. The result is Invalid when the token is blank or
        /// Type is not positive; otherwise it is Success or Failed from the table that Type
        /// selects. Temp tokens are checked only for existence, with no expiry or deleted flag.
        /// There is no try/catch, so database errors reach the caller.
        /// </summary>
        public int ValidateAuthenticaion(ServiceAuthenticationRequest request)
        {
            int result = (int)TokenStatusCode.Invalid;
            if (EnabledTokenSecurity)
            {
                if (!string.IsNullOrWhiteSpace(request.Token) && request.Type > 0)
                {
                    using (var context = new GalnoVoContext())
                    {
                        if (request.Type == (int)TokenType.TempToken)
                        {
                            if (context.tblTempTokens.Where(x => x.TokenValue == request.Token).FirstOrDefault() != null)
                            {
                                result = (int)TokenStatusCode.Success;
                            }
                            else
                            {
                                result = (int)TokenStatusCode.Failed;
                            }
                        }
                        else
                        {
                            DateTime now = DateTime.UtcNow;
                            // A session passes only if it is not flagged deleted and its expiry is
                            // still later than this UTC instant.
                            var tokenVal = context.tblSessionTokens.Where(x => x.TokenValue == request.Token && x.IsDeleted == false && x.ExpiryTime > now).FirstOrDefault();
                            if (tokenVal != null)
                            {
                                // Flags every other session row of the same user as deleted. A
                                // successful check on one device therefore ends that user's
                                // sessions on all other devices.
                                var otherTokens = context.tblSessionTokens.Where(x => x.UserId == tokenVal.UserId && x.TokenValue != request.Token).ToList();
                                if (otherTokens != null && otherTokens.Count > 0)
                                {
                                    foreach (var otherToken in otherTokens)
                                    {
                                        otherToken.IsDeleted = true;
                                    }
                                    context.SaveChanges();
                                }
                                result = (int)TokenStatusCode.Success;
                                // Each successful call resets the expiry to now plus the
                                // configured lifetime. For example, with a 30-minute setting, a
                                // call at 10:00 UTC keeps the token valid until 10:30.
                                tokenVal.ExpiryTime = GetTokenExpiryTime();
                                context.SaveChanges();
                            }
                            else
                            {
                                result = (int)TokenStatusCode.Failed;
                            }
                        }
                    }
                }
            }
            else
            {
                result = (int)TokenStatusCode.Success;
            }
            return result;
        }

        /// <summary>
        /// Accepts either token kind and uses Type only to require that it is positive. A temp
        /// token match wins first; otherwise an active session is required and its expiry is pushed
        /// forward. Unlike ValidateAuthenticaion, it leaves the user's other sessions alone. Errors
        /// are logged and the result keeps whatever value it had so far.
        /// </summary>
        public int ValidateBothToken(ServiceAuthenticationRequest request)
        {
            int result = (int)TokenStatusCode.Invalid;
            try
            {
                if (!string.IsNullOrWhiteSpace(request.Token) && request.Type > 0)
                {
                    using (var context = new GalnoVoContext())
                    {
                        if (context.tblTempTokens.Where(x => x.TokenValue == request.Token).FirstOrDefault() != null)
                        {
                            result = (int)TokenStatusCode.Success;
                        }
                        else
                        {
                            DateTime now = DateTime.UtcNow;
                            var session = context.tblSessionTokens.Where(x => x.TokenValue == request.Token && x.IsDeleted == false && x.ExpiryTime > now).FirstOrDefault();
                            if (session != null)
                            {
                                result = (int)TokenStatusCode.Success;
                                session.ExpiryTime = GetTokenExpiryTime();
                                context.SaveChanges();
                            }
                            else
                            {
                                result = (int)TokenStatusCode.Failed;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "ValidateBothToken");
            }
            return result;
        }

        /// <summary>
        /// Removes spaces, colons and hyphens, then requires exactly twelve hex digits. For
        /// example, "00:1A:2B:3C:4D:5e" becomes "001A2B3C4D5e" and is valid, while eleven digits
        /// are not. The result is a text label, not a bool.
        /// </summary>
        public string ValidateMacAddress(string DeviceUniqueId)
        {
            DeviceUniqueId = DeviceUniqueId.Replace(" ", "").Replace(":", "").Replace("-", "");
            Regex regex = new Regex("^[a-fA-F0-9]{12}$");
            if (regex.IsMatch(DeviceUniqueId))
            {
                return "Valid Mac";
            }
            return "Invalid Mac";
        }

        /// <summary>
        /// Deletes every temp token whose device token equals the argument exactly. Any exception
        /// is swallowed without logging, so callers cannot tell whether rows were removed.
        /// </summary>
        public void RemoveATempToken(string DeviceUniqueId)
        {
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var tempTokens = context.tblTempTokens.Where(x => x.DeviceToken == DeviceUniqueId).ToList();
                    if (tempTokens != null && tempTokens.Count > 0)
                    {
                        context.tblTempTokens.RemoveRange(tempTokens);
                        context.SaveChanges();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the session named by the current request's Token header to its user id and
        /// keys, whatever its deleted flag or expiry. A missing header or a null UserId throws
        /// inside the try and is logged; an unmatched token simply leaves the response empty.
        /// </summary>
        public SessionResponse GetUserIdBySession()
        {
            var response = new SessionResponse();
            // When Web API is hosted on ASP.NET, it stores the current HttpRequestMessage under
            // this key. This read happens before the try, so calling outside a request context
            // throws to the caller.
            var httpRequest = HttpContext.Current.Items["MS_HttpRequestMessage"] as HttpRequestMessage;
            try
            {
                string token = httpRequest.Headers.GetValues("Token").First();
                using (var context = new GalnoVoContext())
                {
                    var session = context.tblSessionTokens.Where(x => x.TokenValue == token).FirstOrDefault();
                    if (session != null)
                    {
                        response.UserId = session.UserId.Value;
                        response.PrivateKey = session.PrivateKey;
                        response.PublicKey = session.PublicKey;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "GetPatientIdByToken");
            }
            return response;
        }

        /// <summary>
        /// Returns the id, keys and device token of the temp token in the current request's Token
        /// header; the fields stay unset when the header is missing or matches nothing.
        /// GenerateToken relies on this to link the new session.
        /// </summary>
        public SessionResponse KeysByTempToken()
        {
            var response = new SessionResponse();
            var httpRequest = HttpContext.Current.Items["MS_HttpRequestMessage"] as HttpRequestMessage;
            try
            {
                string token = httpRequest.Headers.GetValues("Token").First();
                using (var context = new GalnoVoContext())
                {
                    var tempToken = context.tblTempTokens.Where(x => x.TokenValue == token).FirstOrDefault();
                    if (tempToken != null)
                    {
                        response.TempTokenId = tempToken.TempTokenId;
                        response.PrivateKey = tempToken.PrivateKey;
                        response.PublicKey = tempToken.PublicKey;
                        response.DeviceToken = tempToken.DeviceToken;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "KeysByTempToken");
            }
            return response;
        }

        /// <summary>
        /// Runs the same lookup as the header-based overload, but for a token passed in directly,
        /// so it needs no HTTP request.
        /// </summary>
        public SessionResponse KeysByTempToken(string token)
        {
            var response = new SessionResponse();
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var tempToken = context.tblTempTokens.Where(x => x.TokenValue == token).FirstOrDefault();
                    if (tempToken != null)
                    {
                        response.TempTokenId = tempToken.TempTokenId;
                        response.PrivateKey = tempToken.PrivateKey;
                        response.PublicKey = tempToken.PublicKey;
                        response.DeviceToken = tempToken.DeviceToken;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "KeysByTempToken");
            }
            return response;
        }

        /// <summary>
        /// Returns the token value, keys and device token of the session named in the Token header,
        /// whatever its expiry or deleted flag. The result is built as a SessionResponse and
        /// returned as TempSessionResponse.
        /// </summary>
        public TempSessionResponse KeysBySessionToken()
        {
            var response = new SessionResponse();
            var httpRequest = HttpContext.Current.Items["MS_HttpRequestMessage"] as HttpRequestMessage;
            try
            {
                string token = httpRequest.Headers.GetValues("Token").First();
                using (var context = new GalnoVoContext())
                {
                    var session = context.tblSessionTokens.Where(x => x.TokenValue == token).FirstOrDefault();
                    if (session != null)
                    {
                        response.Token = session.TokenValue;
                        response.PrivateKey = session.PrivateKey;
                        response.PublicKey = session.PublicKey;
                        response.DeviceToken = session.DeviceToken;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "KeysByTempToken");
            }
            return response;
        }

        /// <summary>
        /// This explicit-token variant fills only the two keys and leaves the token value and
        /// device token unset.
        /// </summary>
        public TempSessionResponse KeysBySessionToken(string token)
        {
            var response = new SessionResponse();
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var session = context.tblSessionTokens.Where(x => x.TokenValue == token).FirstOrDefault();
                    if (session != null)
                    {
                        response.PrivateKey = session.PrivateKey;
                        response.PublicKey = session.PublicKey;
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "TokenRepository.cs", "KeysByTempToken");
            }
            return response;
        }

        /// <summary>
        /// The lifetime in minutes comes from the AuthTokenExpiry app setting. A missing setting
        /// converts to 0, giving an expiry of now; a non-numeric value throws FormatException.
        /// </summary>
        public DateTime GetTokenExpiryTime()
        {
            return DateTime.UtcNow.AddMinutes(Convert.ToInt32(ConfigurationManager.AppSettings["AuthTokenExpiry"]));
        }
    }
}
