using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Security.Cryptography;

namespace GalnoVo.Infrastructure
{
    /// <summary>
    /// Password hashing with PBKDF2 (HMAC-SHA1, 10000 iterations, 16-byte salt, 32-byte hash).
    /// The salt and the hash are stored as Base64 text in tblUser.hashedSalt and hashedPassword.
    /// </summary>
    public class PBKDF2
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        /// <summary>
        /// Hashes a new password with a fresh random salt. Returns null for a null password.
        /// </summary>
        public EncryptionResponse HashPassword(string password)
        {
            if (password == null)
            {
                return null;
            }
            byte[] salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            return Hash(password, salt);
        }

        /// <summary>
        /// Hashes a password again with the stored Base64 salt, so that the result's
        /// hashedPassword can be compared with the stored hash. Returns null when the password or
        /// the salt is missing or the salt is not Base64.
        /// </summary>
        public EncryptionResponse HashPasswordDecryption(string password, string salt)
        {
            if (password == null || string.IsNullOrEmpty(salt))
            {
                return null;
            }
            try
            {
                return Hash(password, Convert.FromBase64String(salt));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static EncryptionResponse Hash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return new EncryptionResponse
                {
                    hashedPassword = Convert.ToBase64String(pbkdf2.GetBytes(HashSize)),
                    slatBytes = Convert.ToBase64String(salt)
                };
            }
        }
    }
}
