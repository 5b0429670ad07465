namespace GalnoVo.Common.Model
{
    /// <summary>
    /// A hashed password and the salt it was hashed with, both as text so that they can be stored
    /// and compared as strings.
    /// </summary>
    public class EncryptionResponse
    {
        public string hashedPassword { get; set; }
        public string slatBytes { get; set; }
    }
}
