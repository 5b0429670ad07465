/*
 * Requests one page of chat history between a sender and a receiver. It starts on page 1 with
 * lastMessageId 0, and neither id has any default other than 0.
 */
using GalnoVo.Common.Model.Chat;
namespace GalnoVo.Common.Model.Chat.GalnoVo.Chats
{
    public class ReqChatHistory
    {
        public ReqChatHistory()
        {
            pageNo = 1;
            lastMessageId = 0;
        }

        public long lastMessageId { get; set; }
        public long senderId { get; set; }
        public long receiverId { get; set; }
        public int pageNo { get; set; }
    }
}
