/*
 * Chat permission codes 1 to 4, so zero, the default, names none.
 */
namespace GalnoVo.Common.Utilities
{
    public enum ChatUserStatus
    { 
        AbleToChat = 1,

        Blocked=2,

        NotFollowing=3,

        NoOneMessageMe=4
    }
}
