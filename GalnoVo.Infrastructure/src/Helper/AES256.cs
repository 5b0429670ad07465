using GalnoVo.Common.Model;
using System;
using System.Security.Cryptography;

namespace GalnoVo.Infrastructure
{
    public static class AES256
    {
        /// <summary>
        /// Makes a fresh AES-256 key pair for a session: PrivateKey is the 32-byte key and
        /// PublicKey the 16-byte initialisation vector, both as Base64 text.
        /// </summary>
        public static Aes256KeyPairResponse UserKeyPair()
        {
            using (var aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.GenerateKey();
                aes.GenerateIV();
                return new Aes256KeyPairResponse
                {
                    PrivateKey = Convert.ToBase64String(aes.Key),
                    PublicKey = Convert.ToBase64String(aes.IV)
                };
            }
        }
    }
}
