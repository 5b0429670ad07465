/*
 * Reads and writes one-to-one chat data: user names, friend lists, latest conversations, paged
 * message history, online status, stored messages and deletions. Most reads call stored procedures
 * through SqlQuery, while writes work directly on tblChats, tblChatUsers and tblDeletedChats. Each
 * method opens its own GalnoVoContext, so no state is shared between calls. UserChatHistory
 * combines a page of messages with block and messaging-privacy checks to tell the caller whether
 * the sender may still message the receiver. Deleting a conversation only records per-user
 * tblDeletedChat entries, while deleteChatThread removes a single message row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GalnoVo.Common;
using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Chat;
using GalnoVo.Common.Model.Chat.GalnoVo.Chats;
using GalnoVo.Common.Model.Chat.GalnoVo.Users;
using GalnoVo.Common.Utilities;
namespace GalnoVo.Infrastructure.Repository.Chat
{
    public class ChatRepository
    {
        /// <summary>
        /// Only UserName is copied into a new User. If no user has that id, the query gives null
        /// and null is returned. If an exception occurs, it is logged and the empty User created
        /// first is returned instead.
        /// </summary>
        public User userDetail(long userId)
        {
            User response = new User();
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    response = ctx.tblUsers.Where(x => x.UserId == userId)
                        .Select(
                        x => new User
                        {
                            userName = x.UserName
                        }).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatRepository.cs", "userDetail");
            }
            return response;
        }
        /// <summary>
        /// Any exception leaves the empty list as the result, which looks the same as a user with
        /// no friends.
        /// </summary>
        public List<ResponseUsers> Friends(ReqUser model)
        {
            List<ResponseUsers> response = new List<ResponseUsers>();
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    response = ctx.Database
                         .SqlQuery<ResponseUsers>("EXEC usp_getFriends @userId",
                             new SqlParameter("@userId", model.userId)).ToList();
                }
            }
            catch
            {

            }
            return response;
        }
        /// <summary>
        /// As in Friends, errors are swallowed and give an empty list.
        /// </summary>
        public List<ResponseLastChat> getLastChat(ReqUser model)
        {
            List<ResponseLastChat> response = new List<ResponseLastChat>();
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    response = ctx.Database
                    .SqlQuery<ResponseLastChat>("EXEC usp_GetLastChat @UserId",
                         new SqlParameter("@UserId", model.userId)).ToList();
                }
            }
            catch
            {

            }
            return response;
        }
        public List<ChatModel> ChatHistory(ReqChatHistory model)
        {
            List<ChatModel> response = new List<ChatModel>();
            try
            {
                // The page size always comes from AppConstant.PageSize; the caller chooses only
                // the page number and the last message id.
                var pageSize = AppConstant.PageSize;

                // A page number of 0 is treated as the first page. This change is written back
                // into the caller's model object.
                if (model.pageNo == 0)
                {
                    model.pageNo = 1;
                }

                using (var ctx = new GalnoVoContext())
                {
                    response = ctx.Database
                    .SqlQuery<ChatModel>("EXEC usp_getChat @userId,@friendId,@pageNo,@pageSize,@lastMessageId",

                   new SqlParameter("@userId", model.senderId),
                    new SqlParameter("@friendId", model.receiverId),
                    new SqlParameter("@pageNo", model.pageNo),
                    new SqlParameter("@pageSize", pageSize),
                    new SqlParameter("@lastMessageId", model.lastMessageId)
                    ).ToList();
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatRepository.cs", "ChatHistory", model);
            }
            return response;
        }
        /// <summary>
        /// Returns the page of messages together with a Status and a Message that say whether the
        /// sender may keep chatting with the receiver.
        /// </summary>
        public UserChat UserChatHistory(ReqChatHistory model)
        {
            UserChat response = new UserChat();
            try
            {
                var pageSize = AppConstant.PageSize;

                if (model.pageNo == 0)
                {
                    model.pageNo = 1;
                }

                using (var ctx = new GalnoVoContext())
                {
                    List<ChatModel> chatHistory = ctx.Database
                    .SqlQuery<ChatModel>("EXEC usp_getChat @userId,@friendId,@pageNo,@pageSize,@lastMessageId",

                   new SqlParameter("@userId", model.senderId),
                    new SqlParameter("@friendId", model.receiverId),
                    new SqlParameter("@pageNo", model.pageNo),
                    new SqlParameter("@pageSize", pageSize),
                    new SqlParameter("@lastMessageId", model.lastMessageId)
                    ).ToList();
                    if (chatHistory != null)
                    {
                        response.ChatHistory = chatHistory;
                    }
                    // GetUser(receiver, sender) supplies the receiver's block flag and messaging
                    // setting. GetUser(sender, receiver) supplies the IsFriend flag used by the
                    // following-only rule.
                    ResponseAccountSettingCommon receiverDetails = new CommonMethods().GetUser(model.receiverId, model.senderId);
                    ResponseAccountSettingCommon senderDetails = new CommonMethods().GetUser(model.senderId, model.receiverId);
                    // When receiverDetails is null, Status and Message keep their default values,
                    // but the chat history is still returned.
                    if (receiverDetails != null)
                    {

                        // The checks run in order and the first match wins: a block first, then
                        // messaging set to no one, then following-only messaging without
                        // friendship. Chatting is allowed only when none of these applies.
                        // Example: a receiver whose Messaging is Following, with a sender whose
                        // IsFriend is false, gives NotFollowing.
                        if(receiverDetails.IsBlockedByUser==true)
                        {
                            response.Status = (int)ChatUserStatus.Blocked;
                            response.Message = "You can no longer chat with " + receiverDetails.UserName + ".";
                        }
                        else if (receiverDetails.Messaging == (int)MessaginSetting.NoOne)
                        {
                            response.Status = (int)ChatUserStatus.NoOneMessageMe;
                            response.Message = "You can no longer chat with " + receiverDetails.UserName + ".";
                        }
                        else if (receiverDetails.Messaging == (int)MessaginSetting.Following && !senderDetails.IsFriend)
                        {
                        response.Status = (int)ChatUserStatus.NotFollowing;
                        response.Message= "You can no longer chat with " + receiverDetails.UserName + ".";
                    }
                        else
                        {
                        response.Message = "You can chat with " + receiverDetails.UserName + ".";
                        response.Status = (int)ChatUserStatus.AbleToChat;
                    }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged together with the request model, and whatever was filled in
                // before the failure is returned.
                ExtensionMethods.ErrorLog(ex.Message, "ChatRepository.cs", "ChatHistory", model);
            }
            return response;
        }

        /// <summary>
        /// Unlike the other reads, this method does not catch exceptions, so they reach the caller.
        /// </summary>
        public List<User> BindUsers(ReqUser model)
        {
            List<User> response = new List<User>();

            using (var ctx = new GalnoVoContext())
            {
                response = ctx.Database
                .SqlQuery<User>("EXEC usp_getUsers @userId",
                    new SqlParameter("@userId", model.userId)
                    ).ToList();
            }

            return response;
        }

        public void markStatus(string userId, bool isActive)
        {
            using (var ctx = new GalnoVoContext())
            {
                // The string id is converted before the try block. A non-numeric or out-of-range
                // userId therefore throws to the caller, while database errors inside the try are
                // swallowed.
                int uid = Convert.ToInt32(userId);
                try
                {
                    tblChatUser user = ctx.tblChatUsers.Where(x => x.userId == uid).FirstOrDefault();
                    // A user with no tblChatUsers row is left alone; no row is created to hold the
                    // status.
                    if (user != null)
                    {
                        user.isActive = isActive;
                        ctx.SaveChanges();
                    }
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// Stores the message with groupId 0, copies the generated id back into the same request
        /// object and returns that object. Null means the save failed and the error was logged.
        /// </summary>
        public ChatRequest saveChat(ChatRequest chat)
        {
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    tblChat tblchat = new tblChat
                    {
                        message = chat.message,
                        receiverId = chat.receiverId,
                        senderId = chat.senderId,
                        time = chat.time,
                        isRead = chat.isRead,
                        chatType = chat.ChatType,
                        groupId = 0
                        

                    };

                    ctx.tblChats.Add(tblchat);
                    ctx.SaveChanges();
                    // The id is only known after SaveChanges, once the database has assigned it.
                    chat.id = tblchat.id;
                }
                return chat;
            }
            catch(Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatRepository.cs", "saveChat");
                return null;
            }
        }

        /// <summary>
        /// Does the same mapping and save as the ChatRequest overload, but for a ChatModel. It also
        /// returns null on failure.
        /// </summary>
        public ChatModel saveChat(ChatModel chat)
        {
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    tblChat tblchat = new tblChat
                    {
                        message = chat.message,
                        receiverId = chat.receiverId,
                        senderId = chat.senderId,
                        time = chat.time,
                        isRead = chat.isRead,
                        chatType = chat.ChatType,
                        groupId = 0

                    };

                    ctx.tblChats.Add(tblchat);
                    ctx.SaveChanges();
                    chat.id = tblchat.id;
                }
                return chat;
            }
            catch(Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "ChatRepository.cs", "saveChat");
                return null;
            }
        }
        /// <summary>
        /// Creates the shared post through UserPostRepository and returns a ChatModel that carries
        /// only the chat type, the time and the new post id. No chat row is stored here.
        /// </summary>
        public ChatModel sharePostChat(RequestCreateFeedModel request)
        {
            ChatModel response = new ChatModel();
            try
            {
                
                response.ChatType = (int)ChatTypes.SharedPost;
                // time holds the post's CreatedDate as text, formatted with the current culture's
                // default ToString.
                response.time = request.CreatedDate.ToString();
                UserPostRepository obj = new UserPostRepository();
                ResponseUserPost userPost = obj.createUserPost(request);
                response.UserPostId = userPost.UserPostId;
               
                return response;
            }
            catch (Exception ex)
            {
              throw ex;
            }
        }

        /// <summary>
        /// Removes one message row by id, which affects both participants. False means no row had
        /// that id or an error occurred.
        /// </summary>
        public bool deleteChatThread(ChatModel request)
        {


            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    tblChat chat = ctx.tblChats.Where(x => x.id == request.id).FirstOrDefault();
                    if (chat != null)
                    {
                        ctx.tblChats.Remove(chat);
                        ctx.SaveChanges();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }
            
        }

        /// <summary>
        /// Marks every message in both directions between sender and receiver as deleted for
        /// request.userId by adding tblDeletedChat rows. The tblChats rows themselves are kept.
        /// </summary>
        public bool deleteChatConversation(DeleteChat request)
        {


            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    // Messages in both directions are collected. Example: with 3 messages from
                    // sender to receiver and 2 back, 5 tblDeletedChat rows are added, all for
                    // request.userId.
                    var chat = ctx.tblChats.Where(x => x.receiverId == request.receiverId && x.senderId==request.senderId).ToList();
                    var reverseChat = ctx.tblChats.Where(x => x.senderId == request.receiverId && x.receiverId ==request.senderId).ToList();
                    var deletedChats = new List<tblDeletedChat>();
                    if (chat != null && chat.Count>0)
                    {
                        foreach(tblChat item in chat)
                        {
                            tblDeletedChat deletedChat = new tblDeletedChat();
                            deletedChat.chatId = item.id;
                            deletedChat.userId = request.userId;
                            deletedChats.Add(deletedChat);
                        }
                    }
                    if (reverseChat != null && reverseChat.Count>0)
                    {
                        foreach(tblChat item in reverseChat)
                        {
                            tblDeletedChat deletedChat = new tblDeletedChat();
                            deletedChat.chatId = item.id;
                            deletedChat.userId = request.userId;
                            deletedChats.Add(deletedChat);
                        }
                    }
                  

                    // A conversation with no messages returns false without saving anything.
                    if (deletedChats != null && deletedChats.Count > 0)
                    {
                        ctx.tblDeletedChats.AddRange(deletedChats);
                        ctx.SaveChanges();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Returns true only when the post has more than one attachment. Exactly one attachment,
        /// none at all, or an error all give false.
        /// </summary>
        public bool checkAttachedFileCount(long userPostId)
        {


            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    var postCount = ctx.tblUserPostAttachments.Where(x => x.UserPostId == userPostId).Count();
                    if (postCount>1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {

                return false;
            }

        }
    }
}
