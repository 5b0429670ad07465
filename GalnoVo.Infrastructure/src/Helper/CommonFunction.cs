using System.Security.Cryptography;

// Declared in GalnoVo.Common.Utilities because every caller (repositories and HomeController)
// imports that namespace.
namespace GalnoVo.Common.Utilities
{
    public static class CommonFunction
    {
        private const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// Returns a random code of upper-case letters and digits, from a cryptographic random
        /// source. Without a length it is 8 characters long.
        /// </summary>
        public static string RandomString(int length = 8)
        {
            char[] result = new char[length];
            byte[] buffer = new byte[1];
            using (var rng = RandomNumberGenerator.Create())
            {
                int i = 0;
                while (i < length)
                {
                    rng.GetBytes(buffer);
                    // 252 is the largest multiple of 36 below 256, so every character is equally likely.
                    if (buffer[0] < 252)
                    {
                        result[i++] = Characters[buffer[0] % Characters.Length];
                    }
                }
            }
            return new string(result);
        }
    }
}
