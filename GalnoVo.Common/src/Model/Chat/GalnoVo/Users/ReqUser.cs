/*
 * A request that carries only a user id, typed int where the other chat models use long.
 */
namespace GalnoVo.Common.Model.Chat.GalnoVo.Users
{
    public class ReqUser
    {
        public int userId { get; set; }
    }
}
