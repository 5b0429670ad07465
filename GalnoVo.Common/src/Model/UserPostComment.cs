/*
 * Request and response shapes for comments and replies on user posts: creating or updating a
 * comment, deleting it, paging through comments and their replies, and reporting like, view and
 * comment counts. The list request constructors start at page 1, so an omitted page number asks
 * for the first page rather than page 0. The response row constructors start every string empty,
 * so a field that is never filled reads as an empty string rather than null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    public class RequestUserPostComment
    {
        /// <summary>
        /// CreatedDate starts at construction time in UTC, so a request that never sets it is
        /// stamped when the object is built.
        /// </summary>
        public RequestUserPostComment()
        {
            this.UserPostId = 0;
            this.commentId = 0;
            this.CommentText = string.Empty;
            this.CommentByUserId = 0;
            this.CreatedDate = DateTime.UtcNow;
        }

        
        /// <summary>
        /// it will be 0 while creating comment, it will be having proper id for update comment request
        /// </summary>
        public Int64 commentId { get; set; }

        /// <summary>
        /// user post id
        /// </summary>
        public Int64 UserPostId { get; set; }

        /// <summary>
        /// comment text for post
        /// </summary>
        public string CommentText { get; set; }

        /// <summary>
        /// user id
        /// </summary>
        public Int64 CommentByUserId { get; set; }

        /// <summary>
        /// server date time
        /// </summary>
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// Adds a reply id to the comment request. The inherited constructor still zeroes the comment
    /// fields and stamps CreatedDate, while commentReplyId itself starts at 0.
    /// </summary>
    public class RequestCommentReply : RequestUserPostComment
    {
        public Int64 commentReplyId { get; set; }
    }

    public class ResponseUserCommentReply
    {
        public Int64 UserId { get; set; }
        public Int64 CommentReplyId { get; set; }
        public List<ResponseCommentReplyList> CommentReplyList { get; set; }
    }

    /// <summary>
    /// totalCommentCount is kept apart from commentList, so the total it reports need not equal the
    /// number of comments the list holds.
    /// </summary>
    public class ResponseUserPostComment
    {
        public ResponseUserPostComment()
        {
            totalCommentCount = 0;
            commentId = 0;
            commentList = new List<ResponseComment>();
        }
        public int totalCommentCount { get; set; }
        public Int64 commentId { get; set; }
        public List<ResponseComment> commentList { get; set; }
    }

    public class DeleteCommentRequest
    {
        public DeleteCommentRequest()
        {
            commentId = 0;
        }
        public Int64 commentId { get; set; }
    }


    public class ResponseComment
    {
        public ResponseComment()
        {
            rowNo = 0;
            CommentId = 0;
            UserPostId = 0;
            CommentByUserId = 0;
            CommentText = string.Empty;
            userName = string.Empty;
            ProfileImage = string.Empty;
            CreatedDate = string.Empty;
            totalReply = 0;
            totalCount = 0;
        }
        public Int64 rowNo { get; set; }
        public Int64 CommentId { get; set; }
        public Int64 UserPostId { get; set; }
        public Int64 CommentByUserId { get; set; }
        public string CommentText { get; set; }
        public string userName { get; set; }
        public string ProfileImage { get; set; }
        /// <summary>
        /// A string here, unlike the DateTime on RequestUserPostComment, so any formatting of the
        /// date happens before the value is put on the row.
        /// </summary>
        public string CreatedDate { get; set; }
        public int totalReply { get; set; }
        public int totalCount { get; set; }
    }

    public class RequestCommentList
    {
        /// <summary>
        /// pageNo defaults to 1, not 0. UserId has no constructor default and starts at 0.
        /// </summary>
        public RequestCommentList()
        {
            UserPostId = 0;
            pageNo = 1;
        }

        public Int64 UserId { get; set; }
        public Int64 UserPostId { get; set; }
        public int pageNo { get; set; }
    }
    /// <summary>
    /// Like RequestCommentList, paging starts at 1 unless the caller sets it.
    /// </summary>
    public class RequestCommentReplyList
    {
        public RequestCommentReplyList()
        {
            commentId = 0;
            pageNo = 1;
        }
        public Int64 commentId { get; set; }
        public int pageNo { get; set; }
    }
    public class ResponseCommentReplyList
    {
        public ResponseCommentReplyList()
        {
            rowNo = 0;
            CommentReplyId = 0;
            CommentId = 0;
            UserId = 0;
            ReplyText = string.Empty;
            userName = string.Empty;
            ProfileImage = string.Empty;
            CreatedDate = string.Empty;
            totalCount = 0;
        }
        public Int64 rowNo { get; set; }
        public Int64 CommentReplyId { get; set; }
        public Int64 CommentId { get; set; }
        public Int64 UserId { get; set; }
        public string ReplyText { get; set; }
        public string userName { get; set; }
        public string ProfileImage { get; set; }
        public string CreatedDate { get; set; }
        public int totalCount { get; set; }
    }

    /// <summary>
    /// Pairs the success flag with a like total in a single response.
    /// </summary>
    public class ResponseLikedComment
    {
        public bool isSuccess { get; set; }
        public Int64 totalLike { get; set; }
    }


    #region Saved Comment and Reply Response
    public class CommonCommentResponse
    {
        public int totalCommentCount { get; set; }
        public bool isSuccess { get; set; }
    }
    /// <summary>
    /// Adds a view count to the comment total and success flag inherited from
    /// CommonCommentResponse.
    /// </summary>
    public class ResponseMarkedView : CommonCommentResponse
    {
        public Int64 viewCounts { get; set; }
    }
    #endregion
}
