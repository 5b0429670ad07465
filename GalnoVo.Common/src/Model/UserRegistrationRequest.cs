/*
 * Shapes for request headers and for issuing tokens and sessions: a device token and user id
 * coming in, a status code and message going out, token requests and responses with key pairs and
 * validity times, and requests that carry a plain-text password. TokenResponse builds on
 * TempTokenResponse, so a full token has the same value and key pair as a temporary one plus an
 * id, a user, and issue and expiry times. Constructors start the token and key strings empty, so
 * none of them begins as null.
 */
using System;

namespace GalnoVo.Common.Model
{
    public class RequestHeaderModel
    {
        public RequestHeaderModel() {
            deviceToken = string.Empty;
            userId = 0;
        }
        public string deviceToken { get; set; }
        public long userId { get; set; }
    }
    public class ResponseHeaderModel
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }

    
    /// <summary>
    /// to receive request for token
    /// </summary>
    public class TokenRequest
    {
        /// <summary>
        /// UserId starts at 0 and DeviceToken empty. DeviceType has no constructor default and is 0
        /// as well.
        /// </summary>
        public TokenRequest()
        {
            IsSuccess = false;
            UserId = 0;
            DeviceToken = string.Empty;
        }
        public bool IsSuccess { get; set; }
        public long UserId { get; set; }
        public string DeviceToken { get; set; }
        public int DeviceType { get; set; }
    }

    /// <summary>
    /// to generate token
    /// </summary>
    public class TokenResponse : TempTokenResponse
    {
        /// <summary>
        /// TempTokenResponse's constructor runs first and already empties the three strings; this
        /// one sets them again. IssuedOn and ExpiresOn both start at construction time in UTC, so a
        /// new response has a zero-length validity window until the caller sets an expiry.
        /// </summary>
        public TokenResponse()
        {
            TokenId = 0;
            UserId = 0;
            PublicKey = string.Empty;
            PrivateKey = string.Empty;
            TokenValue = string.Empty;
            IssuedOn = DateTime.UtcNow;
            ExpiresOn = DateTime.UtcNow;
        }
        public long TokenId { get; set; }
        public long UserId { get; set; }
        public DateTime IssuedOn { get; set; }
        public DateTime ExpiresOn { get; set; }
    }

    /// <summary>
    /// to receive request for session
    /// </summary>
    public class TempTokenRequest
    {
        public TempTokenRequest()
        {
            DeviceToken = string.Empty;
        }
        
        /// <summary>
        /// User Device Token
        /// </summary>
        public string DeviceToken { get; set; }
        public int DeviceType { get; set; }
    }

    /// <summary>
    /// to generate session
    /// </summary>
    public class TempTokenResponse
    {
        public TempTokenResponse()
        {
            PublicKey = string.Empty;
            PrivateKey = string.Empty;
            TokenValue = string.Empty;
        }
        public string TokenValue { get; set; }
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
    }

    /// <summary>
    /// to Generate session
    /// </summary>
    public class SessionResponse : TempSessionResponse
    {
        public long UserId { get; set; }
    }

    /// <summary>
    /// to receive Aes256 password
    /// </summary>
    public class EncryptionAes256Request
    {
        /// <summary>
        /// Password starts empty. EncryptionSha256Request inherits this property and this
        /// constructor unchanged and adds nothing of its own.
        /// </summary>
        public EncryptionAes256Request()
        {
            Password = string.Empty;
        }
        /// <summary>
        /// Plain text password
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// to send Aes256 password
    /// </summary>
    public class Aes256KeyPairResponse
    {
        /// <summary>
        /// Both keys start as empty strings, so a response whose keys are never set reads as empty
        /// rather than null.
        /// </summary>
        public Aes256KeyPairResponse()
        {
            PrivateKey = string.Empty;
            PublicKey = string.Empty;
        }
        public string PrivateKey { get; set; }
        public string PublicKey { get; set; }
    }

    /// <summary>
    /// to receive Sha256 password
    /// </summary>
    public class EncryptionSha256Request : EncryptionAes256Request
    {
        
    }
}
