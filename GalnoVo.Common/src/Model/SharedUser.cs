namespace GalnoVo.Common.Model
{
    /// <summary>
    /// A user tagged in a post.
    /// </summary>
    public class SharedUser
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public int UserType { get; set; }
        public string tagToProfileImage { get; set; }
    }
}
