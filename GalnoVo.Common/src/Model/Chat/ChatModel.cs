/*
 * Holds the data shapes for chat: user list entries, single messages, a history wrapper, a generic
 * response envelope and the payloads for sharing a post into a chat. Most constructors set strings
 * to empty and counters and flags to 0 or false, so those members start non-null. ChatModel and
 * ChatRequest also default their type to ChatTypes.Chat. ChatRequest repeats ChatModel's fields
 * rather than deriving from it and adds ChatOption. DeleteChat and ResponseLastChat extend
 * ChatModel.
 */
using System.Collections.Generic;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;

namespace GalnoVo.Common.Model.Chat
{
    public class ResponseUsers
    {
        /// <summary>
        /// isFriend is not assigned here and keeps the bool default of false. Every string,
        /// including request and firstChar, starts empty.
        /// </summary>
        public ResponseUsers()
        {
            chatCount = 0;
            // The chained assignment gives all six strings the same empty value in one statement.
            userName = designation = email = firstName = lastName = chatId = string.Empty;
            isActive = isGroup = false;
            userId = 0;
            requestSent = false;
            requestType = 0;
            firstChar = request = string.Empty;
        }
        public int chatCount { get; set; }
        public string userName { get; set; }
        public string designation { get; set; }
        public long userId { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string chatId { get; set; }
        public bool isActive { get; set; }
        public bool isGroup { get; set; }
        public bool isFriend { get; set; }
        public bool requestSent { get; set; }
        public string request { get; set; }
        public string firstChar { get; set; }
        public int requestType { get; set; }
    }

    public class ChatModel
    {
        public ChatModel()
        {
            timeAgo = receiverName = time = message = string.Empty;
            id = 0;
            // receiverId and senderId are nullable, but both are set to 0 here. A new message
            // therefore holds 0 rather than null until a caller assigns null on purpose.
            receiverId = senderId = 0;
            isReceive = false;
            // ChatType is stored as an int, so the enum is cast. A new message counts as a plain
            // chat unless the caller changes the type.
            ChatType = (int)ChatTypes.Chat;
        }
        public long id { get; set; }
        public long? receiverId { get; set; }
        public string message { get; set; }
        public string time { get; set; }
        public long? senderId { get; set; }
        public int ChatType { get; set; }
        public int statusCode { get; set; }
        public string timeAgo { get; set; }
        public string receiverName { get; set; }
        public bool isReceive { get; set; }
        public bool isRead { get; set; }
        public long UserPostId { get; set; }
        public bool self { get; set; }
    }

    public class UserChat
    {
        /// <summary>
        /// ChatHistory starts as an empty list, so callers can add to it or return it without a
        /// null check. Status starts at 0.
        /// </summary>
        public UserChat()
        {
            Status = 0;
            ChatHistory = new List<ChatModel>();
            Message = string.Empty;
        }
        public string Message { get; set; }
        public int Status { get; set; }
        public List<ChatModel> ChatHistory { get; set; }
    }

    /// <summary>
    /// Repeats every ChatModel field instead of inheriting them, so a field added to ChatModel must
    /// also be added here by hand.
    /// </summary>
    public class ChatRequest
    {
        public ChatRequest()
        {
            timeAgo = receiverName = time = message = string.Empty;
            id = 0;
            receiverId = senderId = 0;
            isReceive = false;
            ChatType = (int)ChatTypes.Chat;
            // ChatOption is cast from ChatOptions the same way ChatType is cast from ChatTypes,
            // and it is the one field ChatModel lacks.
            ChatOption = (int)ChatOptions.Chat;
        }
        public long id { get; set; }
        public long? receiverId { get; set; }
        public string message { get; set; }
        public string time { get; set; }
        public long? senderId { get; set; }
        public int ChatType { get; set; }
        public int statusCode { get; set; }
        public string timeAgo { get; set; }
        public string receiverName { get; set; }
        public bool isReceive { get; set; }
        public bool isRead { get; set; }
        public long UserPostId { get; set; }
        public bool self { get; set; }
        public int ChatOption { get; set; }
    }

    /// <summary>
    /// Adds a userId to the message fields it inherits from ChatModel.
    /// </summary>
    public class DeleteChat : ChatModel
    {
        public long userId { get; set; }
    }

    /// <summary>
    /// Adds the other party's image, name and id to an inherited message, so a conversation list
    /// can show the latest message with its user.
    /// </summary>
    public class ResponseLastChat : ChatModel
    {
        public string ProfileImage { get; set; }
        public string UserName { get; set; }
        public long UserId { get; set; }
    }


    /// <summary>
    /// Keeps the ids as strings rather than ChatModel's nullable longs; the constructor sets them
    /// to empty strings.
    /// </summary>
    public class ChatFormat
    {
        public ChatFormat()
        {
            receiverId = receiverName = message = time = senderId = string.Empty;
            isReceive = false;
        }
        public string receiverId { get; set; }
        public string receiverName { get; set; }
        public string message { get; set; }
        public string time { get; set; }
        public string senderId { get; set; }
        public bool isReceive { get; set; }
    }

    public class User
    {
        /// <summary>
        /// DepartmentId is not assigned and stays 0. The string uid is kept apart from the numeric
        /// userId.
        /// </summary>
        public User()
        {
            uid = imageUrl = userName = designation = firstChar = string.Empty;
            userId = chatCount = 0;
            isActive = isGroup = false;
        }
        public string uid { get; set; }
        public long userId { get; set; }
        public string firstChar { get; set; }
        public string userName { get; set; }
        public string designation { get; set; }
        public string imageUrl { get; set; }
        public int chatCount { get; set; }
        public bool isActive { get; set; }
        public bool isGroup { get; set; }
        public int DepartmentId { get; set; }
    }

    /// <summary>
    /// Generic envelope whose result is typed by T. It has no constructor, so isSuccess, message
    /// and statusCode start as false, null and 0.
    /// </summary>
    public class ChatResponse<T>
    {
        public bool isSuccess { get; set; }
        public string message { get; set; }
        public int statusCode { get; set; }
        public T result { get; set; }
    }

    /// <summary>
    /// CreatedDate is held as a string rather than a DateTime.
    /// </summary>
    public class ResponsePostChat
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string MediaFile { get; set; }
        public int FileType { get; set; }
        public long UserPostId { get; set; }
        public string UserName { get; set; }
        public string Caption { get; set; }
        public long UserId { get; set; }
        public string CreatedDate { get; set; }
        public bool IsPublish { get; set; }
    }

    /// <summary>
    /// Extends RequestCreateFeedModel with a sender, a receiver, a caption and IsPublish. The ids
    /// are plain longs here, not nullable as in ChatModel.
    /// </summary>
    public class RequestShareChatPost : RequestCreateFeedModel
    {
        public long senderId { get; set; }
        public long receiverId { get; set; }
        public bool IsPublish { get; set; }
        public string Caption { get; set; }
    }
}
