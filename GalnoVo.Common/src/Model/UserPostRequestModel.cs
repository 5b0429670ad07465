/*
 * Request and response shapes for the post feed: liking, creating, saving and reporting posts;
 * listing followers, likers, tagged users and blocked users; and small structures for attachments,
 * comments and events. Several requests derive from RequestPostCommonModel, which supplies the
 * post id and user id they share. PostFile is the only type here with logic: it packs a file's URL
 * and type into one "url@type" string and unpacks it again. The other constructors mostly set
 * empty strings, zero ids and a first page of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoVo.Common.Model
{
    public class RequestPostLike
    {
        public RequestPostLike()
        {
            // Stamps the like with the construction time in UTC. UserId, UserPostId and isLike
            // keep their type defaults until set.
            CreatedDate = DateTime.UtcNow;
        }
        public DateTime CreatedDate { get; set; }
        public long UserId { get; set; }
        public long UserPostId { get; set; }
        public bool isLike { get; set; }
    }

    #region Create Post Request
    /// <summary>
    /// One media file of a post. videoDuration, FileHeight and FileWidth are not part of the packed
    /// string, so they do not survive a toString and fromString round trip.
    /// </summary>
    public class PostFile
    {
        public string FileUrl { get; set; }
        public int FileType { get; set; }
        public Int64 videoDuration { get; set; }
        public Int64 FileHeight { get; set; }
        public Int64 FileWidth { get; set; }
        /// <summary>
        /// Joins the URL and type with '@': a file at "a.jpg" with type 1 gives "a.jpg@1". Because
        /// the name is lower case, it does not override object.ToString.
        /// </summary>
        public string toString()
        {
            return this.FileUrl + "@" + this.FileType.ToString();
        }

        /// <summary>
        /// Splits on '@' and fills the file only when exactly two parts come back: "a.jpg@1" gives
        /// FileUrl "a.jpg" and FileType 1. A string with no '@', or with more than one '@' (for
        /// example a URL that itself contains one), leaves FileUrl null and FileType 0. A
        /// non-numeric type part makes int.Parse throw FormatException, and a null argument throws
        /// when Split is called.
        /// </summary>
        public static PostFile fromString(string fileTypeString)
        {
            PostFile pf = new PostFile();
            string[] arr = fileTypeString.Split('@');
            if( arr!= null && arr.Count() == 2)
            {
                pf.FileType= int.Parse(arr[1]);
                pf.FileUrl= arr[0];
            } 
            return pf;
        }
    }
    /// <summary>
    /// The full create-post request, with post and user ids taken from RequestPostCommonModel. The
    /// constructor starts with publish on, private off, empty text and URLs, empty tag and category
    /// lists, and FileType 4. Files and Url get no default and stay null, and the three counts
    /// start at 0.
    /// </summary>
    public class RequestCreateFeedModel : RequestPostCommonModel
    {
        public RequestCreateFeedModel()
        {
            UserPostId = UserId = 0;
            PostTitle = PostMessage = string.Empty;
            TaggedUsers = new List<CommonUserPostList>();
            mappedCategory = new List<CommonUserPostList>();
            IsPublish = true;
            IsPrivate = false;
            // A string here, unlike the Int64 videoDuration on PostFile.
            videoDuration = "";
            FileType = 4;
            FileUrl = "";
            contentUrl = "";
        }
        public List<PostFile> Files { get; set; }
        public Int64 LikeCount { get; set; }
        public Int64 CommentCount { get; set; }
        public Int64 ReportedCount { get; set; }
        public string PostTitle { get; set; }
        public string PostMessage { get; set; }
        public bool IsSave { get; set; }
        public bool IsDarft { get; set; }
        public bool IsPublish { get; set; }
        public bool IsPrivate { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Not set by the constructor, so it starts at DateTime.MinValue unless the caller fills
        /// it.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public List<CommonUserPostList> TaggedUsers { get; set; } 
        public List<CommonUserPostList> mappedCategory { get; set; } 
        public string videoDuration { get; set; }

        public int FileType { get; set; }
        public int FileHeight { get; set; }
        public int FileWidth { get; set; }
        public string FileUrl { get; set; }
        public string contentUrl { get; set; }

    }
    #endregion
    #region Common Request model


    #region Facebook friend
    public class RequestFacebookFriend
    {
        public RequestFacebookFriend()
        {
            FacebookId = string.Empty;
        }
        public string FacebookId { get; set; }
    }

    public class RequestCommonList
    {
        public RequestCommonList()
        {
            Id = 0;
        }
        public int Id { get; set; }
    }
    public class RequestTaggedUsers
    {
        public RequestTaggedUsers()
        {
            SearchText = string.Empty;
        }
        public long UserId { get; set; }
        public int PageNo { get; set; }
        public string SearchText { get; set; }
    }

    #region USER PROFILE DETAIL REQUEST
    /// <summary>
    /// Carries two user ids: UserId inherited from RequestFacebook and its own SenderUserId.
    /// </summary>
    public class RequestUserProfileDetail : RequestFacebook
    {
        public Int64 SenderUserId { get; set; }
    }

    #endregion

    #region REQUEST SEARCH USER PROFILE

    public class RequestFacebook
    {
        public long UserId { get; set; }
    }

    #endregion
    #endregion

    #region Common Response
    /// <summary>
    /// The constructor empties the three name strings and the department list. ProfileImage, the
    /// location fields and Departments stay null until set.
    /// </summary>
    public class ResponseTaggedUsers
    {
        public ResponseTaggedUsers()
        {
            FirstName = LastName = UserName = string.Empty;
            DepartmentList = new List<DepartmentList>();
        }
        public Int64 UserId { get; set; }
        public string ProfileImage { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsFriend { get; set; }
        public string zipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public int RequestStatus { get; set; }
        public Int16 Messaging { get; set; }
        public Int16 PhotoTagging { get; set; }
        public int DepartmentId { get; set; }
        public string Departments { get; set; }
        public List<DepartmentList> DepartmentList { get; set; }
    }

    /// <summary>
    /// Adds a device token and device type to a tagged-user row, keeping all of its inherited
    /// fields.
    /// </summary>
    public class ResponseFacebookFriends : ResponseTaggedUsers
    {
        public string DeviceToken { get; set; }
        public int DeviceType { get; set; }
    }
    
    
    public class RequestFollowers
    {
        /// <summary>
        /// Starts at page 1 with an empty search and both ids at zero.
        /// </summary>
        public RequestFollowers()
        {
            searchText = string.Empty;
            pageNo = 1;
            UserId = 0;
            SenderId = 0;
        }
        public Int64 UserId { get; set; }
        public Int64 SenderId { get; set; }
        public string searchText { get; set; }
        public int pageNo { get; set; }
    }
    public class ResponseUserPost
    {
        public Int64 UserPostId { get; set; }
        public int PageNo { get; set; }
    }
    public class ResponseUserPostDetail
    {
        public ResponseUserPostDetail()
        {
            Choice = 0;
        }
        public Int64 UserPostId { get; set; }
        public Int64 UserId { get; set; }
        public int Choice { get; set; }
    }
    public class BlockedUserListRequest
    {
        public Int64 UserId { get; set; }
        public string searchText { get; set; }
        public int pageNo { get; set; }
    }
    /// <summary>
    /// Adds the reason text to the shared post and user ids.
    /// </summary>
    public class RequestReportPost : RequestPostCommonModel
    {
        public string reason { get; set; }
    }
    public class RequestLikedUser
    {
        public RequestLikedUser()
        {
            SearchText = string.Empty;
            PageNo = 1;
            UserId = 0;
            UserPostId = 0;
        }
        public Int64 UserId { get; set; }
        public string SearchText { get; set; }
        public int PageNo { get; set; }
        public Int64 UserPostId { get; set; }
    }

    /// <summary>
    /// Base for requests that target one post for one user. RequestCreateFeedModel,
    /// RequestReportPost and RequestSaveUserPost all inherit these two ids.
    /// </summary>
    public class RequestPostCommonModel
    {
        public Int64 UserPostId { get; set; }
        public Int64 UserId { get; set; }
    }

    public class RequestSaveUserPost : RequestPostCommonModel
    {
        /// <summary>
        /// IsSavedFromChat is set to false explicitly. IsSave has no constructor default and is
        /// false as well.
        /// </summary>
        public RequestSaveUserPost()
        {
            IsSavedFromChat = false;
        }
        public bool IsSave { get; set; }
        public bool IsSavedFromChat { get; set; }

    }
    #endregion
    #endregion

    #region STRUCT MODELS

    #region Attachment
    public class RootAttachObject
    {
        public string attachmentUrl { get; set; }
        public string attachmentType { get; set; }

    }
    #endregion

    #region Comments
    /// <summary>
    /// Every string field starts empty. createdDate is not set and starts at DateTime.MinValue.
    /// </summary>
    public class Comments
    {
        public Comments()
        {
            commentId = "";
            commentedBy = "";
            commentUserImage = "";
            comment = "";
            commentedId = "";
        }
        public string commentId { get; set; }
        public string commentedId { get; set; }
        public string commentedBy { get; set; }
        public string commentUserImage { get; set; }
        public string comment { get; set; }

        public DateTime createdDate { get; set; }
    }
    #endregion

    #region Event Object
    public class RootEventObject
    {
        public Int64 userId { get; set; }
        public List<Feed> feeds { get; set; }

    }
    #endregion

    #endregion
}
