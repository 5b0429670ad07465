using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is model for response of feed
    /// </summary>
    public class UserFeedViewModel
    {
        /// <summary>
        /// Unique post id
        /// </summary>
        public long UserPostId { get; set; }
        /// <summary>
        /// User Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Title of post
        /// </summary>
        public string PostTitle { get; set; }
        /// <summary>
        /// Post message 
        /// </summary>
        public string PostMessage { get; set; }
        /// <summary>
        /// File type - image, video, file, Url
        /// </summary>
        public int FileType { get; set; }
        /// <summary>
        /// post is liked by user
        /// </summary>
        public bool mylikeStatus { get; set; }
        /// <summary>
        /// post is saved by user
        /// </summary>
        public bool mySaveStatus { get; set; }
        /// <summary>
        /// like count
        /// </summary>
        public long LikeCount { get; set; }
        /// <summary>
        /// Comment count
        /// </summary>
        public long CommentCount { get; set; }
        /// <summary>
        /// Count of reported post
        /// </summary>
        public long ReportedCount { get; set; }
        /// <summary>
        /// Viewed count
        /// </summary>
        public long ViewCount { get; set; }
        /// <summary>
        /// First name of user
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Last Name of user
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// profile image
        /// </summary>
        public string ProfileImage { get; set; }
        /// <summary>
        /// City Name
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// State name
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Country Name
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Zip Code
        /// </summary>
        public string ZipCode { get; set; }
        /// <summary>
        /// User Name
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// post attachment url
        /// </summary>
        public string attachment { get; set; }
        /// <summary>
        /// tagged people
        /// </summary>
        public string taggeduser { get; set; }
        /// <summary>
        /// comment
        /// </summary>
        public string comment { get; set; }
        /// <summary>
        /// Notification enabled
        /// </summary>
        public bool IsNotificationsOn { get; set; }
        /// <summary>
        /// following 
        /// </summary>
        public bool IsFollowing { get; set; }
        /// <summary>
        /// Updatedd date of post
        /// </summary>
        public string UpdatedDate { get; set; }
        /// <summary>
        /// Is published
        /// </summary>
        public bool IsPublish { get; set; }
        /// <summary>
        /// Is private
        /// </summary>
        public bool IsPrivate { get; set; }
        /// <summary>
        /// IsDeleted
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// is post is in  hide list
        /// </summary>
        public bool IsHide { get; set; }
        /// <summary>
        /// Department Id
        /// </summary>
        public int DepartmentId { get; set; }
        /// <summary>
        /// USer type
        /// </summary>
        public int UserType { get; set; }
        /// <summary>
        /// Define STatus of the request according to the connection
        /// 1. Add
        /// 2. Requested
        /// 3. Accept Request
        /// 4. Following
        /// 5. No connection - no request 
        /// 0. No request
        /// </summary>
        public int RequestStatus { get; set; }
        /// <summary>
        /// URL
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Departments of user
        /// </summary>
        public string Departments { get; set; }
        /// <summary>
        /// Cateories seperated by ,
        /// </summary>
        public string Categories { get; set; }
        /// <summary>
        /// Is Saved From Chat
        /// </summary>
        public bool isSavedFromChat { get; set; }
        /// <summary>
        /// Get and set Video Duration
        /// </summary>
        public string videoDuration { get; set; }
        /// <summary>
        /// Channel Url
        /// </summary>
        public string FileUrl { get; set; }
    }
}
