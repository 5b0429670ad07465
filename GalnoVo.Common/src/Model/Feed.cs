using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is the model for Publish Feed
    /// </summary> 
    public class Feed
    {
        /// <summary>
        /// Constructure
        /// </summary>
        public Feed()
        {            
            // Same defaults as PostDetailResponse, without the packed Categories, comment and
            // taggeduser strings, which this class does not declare.
            this.UserPostId = 0;
            // Files is the multi-file form of a post; attachment still holds a single URL
            // alongside it.
            this.Files = new List<PostFile>();
            this.UserId = 0;
            this.PostTitle = "";
            this.PostMessage = "";
            this.FileType = 0;
            this.mylikeStatus = false;
            this.mySaveStatus = false;
            this.LikeCount = 0;
            this.CommentCount = 0;
            this.ReportedCount = 0;
            this.ViewCount = 0;
            this.FirstName = "";
            this.LastName = "";
            this.ProfileImage = "";
            this.City = "";
            this.State = "";
            this.Country = "";
            this.ZipCode = "";
            this.UserName = "";
            this.attachment = "";
            // Lists start empty so a newly built feed serializes as [] rather than null.
            this.taggedTo = new List<SharedUser>();
            this.feedcommentList = new List<Comments>();
            this.mappedCategory = new List<RequestCommonList>();
            this.DepartmentList = new List<DepartmentList>();
            // Kept as a string to match the date field of the other feed models.
            this.updateddate = string.Empty;
            this.isSavedFromChat = false;
            this.videoDuration = "";
        }

        /// <summary>
        /// Feed Files
        /// </summary>
        public List<PostFile> Files { get; set; }
        /// <summary>
        /// Gets or sets User Post Id
        /// </summary>
        public long UserPostId { get; set; }
        /// <summary>
        /// Gets or sets User Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Gets or sets Post Title
        /// </summary>
        public string PostTitle { get; set; }
        /// <summary>
        /// Gets or sets Post Message
        /// </summary>
        public string PostMessage { get; set; }
        /// <summary>
        /// Gets or sets File Type
        /// </summary>
        public int FileType { get; set; }
        /// <summary>
        /// Gets or sets My Like Status
        /// </summary>
        public bool mylikeStatus { get; set; }
        /// <summary>
        /// Gets or sets My Save Status
        /// </summary>
        public bool mySaveStatus { get; set; }
        /// <summary>
        /// Gets or sets Like Count
        /// </summary>
        public long LikeCount { get; set; }
        /// <summary>
        /// Gets or sets Comment count
        /// </summary>
        public long CommentCount { get; set; }
        /// <summary>
        /// Gets or sets Reported count
        /// </summary>
        public long ReportedCount { get; set; }
        /// <summary>
        /// Gets or sets Viewed count
        /// </summary>
        public long ViewCount { get; set; }
        /// <summary>
        /// Gets or sets Type of User 
        /// </summary>
        public int UserType { get; set; }
        /// <summary>
        /// Gets or sets First name of User
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets Last Name of User
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets Profile Image of User
        /// </summary>
        public string ProfileImage { get; set; }
        /// <summary>
        /// Gets or sets City of USer
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Gets or sets State of USer
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Gets or sets Country of USer
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Gets or sets Zip code of User
        /// </summary>
        public string ZipCode { get; set; }
        /// <summary>
        /// Gets or sets User Name of user
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets attachment 
        /// </summary>
        public string attachment { get; set; }
        /// <summary>
        /// Gets or sets updated date
        /// </summary>
        public string updateddate { get; set; }
        /// <summary>
        /// Gets or sets the Tagged People on the Post
        /// </summary>
        public List<SharedUser> taggedTo { get; set; }
        /// <summary>
        /// Gets or sets AllComments Of Post
        /// </summary>
        public List<Comments> feedcommentList { get; set; }
        /// <summary>
        /// Gets or sets List of Mapped Categories
        /// </summary>
        public List<RequestCommonList> mappedCategory { get; set; }
        /// <summary>
        /// is Nofications is enabled for user
        /// </summary>
        public bool IsNotificationsOn { get; set; }
        /// <summary>
        /// Indecated whether user is aw ell aas post
        /// </summary>
        public bool IsFollowing { get; set; }
        /// <summary>
        /// Is Post Published
        /// </summary>
        public bool IsPublish { get; set; }
        /// <summary>
        /// Is private post
        /// </summary>
        public bool IsPrivate { get; set; }
        /// <summary>
        /// Is post delted by user
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Is i user has added this post in hide list
        /// </summary>
        public bool IsHide { get; set; }
        /// <summary>
        /// Department Id
        /// </summary>
        public int DepartmentId { get; set; }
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
        public List<DepartmentList> DepartmentList { get; set; }
        /// <summary>
        /// Is Saved From Chat
        /// </summary>
        public bool isSavedFromChat { get; set; }
        /// <summary>
        /// Get and set Video Duration
        /// </summary>
        public string videoDuration { get; set; }
    }

}
