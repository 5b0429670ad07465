namespace GalnoVo.Infrastructure
{
    public static class Cryptography
    {
        /// <summary>
        /// The forgot-password action creates this object but calls nothing on it, so it has no
        /// members of its own.
        /// </summary>
        public class TripleDESAlgo
        {
        }
    }
}
