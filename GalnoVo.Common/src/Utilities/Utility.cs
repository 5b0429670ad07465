namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Messages and status codes that the controllers put into their responses. The CODE_ values
    /// are the HTTP-style status strings carried in a response's status field, in the same form as
    /// the responses built from an HttpStatusCode ("200", "401"...).
    /// </summary>
    public static class Utility
    {
        #region Status codes

        /// <summary>
        /// The request succeeded.
        /// </summary>
        public const string CODE_SUCCESS_RESPONSE = "200";

        /// <summary>
        /// The request was missing a value or held a value that is not allowed.
        /// </summary>
        public const string CODE_BAD_INPUT = "400";

        /// <summary>
        /// Social-login accounts have no password, so a password mail is refused.
        /// </summary>
        public const string CODE_SOCIAL_LOGIN = "403";

        /// <summary>
        /// Nothing was found, or nothing was saved.
        /// </summary>
        public const string CODE_DATA_NOT_FOUND = "404";

        /// <summary>
        /// The request was understood but could not be carried out (unknown email, invalid
        /// model, mail not sent).
        /// </summary>
        public const string CODE_OTHER_ISSUE = "409";

        /// <summary>
        /// The repository refused the change and sent its own message.
        /// </summary>
        public const string CODE_ERROR_CODE = "417";

        /// <summary>
        /// An exception was caught; the message carries its text.
        /// </summary>
        public const string CODE_EXCEPTION = "500";

        #endregion

        #region Session and sign-in

        public const string MSG_AUTH_KEY = "Authentication key generated successfully.";
        public const string MSG_KEY_NOT_GENERATED = "Authentication key could not be generated.";
        public const string MSG_INVALID_REQUEST = "Invalid request.";
        public const string MSG_INVALID_REQ = "Invalid request.";
        public const string MSG_DEVICE_TOKEN_EMPTY = "Device token is empty.";
        public const string MSG_INVALID_DEVICE_TYPE = "Invalid device type.";
        public const string LOGIN_SUCCESSFUL = "Login successful.";
        public const string MSG_EMAIL_NOT_REGISTERED = "This email is not registered with GalnoVo.";
        public const string MSG_EMAIL_UNREGISTERED = "This email is not registered with GalnoVo.";
        public const string MSG_Clnt_Inv_Email = "Invalid email address.";
        public const string MSG_Clnt_Inv_Pass = "Invalid password.";
        public const string MSG_Clnt_Inv_SocId = "Invalid social id.";
        public const string MSG_Clnt_Block_User = "Your account has been blocked.";
        public const string MSG_Clnt_Delete_User = "Your account has been deleted.";
        public const string MSG_ResetPassword = "A link to reset your password has been sent to your email.";
        public const string MSG_SOCIAL_LOGIN = "This account signs in with a social login and has no password to reset.";
        public const string MSG_ErrorOccure = "An error occurred, please try again.";
        public const string MSG_UN_AUTHORIZED = "You are not authorized to do this.";

        #endregion

        #region Sign-up

        public const string MSG_SIGN_UP = "Signed up successfully.";
        public const string MSG_ACCOUNT_SETUP = "Account set up successfully.";
        public const string MSG_Identification_NotMatch = "The identification number does not match.";

        #endregion

        #region Data

        /// <summary>
        /// Callers may replace the word "Data" with what was received.
        /// </summary>
        public const string MSG_DataReceived = "Data received successfully.";

        /// <summary>
        /// Callers may replace the word "Data" with what was not found.
        /// </summary>
        public const string MSG_DataNotFound = "Data not found.";
        public const string MSG_DATA_SAVED = "Data saved successfully.";
        public const string MSG_DATA_NOT_SAVED = "Data not saved.";

        #endregion

        #region Posts

        public const string MSG_POST_CREATED = "Post created successfully.";
        public const string MSG_POST_NOT_CREATED = "Post not created.";
        public const string MSG_POST_DRAFT = "Post saved as draft.";
        public const string MSG_POST_NOT_DRAFT = "Post not saved as draft.";
        public const string MSG_POST_RECEIVED = "Posts received successfully.";
        public const string MSG_POST_NOT_RECEIVED = "Posts not received.";
        public const string MSG_POST_HIDE = "This post has been hidden.";
        public const string MSG_POST_PRIVATE = "This post is private.";
        public const string MSG_POST_REPORTED = "Post reported successfully.";
        public const string MSG_POST_NOT_REPORTED = "Post not reported.";
        public const string MSG_POST_DELETED = "Post deleted successfully.";
        public const string MSG_POST_NOT_DELETED = "Post not deleted.";
        public const string MSG_UNABLE_TO_DELETE_POST = "Unable to delete this post.";
        public const string MSG_USERS_FOUND = "Users found.";
        public const string MSG_USERS_NOT_FOUND = "Users not found.";
        public const string MSG_DELETE_REQUEST_SUCCESS = "Deleted successfully.";

        #endregion

        #region Comments

        public const string MSG_COMMENT_FOUND = "Comments found.";
        public const string MSG_COMMENT_NOT_FOUND = "Comments not found.";
        public const string MSG_REPLY_FOUND = "Replies found.";
        public const string MSG_REPLY_NOT_FOUND = "Replies not found.";

        #endregion

        #region Profile and people

        public const string MSG_PROFILE_UPDATED = "Profile updated successfully.";
        public const string MSG_PROFILE_NOT_UPDATED = "Profile not updated.";
        public const string MSG_USER_FEED_FOUND = "User feeds found.";
        public const string MSG_USER_FEED_NOT_FOUND = "User feeds not found.";
        public const string MSG_FOLLOWERS_FOUND = "Followers found.";
        public const string MSG_FOLLOWERS_NOT_FOUND = "Followers not found.";
        public const string MSG_SEND_FOLLOW_REQUEST = "Follow request sent.";
        public const string MSG_USER_REPORTED = "User reported successfully.";
        public const string MSG_USER_NOT_REPORTED = "User not reported.";
        public const string MSG_FEEDBACK_SAVED = "Feedback saved successfully.";
        public const string MSG_MARKED_DELETED = "Profile deleted successfully.";
        public const string MSG_NOT_MARKED_DELETED = "Profile not deleted.";

        #endregion

        #region Mail and chat

        /// <summary>
        /// Subject and title of the invitation mail.
        /// </summary>
        public const string MSG_TITLE_NORMAL_INVITATION = "Invitation to join GalnoVo";

        /// <summary>
        /// Body text of the invitation mail.
        /// </summary>
        public const string MSG_NORMAL_INVITATION = "Your friend has invited you to join GalnoVo. Download the app and sign up to get started.";

        /// <summary>
        /// Follows the sender's name in a chat push, e.g. "Alex sent you a message.".
        /// </summary>
        public const string MSG_CHAT_MESSAGE = "sent you a message.";

        #endregion
    }
}
