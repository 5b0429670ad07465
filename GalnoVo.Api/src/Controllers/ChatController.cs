/*
 * Serves chat over both HTTP endpoints and a WebSocket channel. A GET upgrades the connection to a
 * WebSocket whose handler joins a process-wide collection keyed by "Live" plus the user id. Each
 * incoming JSON message is checked against the receiver's block and messaging settings, saved,
 * acknowledged to the sender, and then relayed to the receiver's socket or sent as a push when the
 * receiver has no socket. The post-sharing endpoint runs temporary handlers through open, message
 * and close so the same relay logic carries a shared post. The other endpoints wrap repository
 * calls in ChatResponse envelopes, mostly using 200 for success, 417 for empty or failed results,
 * and 304 after a caught exception.
 */
using GalnoVo.Api.Filters;
using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Chat;
using GalnoVo.Common.Model.Chat.GalnoVo.Chats;
using GalnoVo.Common.Model.Chat.GalnoVo.Users;
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure.Repository;
using GalnoVo.Infrastructure.Repository.Chat;
using Microsoft.Web.WebSockets;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace GalnoVo.Api.Controllers
{
    public class ChatController : ApiController
    {
        [HttpGet]
        [CommonAuthorization]
        public HttpResponseMessage ConnectSocket(long UserId)
        {
            // The request is created here and never sent; it is only a factory for the response
            // messages below.
            HttpRequestMessage request = new HttpRequestMessage();
            try
            {
                // Registers a handler for this user with the current ASP.NET context; the
                // handler's OnOpen, OnMessage and OnClose then run for the lifetime of the socket.
                HttpContext.Current.AcceptWebSocketRequest(new ChatWebSocketHandler(UserId.ToString()));
                // Returns 101 Switching Protocols to complete the upgrade handshake.
                return request.CreateResponse(HttpStatusCode.SwitchingProtocols);
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "ConnectSocket");
                // Any failure to accept is logged with only the exception message and reported as
                // 400.
                return request.CreateResponse(HttpStatusCode.BadRequest);
            }
        }
        class ChatWebSocketHandler : Microsoft.Web.WebSockets.WebSocketHandler
        {
            /// <summary>
            /// Static, so every handler instance in the process shares this registry; all reads and
            /// writes below lock on it.
            /// </summary>
            private static WebSocketCollection _chatClients = new WebSocketCollection();
            /// <summary>
            /// Registry key, e.g. user 42 becomes "Live42"; FindClient rebuilds the same form to
            /// look a user up.
            /// </summary>
            private string _userid;
            string Prefix = "Live";
            public ChatWebSocketHandler(string userid)
            {
                _userid = Prefix + userid;
            }

            public override void OnOpen()
            {
                try
                {
                    // Keeps at most one entry per key: a second connection from the same user is
                    // not added, and lookups keep returning the first one.
                    lock (_chatClients)
                        if (_chatClients.Where(r => ((ChatWebSocketHandler)r)._userid == (_userid)).Count() == 0)
                            _chatClients.Add(this);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            public override void OnClose()
            {
                // The check matches by key, but removal is by this instance, so closing a
                // duplicate that was never added leaves the registered handler in place.
                lock (_chatClients)
                    if (_chatClients.Where(r => ((ChatWebSocketHandler)r)._userid == (_userid)).Count() > 0)
                        _chatClients.Remove(this);
            }

            public override void OnMessage(string message)
            {
                try
                {
                    ChatModel chat = JsonConvert.DeserializeObject<ChatModel>(message);
                    // Both users are looked up with the argument order swapped, so each result
                    // reflects that user's view of the other; the receiver's result supplies the
                    // block, messaging and device fields, and the sender's supplies IsFriend.
                    ResponseAccountSettingCommon receiver = new CommonMethods().GetUser(chat.receiverId.Value, chat.senderId.Value);
                    ResponseAccountSettingCommon sender = new CommonMethods().GetUser(chat.senderId.Value, chat.receiverId.Value);
                    // The lookups run before this check, so a null sender or receiver id throws
                    // from .Value and reaches the catch even when the message is empty.
                    if (string.IsNullOrEmpty(chat.message))
                        return;

                    // Delivery is allowed only when the receiver has not blocked the sender and
                    // either accepts messages from anyone, or accepts from followed users and the
                    // sender is a friend.
                    if (!receiver.IsBlockedByUser && (receiver.Messaging == (int)MessaginSetting.Anyone || (receiver.Messaging == (int)MessaginSetting.Following && sender.IsFriend)))
                    {
                        if (chat.ChatType == (int)ChatTypes.Chat)
                        {
                            // The message is marked read before saving when the receiver has a
                            // live socket, so the stored row records that it was delivered live.
                            if (FindClient(chat.receiverId) != null)
                                chat.isRead = true;

                            ChatModel saved = new ChatRepository().saveChat(chat);
                            // The generated id is copied back only when the save returns a
                            // positive id, so both socket copies carry the stored id.
                            if (saved != null && saved.id > 0)
                                chat.id = saved.id;
                            chat.statusCode = (int)ChatStatus.Acknowledgment;
                            chat.isReceive = false;

                            // The same chat object is serialized twice, so the sender's
                            // acknowledgment copy must be sent before its fields are changed for
                            // the receiver's copy.
                            WebSocketHandler senderClient = FindClient(chat.senderId);
                            if (senderClient != null)
                            {
                                chat.isRead = true;
                                senderClient.Send(JsonConvert.SerializeObject(chat));
                            }

                            WebSocketHandler receiverClient = FindClient(chat.receiverId);
                            if (receiverClient != null)
                            {
                                chat.isRead = true;
                                // The receiver's copy is marked as a message that has been
                                // received, which separates it from the sender's acknowledgment.
                                chat.statusCode = (int)ChatStatus.Message;
                                chat.isReceive = true;
                                receiverClient.Send(JsonConvert.SerializeObject(chat));
                            }
                            else if (!string.IsNullOrEmpty(receiver.DeviceToken))
                            {
                                SendChatNotification(chat, receiver);
                            }
                        }
                        // Shared posts are forwarded unchanged and not saved here; the caller
                        // saves them.
                        if (chat.ChatType == (int)Enums.ChatType.SharePost)
                        {
                            WebSocketHandler receiverClient = FindClient(chat.receiverId);
                            if (receiverClient != null)
                                receiverClient.Send(JsonConvert.SerializeObject(chat));
                            else if (chat.isReceive && !string.IsNullOrEmpty(receiver.DeviceToken))
                                SendChatNotification(chat, receiver);
                        }
                    }
                    else
                    {
                        // These status fields are set on chat, but the sender is sent a new model
                        // that carries only the text.
                        chat.statusCode = (int)ChatStatus.Error;
                        chat.isReceive = false;
                        WebSocketHandler senderClient = FindClient(chat.senderId);
                        if (senderClient != null)
                        {
                            chat.isRead = true;
                            senderClient.Send(JsonConvert.SerializeObject(new ChatModel { message = "You can no longer chat with " + receiver.UserName + "." }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions with this HResult are dropped silently; all others are logged
                    // together with the raw message.
                    if (ex.HResult != -2146233088)
                        ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "OnMessage", message);
                }
            }

            /// <summary>
            /// Builds the key with the same prefix as the constructor and returns the first match,
            /// or null when the user has no open socket.
            /// </summary>
            private WebSocketHandler FindClient(long? userId)
            {
                lock (_chatClients)
                    return _chatClients.FirstOrDefault(r => ((ChatWebSocketHandler)r)._userid == Prefix + Convert.ToString(userId));
            }

            private static void SendChatNotification(ChatModel chat, ResponseAccountSettingCommon receiver)
            {
                // The sender is looked up again with 0 as the second id, which gives the sender's
                // name without tying the lookup to the receiver.
                ResponseAccountSettingCommon sender = new CommonMethods().GetUser(chat.senderId.Value, 0);
                ChatMessageNotification notification = new ChatMessageNotification
                {
                    senderName = sender.UserName,
                    alert = sender.UserName + " " + Utility.MSG_CHAT_MESSAGE,
                    senderId = chat.senderId.Value,
                    receiverId = chat.receiverId.Value,
                    pushType = (int)PushType.ChatMessage,
                    badge = receiver.unReadChat
                };
                NotificationJsonResponse<ChatMessageNotification> payload = new NotificationJsonResponse<ChatMessageNotification>();
                // The notification is wrapped under "aps", and the wrapper is serialized to JSON
                // as the push message body.
                payload.aps = notification;
                PushNotificationModel push = new PushNotificationModel
                {
                    deviceKey = receiver.DeviceToken,
                    deviceType = receiver.DeviceType,
                    message = JsonConvert.SerializeObject(payload)
                };
                new PushNotificationRepository().sendPushNotification(push);
            }
        }
        #region "Get Users List excpet loggedIn"
        [Route("api/Chat/UsersList")]
        [AcceptVerbs("GET")]
        [CommonAuthorization]
        public ChatResponse<List<GalnoVo.Common.Model.Chat.User>> UsersList([FromUri] ReqUser reqUser)
        {
            ChatResponse<List<GalnoVo.Common.Model.Chat.User>> response = new ChatResponse<List<GalnoVo.Common.Model.Chat.User>>();
            // Always reports success, even when the repository returns an empty list.
            List<GalnoVo.Common.Model.Chat.User> _result = new ChatRepository().BindUsers(reqUser);

            response.isSuccess = true;
            response.statusCode = 200;
            response.message = "Data Received";
            response.result = _result;
            return response;
        }
        #endregion
        #region "Chat History"
        [Route("api/Chat/ChatHistory")]
        [AcceptVerbs("POST")]
        [CommonAuthorization]
        public ChatResponse<List<ChatModel>> ChatHistory(ReqChatHistory reqChat)
        {
            ChatResponse<List<ChatModel>> response = new ChatResponse<List<ChatModel>>();
            List<ChatModel> _result = new ChatRepository().ChatHistory(reqChat);
            // A null or empty history is answered with 417 and an empty list instead of null.
            if (_result != null && _result.Count > 0)
            {
                response.isSuccess = true;
                response.statusCode = 200;
                response.message = "Chat received successfully.";
                response.result = _result;
            }
            else
            {
                response.isSuccess = false;
                response.statusCode = 417;
                response.message = "Chat not received.";
                response.result = new List<ChatModel>();
            }
            return response;
        }
        #endregion
        #region User Chat Post History
        [Route("api/Chat/UserChatHistory")]
        [AcceptVerbs("POST")]
        [CommonAuthorization]
        public ChatResponse<UserChat> UserChatHistory(ReqChatHistory reqChat)
        {
            ChatResponse<UserChat> response = new ChatResponse<UserChat>();
            UserChat _result = new ChatRepository().UserChatHistory(reqChat);
            // A null result falls to the else branch through short-circuiting, and that null is
            // then returned as the result.
            if (_result != null && _result.ChatHistory.Count > 0)
            {
                response.isSuccess = true;
                response.statusCode = 200;
                response.message = "Chat received successfully.";
                response.result = _result;
            }
            else
            {
                response.isSuccess = false;
                response.statusCode = 417;
                response.message = "Chat not received.";
                response.result = _result;
            }
            return response;
        }
        #endregion
        #region "Get LastChats"
        [Route("api/Chat/getLastChat")]
        [AcceptVerbs("POST")]
        [CommonAuthorization]
        public ChatResponse<List<ResponseLastChat>> getLastChat(ReqUser reqUser)
        {
            ChatResponse<List<ResponseLastChat>> response = new ChatResponse<List<ResponseLastChat>>();
            List<ResponseLastChat> _result = new ChatRepository().getLastChat(reqUser);
            // An empty list is answered with 417; the repository result is assumed non-null here.
            if (_result.Count > 0)
            {
                response.isSuccess = true;
                response.statusCode = 200;
                response.message = "Chat received.";
                response.result = _result;

            }
            else
            {
                response.isSuccess = false;
                response.statusCode = 417;
                response.message = "Chat not received";
                response.result = new List<ResponseLastChat>();
            }

            return response;
        }
        #endregion
        #region "get Post for Chat"
        [Route("api/Chat/getUserPost")]
        [AcceptVerbs("POST")]
        [CommonAuthorization]
        public ChatResponse<List<UserFeedsByUserIdResponse>> getUserPost(ReqUser reqUser)
        {
            ChatResponse<List<UserFeedsByUserIdResponse>> response = new ChatResponse<List<UserFeedsByUserIdResponse>>();
            // Tries page 1 of the user's saved posts first, and falls back to page 1 of the user's
            // unsaved posts only when none are saved.
            List<UserFeedsByUserIdResponse> _result = new UserProfileRepository().getUserFeedsForChat(new Common.Model.RequestUserFeedsByUserId { IsSaved = true, PageNo = 1, UserId = reqUser.userId });
            if (_result.Count() == 0)
            {
                _result = new UserProfileRepository().getUserFeedsForChat(new Common.Model.RequestUserFeedsByUserId { IsSaved = false, PageNo = 1, UserId = reqUser.userId });
            }
            response.isSuccess = true;
            response.statusCode = 200;
            response.message = "Data Received";
            response.result = _result;
            return response;
        }
        #endregion
        #region "Save Chat"
        [Route("api/Chat/saveChat")]
        [AcceptVerbs("POST")]
        [System.Web.Mvc.ValidateInput(false)]
        [CommonAuthorization]
        public bool saveChat(ChatModel chat)
        {
            var _result = new ChatRepository().saveChat(chat);
            // True only when the repository returns a stored record with a positive id.
            if (_result != null && _result.id > 0)
                return true;
            else
                return false;
        }
        #endregion
        #region "Get FriendList"
        [Route("api/Chat/FriendList")]
        [AcceptVerbs("POST")]
        [CommonAuthorization]
        public ChatResponse<List<ResponseUsers>> FriendList(long userId)
        {
            ChatResponse<List<ResponseUsers>> response = new ChatResponse<List<ResponseUsers>>();
            ReqUser reqUser = new ReqUser();
            // The id is narrowed to int because ReqUser.userId takes that type.
            reqUser.userId = (int)userId;
            List<ResponseUsers> _result = new ChatRepository().Friends(reqUser);
            response.isSuccess = true;
            response.statusCode = 200;
            response.message = "Data Received";
            response.result = _result;
            return response;
        }
        #endregion

        #region "Post Chat"
        [HttpPost]
        [Route("api/Chat/shareChatPost")]
        [CommonAuthorization]
        public ChatResponse<ChatModel> shareChatPost(ChatModel model)
        {
            var response = new ChatResponse<ChatModel>();
            try
            {
                // With a post id, the post is loaded and serialized into the message, and the chat
                // type is forced to SharePost so the socket handler takes its shared-post branch.
                if (model.UserPostId > 0)
                {
                    var post = new UserPostRepository().sharablePost(model);
                    // The post's created date is replaced with the chat's time, so clients show
                    // when it was shared.
                    post.CreatedDate = model.time;
                    // Marks the post as having multiple attachments when the repository's
                    // attachment-count check returns true.
                    if (new ChatRepository().checkAttachedFileCount(post.UserPostId))
                        post.FileType = (int)Enums.PostAttachedType.MultipleAttachments;

                    model.message = JsonConvert.SerializeObject(post);
                    model.ChatType = (int)Enums.ChatType.SharePost;
                }

                // The message must be JSON matching ResponsePostChat in every case; a plain text
                // message throws here and is reported as 304.
                var postModel = JsonConvert.DeserializeObject<ResponsePostChat>(model.message);


                // A temporary handler keyed to the sender is opened only to reach OnMessage; if
                // the sender already has a live socket, OnOpen does not register this one and
                // lookups still find the real socket.
                var _socket = new ChatWebSocketHandler(model.senderId.ToString());
                _socket.OnOpen();
                // isReceive true lets the first pass push to the receiver when the receiver is
                // offline.
                model.isReceive = true;
                model.receiverName = postModel.UserName;
                _socket.OnMessage(JsonConvert.SerializeObject(model));
                _socket.OnClose();

                // The shared post is saved here because the SharePost branch of OnMessage does not
                // save it.
                new ChatRepository().saveChat(model);
                var _socket2 = new ChatWebSocketHandler(model.receiverId.ToString());
                _socket2.OnOpen();
                model.isReceive = false;
                var senderId = model.senderId.Value;
                // Sender and receiver are swapped for the second pass, e.g. sender 5 and receiver
                // 9 become sender 9 and receiver 5, so user 5's socket gets a copy of the shared
                // post; isReceive false stops that pass from pushing.
                model.senderId = model.receiverId;
                model.receiverId = senderId;

                // This pass also runs the permission check in the reverse direction, so a block in
                // that direction sends the error text to the original receiver instead.
                _socket2.OnMessage(JsonConvert.SerializeObject(model));
                _socket2.OnClose();

                response.isSuccess = true;
                response.statusCode = 200;
                response.message = "Chat shared successfully.";
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "shareChatPost", model);
                response.isSuccess = false;
                // 304 is used here as the failure code for any exception, with an empty model as
                // the result.
                response.statusCode = 304;
                response.message = "exception.";
                response.result = new ChatModel();
            }
            return response;
        }
        #endregion
        #region "new Post Chat"
        [HttpPost]
        [Route("api/Chat/shareNewChatPost")]
        [CommonAuthorization]
        public ChatResponse<ChatModel> shareNewChatPost(RequestCreateFeedModel model)
        {
            var response = new ChatResponse<ChatModel>();
            try
            {

                ChatModel result = new ChatRepository().sharePostChat(model);
                // Success is judged only by the returned model having a positive post id; the
                // model is returned in both cases.
                if (result.UserPostId > 0)
                {
                    response.isSuccess = true;
                    response.statusCode = 200;
                    response.message = "Chat saved";
                    response.result = result;
                }
                else
                {
                    response.isSuccess = false;
                    response.statusCode = 304;
                    response.message = "Chat not saved";
                    response.result = result;
                }

            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "shareNewChatPost", model);
                response.isSuccess = false;
                response.statusCode = 304;
                response.message = "exception";
                response.result = new ChatModel();
            }
            return response;
        }
        #endregion

        #region "Delete Thread"
        [HttpPost]
        [Route("api/Chat/deleteChatThread")]
        [CommonAuthorization]
        public ChatResponse<bool> deleteChatThread(ChatModel request)
        {
            var response = new ChatResponse<bool>();
            try
            {


                // The repository's boolean result maps to 200 or 417, and exceptions map to 304,
                // all with the same result flag.
                if (new ChatRepository().deleteChatThread(request))
                {
                    response.isSuccess = true;
                    response.statusCode = 200;
                    response.message = "Chat removed successfully.";
                    response.result = true;
                }
                else
                {
                    response.isSuccess = false;
                    response.statusCode = 417;
                    response.message = "Chat not removed.";
                    response.result = false;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "deleteChatThread", request);
                response.isSuccess = false;
                response.statusCode = 304;
                response.message = "Chat not removed.";
                response.result = false;
            }
            return response;
        }
        #endregion

        #region "Delete Chat Conversation"
        [HttpPost]
        [Route("api/Chat/deleteChatConversation")]
        [CommonAuthorization]
        public ChatResponse<bool> deleteChatConversation(DeleteChat request)
        {
            var response = new ChatResponse<bool>();
            try
            {
                // Same mapping as deleteChatThread, but it takes a DeleteChat request and calls
                // the conversation-level delete.
                if (new ChatRepository().deleteChatConversation(request))
                {
                    response.isSuccess = true;
                    response.statusCode = 200;
                    response.message = "Chat removed successfully.";
                    response.result = true;
                }
                else
                {
                    response.isSuccess = false;
                    response.statusCode = 417;
                    response.message = "Chat not removed.";
                    response.result = false;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatController.cs", "deleteChatConversation", request);
                response.isSuccess = false;
                response.statusCode = 304;
                response.message = "Chat not removed.";
                response.result = false;
            }
            return response;
        }
        #endregion
    }
}
