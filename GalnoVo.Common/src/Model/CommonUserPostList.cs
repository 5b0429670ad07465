namespace GalnoVo.Common.Model
{
    /// <summary>
    /// An id in a post request: a tagged user's id in TaggedUsers, a category id in
    /// mappedCategory. It is an int because category ids are ints.
    /// </summary>
    public class CommonUserPostList
    {
        public int Id { get; set; }
    }
}
