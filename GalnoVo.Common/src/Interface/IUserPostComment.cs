using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    using GalnoVo.Common.Model;
    /// <summary>
    /// interface for post and comment
    /// </summary>
    public interface IUserPostComment
    {
        /// <summary>
        /// Get comment model
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserPostComment postComment(RequestUserPostComment request);

        /// <summary>
        /// Update posted comment
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserPostComment UpdatePostedComment(RequestUserPostComment request);

        /// <summary>
        /// Get comment reply model
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserCommentReply commentReply(RequestCommentReply request);

        /// <summary>
        /// get comment list for particular post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseComment> commentList(RequestCommentList request);

        /// <summary>
        /// Get comment replyt list for particular post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseCommentReplyList> commentReplyList(RequestCommentReplyList request);

        /// <summary>
        /// Delete comment for particular user post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse deleteComment(DeleteCommentRequest request);

        /// <summary>
        /// Delete comment reply for particular user post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse deleteCommentReply(ResponseUserCommentReply request);

        /// <summary>
        /// Like user post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseLikedComment LikeUserPost(RequestPostLike request);
    }
}
