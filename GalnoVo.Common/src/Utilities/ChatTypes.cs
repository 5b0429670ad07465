/*
 * Chat kind codes start at 1, so zero names no member.
 */
namespace GalnoVo.Common.Utilities
{
    public enum ChatTypes
    { 
        Chat=1,

        SharedPost=2
    }
}
