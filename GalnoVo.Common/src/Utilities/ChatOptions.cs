/*
 * Chat option codes start at 1, so zero names no member.
 */
namespace GalnoVo.Common.Utilities
{
    public enum ChatOptions
    {
        Chat = 1,

        PostChat = 2,

        PostNotChat = 3
    }
}
