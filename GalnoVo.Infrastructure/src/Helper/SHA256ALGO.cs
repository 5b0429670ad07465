using System;
using System.Security.Cryptography;
using System.Text;

namespace GalnoVo.Infrastructure
{
    public static class SHA256ALGO
    {
        /// <summary>
        /// Hashes the text with SHA-256 and returns the digest as 64 lower-case hex characters.
        /// The session and temp tokens are made this way from a new Guid.
        /// </summary>
        public static SHA256Response HashPassword(string text)
        {
            using (var sha = SHA256.Create())
            {
                byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return new SHA256Response { HashedPassword = BitConverter.ToString(digest).Replace("-", "").ToLowerInvariant() };
            }
        }
    }

    /// <summary>
    /// The result of SHA256ALGO.HashPassword.
    /// </summary>
    public class SHA256Response
    {
        public string HashedPassword { get; set; }
    }
}
