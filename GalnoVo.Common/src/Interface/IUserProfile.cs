using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    using GalnoVo.Common.Model;

    /// <summary>
    /// Profile, follow, notification and account operations for a user; each call takes one request
    /// model and returns its own response model.
    /// </summary>
    public interface IUserProfile
    {
        /// <summary>
        /// follow friend
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseFollowRequest followFriend(RequestConnectToFriend request);

        /// <summary>
        /// Follow multiple friends
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse followMultipleFriend(RequestFollowMultiple request);

        /// <summary>
        /// get user profile detail
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseUserProfileModel getUserProfileDetail(RequestUserProfileDetail request);

        /// <summary>
        /// Get user feeds by user id
        /// </summary>
        /// <param name="request"></param> 
        /// <returns></returns>
        List<UserFeedsByUserIdResponse> getUserFeedsByUserId(RequestUserFeedsByUserId request);

        /// <summary>
        /// Get user feeds by user id
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        RootEventObject getUserFeedsByUserIdV2(RequestUserFeedsByUserId req);

        /// <summary>
        /// Get user feeds for chat
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<UserFeedsByUserIdResponse> getUserFeedsForChat(RequestUserFeedsByUserId request);

        /// <summary>
        /// Get user followers list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseFollowingUsers> getUserFollowersList(RequestFollowers request);
        
        /// <summary>
        /// Get user following list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseFollowingUsers> getUserFollowingList(RequestFollowers request);

        /// <summary>
        /// Update user profile
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        CommonCommentResponse updateUserProfile(ResponseUserProfileModel request);

        /// <summary>
        /// Get facebook friends list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseFacebookFriends> getFacebookFriendsList(RequestFacebook request);

        /// <summary>
        /// Change user notification sertting
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseChangeNotification changeNotificationSetting(RequestChangeNotification request);

        /// <summary>
        ///  Get notification list for a user
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ResponseNotification> getUserNotificationList(RequestNotification request);

        /// <summary>
        /// Get total number of notification count available for user in db
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ResponseNotificationCount GetNotificationCount(RequestNotification request);

        /// <summary>
        /// Accepts or rejects a pending follow request; the choice is carried in the request,
        /// matching FriendRequetTypes Accept = 1 and Reject = 2.
        /// </summary>
        ResponseFriendRequest acceptRejectFriendRequest(RequestFriendRequest request);

        /// <summary>
        /// Change password method
        /// </summary>
        /// <param name="changePasswordViewModel"></param>
        /// <returns></returns>
        ChangePasswordResponse changePassword(ChangePasswordModel changePasswordViewModel);

        /// <summary>
        /// Invite professional
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        ResponseInviteProfessional InviteProfessional(RequestInviteProfessional model);

        /// <summary>
        /// Switches a profile between the individual and professional user types; the values are
        /// defined by UserType.
        /// </summary>
        ChangeUserTypeResponse ChangeUserType(ChangeUserTypeRequest model);

        /// <summary>
        /// Lists the users the requester has blocked, as set by IUserPost.BlockUser and cleared by
        /// UnBlockUser.
        /// </summary>
        List<BlockedUserResponse> getBlockedUserList(BlockedUserListRequest request);

        /// <summary>
        /// Returns only a true or false outcome, so callers get no reason when a deletion is
        /// refused.
        /// </summary>
        bool DeleteProfile(BlockUserCommonRequest request);

        /// <summary>
        /// Get Follow Count
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        long GetFollowCount(RequestNotification request);
    }
}
