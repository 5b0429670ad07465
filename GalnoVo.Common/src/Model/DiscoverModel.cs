using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response Model of Discover Users
    /// </summary>
    public class ResponseDiscoverUserList
    {
        /// <summary>
        /// Contructor of Class
        /// </summary>
        public ResponseDiscoverUserList()
        {
            // RegistrationStep 0 and an empty DiscoverUsers list mean no results; the list is
            // never null after construction.
            this.RegistrationStep = 0;
            this.DiscoverUsers = new List<ResponseDiscoverUsers>();
        }
        /// <summary>
        /// Get and set registration step
        /// </summary>
        public int RegistrationStep { get; set; }
        /// <summary>
        /// list of users
        /// </summary>
        public List<ResponseDiscoverUsers> DiscoverUsers { get; set; }
    }

    /// <summary>
    /// Response Model of Discover Users
    /// </summary>
    public class ResponseDiscoverUsers
    {
        /// <summary>
        /// Constructor of ResponseDiscoverUsers Class
        /// </summary>
        public ResponseDiscoverUsers()
        {
            // All text fields start empty and flags false so discovery rows missing columns still
            // serialize cleanly.
            UserId = 0;
            AttachmentType = 0;
            UserType = 0;
            FirstName = string.Empty;
            LastName = string.Empty;
            this.EmailId = string.Empty;
            ProfileImage = string.Empty;
            zipCode = string.Empty;
            PostTitle = string.Empty;
            PostMessage = string.Empty;
            AttachmentUrl = string.Empty;
            this.City = string.Empty;
            this.State = string.Empty;
            this.Country = string.Empty;
            this.Speciality = string.Empty;
            this.IsFBFriend = false;
            this.IsFriend = false;
            this.OtherSpeciality = string.Empty;
            // DepartmentList and Departments are a list and a string form of the same data; both
            // start empty and are filled independently.
            this.DepartmentList = new List<DepartmentList>();
            this.ProtectMyPosts = false;
            // distance stays 0 when location is off, so 0 can mean either same place or not
            // computed.
            this.distance = 0;
            // RequestStatus 0 means no request, following the code list in its summary.
            this.RequestStatus = 0;
            this.DepartmentId = 0;
            this.Departments = "";
        }
        /// <summary>
        /// Gets or sets User Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Gets or sets User Type
        /// </summary>
        public int UserType { get; set; }
        /// <summary>
        /// Gets or sets Type of Attachment
        /// </summary>
        public int AttachmentType { get; set; }
        /// <summary>
        /// Gets or sets first name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets Last Name
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets Email Id of User
        /// </summary>
        public string EmailId { get; set; }
        /// <summary>
        /// Gets or sets Profile Image
        /// </summary>
        public string ProfileImage { get; set; }
        /// <summary>
        /// Gets or sets Zip code
        /// </summary>
        public string zipCode { get; set; }
        /// <summary>
        /// Gets or sets Post Title
        /// </summary>
        public string PostTitle { get; set; }
        /// <summary>
        /// Gets or sets Post Message
        /// </summary>
        public string PostMessage { get; set; }
        /// <summary>
        /// Gets or sets Attachment URL
        /// </summary>
        public string AttachmentUrl { get; set; }
        /// <summary>
        /// Gets or sets City
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Gets or sets State name
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Gets or sets Country Name
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Gets or sets User Speciality
        /// </summary>
        public string Speciality { get; set; }
        /// <summary>
        /// Gets or sets User Other Speciality
        /// </summary>
        public string OtherSpeciality { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether User is FB Friend IsFBFriend
        /// </summary>
        public bool IsFBFriend { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether User is FB Friend IsFriend
        /// </summary>
        public bool IsFriend { get; set; }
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
        /// Department Id
        /// </summary>
        public int DepartmentId { get; set; }
        /// <summary>
        /// Departments of user
        /// </summary>
        public List<DepartmentList> DepartmentList { get; set; }

        /// <summary>
        /// Departments of user
        /// </summary>
        public string Departments { get; set; }
        /// <summary>
        /// ProtectMyPosts
        /// </summary>
        public bool ProtectMyPosts { get; set; }

        /// <summary>
        /// distance to be calculated from the current location- coords - in KiloMiters
        /// </summary>
        public decimal distance { get; set; }
    }

    /// <summary>
    /// THis is the class for department
    /// </summary>
    public class DepartmentList
    {
        /// <summary>
        /// Gets or sets Department Id
        /// </summary>
        public int DepartmentId { get; set; }
    }

    /// <summary>
    /// This is a model for requesting Discover Users
    /// </summary>
    public class RequestDiscoverUsers
    {
        /// <summary>
        /// Constructor of Post Level request compoarison
        /// </summary>
        public RequestDiscoverUsers()
        {
            // pageNo starts at 1, so pages are 1-based; a request that omits it gets the first
            // page.
            pageNo = 1;
            isLocationEnabled = false;
            // Coordinates are strings defaulting to "0.0"; they only matter when isLocationEnabled
            // is true, which starts false.
            longitude = "0.0";
            latitude = "0.0";
        }
        /// <summary>
        /// Get and set registration step
        /// </summary>
        public int RegistrationStep { get; set; }
        /// <summary>
        /// Get and set userid
        /// on the basis of the user level comparison will be made
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// Gets or sets page no
        /// </summary>
        public int pageNo { get; set; }
        /// <summary>
        /// Gets or sets show face book users
        /// </summary>
        public int showFbUser { get; set; }
        /// <summary>
        /// Is Location enabled or not [true or false]
        /// </summary>
        public bool isLocationEnabled { get; set; }

        /// <summary>
        /// Lattitude of the current user
        /// </summary>
        public string latitude { get; set; }

        /// <summary>
        /// Longitude of the current user
        /// </summary>
        public string longitude { get; set; }

    }

    /// <summary>
    /// This is a model for requesting Discover Posts
    /// </summary>
    public class RequestDiscoverPostNew
    {
        /// <summary>
        /// Post level comparison
        /// </summary>
        public RequestDiscoverPostNew()
        {
            // pageNo defaults to 1, the first page, to match RequestDiscoverUsers.
            pageNo = 1;
        }
        /// <summary>
        /// Get and set registration step
        /// </summary>
        public int RegistrationStep { get; set; }
        /// <summary>
        /// Get and set userid
        /// on the basis of the user level comparison will be made
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// Gets or sets page no
        /// </summary>
        public int pageNo { get; set; }
        /// <summary>
        /// Gets or sets show face book users
        /// </summary>
        public int showFbUser { get; set; }
    }
    /// <summary>
    /// This is a model for requesting Discover Posts
    /// </summary>
    public class RequestSearchDiscoverPostNew
    {
        /// <summary>
        /// Post level comparison
        /// </summary>
        public RequestSearchDiscoverPostNew()
        {
            // CategoryList starts empty; Search is not set and stays null when the request omits
            // it.
            pageNo = 1;
            CategoryList = new List<int>();
        }
        /// <summary>
        /// Get and set registration step
        /// </summary>
        public int RegistrationStep { get; set; }
        /// <summary>
        /// Get and set userid
        /// on the basis of the user level comparison will be made
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// Gets or sets page no
        /// </summary>
        public int pageNo { get; set; }
        /// <summary>
        /// Gets or sets show face book users
        /// </summary>
        public int showFbUser { get; set; }

        /// <summary>
        /// Get and set Search
        /// </summary>
        public string Search { get; set; }

        /// <summary>
        /// Get ans set Category List
        /// </summary>
        public List<int> CategoryList { get; set; }
    }

    /// <summary>
    /// Response Model of Discover post- Web New
    /// </summary>
    public class ResponseDiscoverPost
    {
        /// <summary>
        /// Category starts as an empty list; PostTitle, UserName, PostMessage, AttachmentUrl and
        /// Categories stay null unless filled.
        /// </summary>
        public ResponseDiscoverPost()
        {
            this.UserId = 0;
            this.UserPostId = 0;
            this.LikeCount = 0;
            this.CommentCount = 0;
            this.ViewCount = 0;
            // Category is the list form of the comma-separated Categories string; the two are set
            // separately.
            this.Category = new List<ResponseCategory>();
            this.videoDuration = "";
        }
        /// <summary>
        /// Gets or sets UserPostId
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
        /// Gets or sets User Name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets Post Message
        /// </summary>
        public string PostMessage { get; set; }
        /// <summary>
        /// Gets or sets Like Count
        /// </summary>
        public long LikeCount { get; set; }
        /// <summary>
        /// Gets or sets Comment count
        /// </summary>
        public long CommentCount { get; set; }
        /// <summary>
        /// Gets or sets Viewed count
        /// </summary>
        public long ViewCount { get; set; }

        /// <summary>
        /// Gets or sets Attachment URL
        /// </summary>
        public string AttachmentUrl { get; set; }
        /// <summary>
        /// Gets or sets AttachmentType
        /// </summary>
        public int AttachmentType { get; set; }
        /// <summary>
        /// sets or sets user type
        /// </summary>
        public int UserType { get; set; }
        /// <summary>
        /// Categories sperated by comma
        /// </summary>
        public string Categories { get; set; }
        /// <summary>
        /// Get and Set List of Category
        /// </summary>
        public List<ResponseCategory> Category { get; set; }
        /// <summary>
        /// Get and set video duration
        /// </summary>
        public string videoDuration { get; set; }
    }
    /// <summary>
    /// Response Model of Category
    /// </summary>
    public class ResponseCategory
    {
        /// <summary>
        /// Gets or sets CategoryId
        /// </summary>
        public int CategoryId { get; set; }
    }

    /// <summary>
    /// This is Super Admin Model
    /// </summary>
    public class SuperAdminRequest : Model.SuperAdminEmailModel
    {
        /// <summary>
        /// Email Password
        /// </summary>
        public string password { get; set; }
    }
}
