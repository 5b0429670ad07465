using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    using GalnoVo.Common.Model;
    using GalnoVo.Common.Model.Chat;

    /// <summary>
    /// Interface for all user post related jobs
    /// </summary>
    public interface IUserPost
    {
        /// <summary>
        /// Create new post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserPost createUserPost(RequestCreateFeedModel request);

        /// <summary>
        /// Update existing post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserPost updateUserPost(RequestCreateFeedModel request);

        
        /// <summary>
        /// get post deatil using post id
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        PostDetailResponse getUserPostDetail(ResponseUserPostDetail request);

        /// <summary>
        /// get tagged user list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseTaggedUsers> userList(RequestTaggedUsers request);

        /// <summary>
        /// Get Chat user list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseTaggedUsers> chatUserList(RequestTaggedUsers request);

        /// <summary>
        /// Report user post as inappropriate
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse reportPost(RequestReportPost request);

        /// <summary>
        /// Delete user post
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse deletePost(RequestPostCommonModel request);

        /// <summary>
        /// Get feed tagged user list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseTaggedUsers> getFeedTaggedUserList(RequestLikedUser request);

        /// <summary>
        /// Save user post to favourite list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse saveFeed(RequestSaveUserPost request);

        /// <summary>
        /// get post liked user list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseTaggedUsers> postLikedUserList(RequestLikedUser request);

        /// <summary>
        /// Make user post as mark viewed
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseMarkedView markViewed(RequestPostCommonModel request);

        /// <summary>
        /// Get logged in user feed list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        RootEventObject getuserfeed(FeedRequest req);

        // Share post using chat
        ResponsePostChat sharablePost(ChatModel request);

        /// <summary>
        /// Removes notifications as described by the request; the result reports the outcome
        /// instead of throwing.
        /// </summary>
        DeleteNotificationResponse DeleteNotification(DeleteNotificationRequest request);

        /// <summary>
        /// Blocking and unblocking share one request type and one response type, so both calls must
        /// read the same fields.
        /// </summary>
        BlockUserResponse BlockUser(BlockUserRequest request);

        /// <summary>
        /// Returns the same response type as blocking, so callers can handle follower removal and
        /// blocks in one path.
        /// </summary>
        BlockUserResponse RemoveFollower(RemoveFolloerRequest request);

        /// <summary>
        /// UnBllock User
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        BlockUserResponse UnBlockUser(BlockUserRequest request);
    }
}
