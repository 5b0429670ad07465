using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response Model of Discover post- Web New
    /// </summary>
    public class PostDetailModelResponse
    {
        /// <summary>
        /// Id of the user the feed was built for; each entry in feeds carries its own UserId for
        /// the post's author.
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// Not set by any constructor here, so it stays null until a caller assigns it; serializers
        /// will emit null rather than an empty array.
        /// </summary>
        public List<PostDetailResponse> feeds { get; set; }
    }
    public class PostDetailResponse
    {
        /// <summary>
        /// Every string starts as empty and every list as an empty list, so readers can call
        /// Length, Count or foreach without a null check. IsSaved, UserType, the Is flags,
        /// RequestStatus, Url and Departments are left out and keep their defaults of false, 0 or
        /// null.
        /// </summary>
        public PostDetailResponse()
        {
            // Categories, comment and taggeduser are packed strings (comma-separated and
            // "&%"-separated per the property docs); empty means none, not missing.
            this.Categories = string.Empty;
            this.comment = string.Empty;
            this.taggeduser = string.Empty;
            this.UserPostId = 0;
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
            // taggedTo, feedcommentList and mappedCategory are the list forms of taggeduser,
            // comment and Categories; nothing here keeps the two forms in step.
            this.taggedTo = new List<SharedUser>();
            this.feedcommentList = new List<Comments>();
            this.mappedCategory = new List<RequestCommonList>();
            this.DepartmentList = new List<DepartmentList>();
            // updateddate is a string, not a DateTime, so its format is whatever the filler wrote;
            // empty means no date was supplied.
            this.updateddate = string.Empty;
            this.isSavedFromChat = false;
            // Files is set after most other fields, but the order does not matter since each
            // assignment is independent.
            this.Files = new List<PostFile>();
            this.videoDuration = "";
        }


        /// <summary>
        /// Gets or sets a value indicating whether  is Saved
        /// </summary>
        public bool IsSaved { get; set; }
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
        /// Gets or sets My like Status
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
        public string Departments { get; set; }
        /// <summary>
        /// Departments of user
        /// </summary>
        public List<DepartmentList> DepartmentList { get; set; }

        /// <summary>
        /// Categories sperated by comma
        /// </summary>
        public string Categories { get; set; }

        /// <summary>
        /// all comments separated by &%
        /// </summary>
        public string comment { get; set; }

        /// <summary>
        /// All tagged persons
        /// </summary>
        public string taggeduser { get; set; }
        /// <summary>
        /// Is Saved From Chat
        /// </summary>
        public bool isSavedFromChat { get; set; }
        /// <summary>
        /// Get and set Video Duration
        /// </summary>
        public string videoDuration { get; set; }
        /// <summary>
        /// List Of Files
        /// </summary>
        public List<PostFile> Files { get; set; }
    }
}
