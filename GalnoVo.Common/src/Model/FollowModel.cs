/*
 * Holds the request and response models for super admin login and passwords, user profiles and
 * their updates, following, and a user's post feed. Most constructors set strings to empty,
 * numbers to 0 and flags to false, and create empty lists. Members a constructor skips keep their
 * type defaults, so those strings and lists are null. The two feed responses differ: one uses int
 * counters and a mapped category list, while the other uses long counters and adds category,
 * department and file data.
 */
using System;
using System.Collections.Generic;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is the argument to ISuperAdminForgotPasswordRepository.SendResetPasswordMail, and it
    /// carries only the address.
    /// </summary>
    public class SuperAdminEmailModel
    {
        public string email { get; set; }
    }

    /// <summary>
    /// Starts with Status false, SuperAdminId 0 and empty name and email strings, until a login
    /// fills them in.
    /// </summary>
    public class SuperAdminLoginResponse
    {
        public SuperAdminLoginResponse()
        {
            SuperAdminId = 0;
            Status = false;
            SuperAdminEmail = SuperAdminFirstName = SupeAdminLastName = string.Empty;
        }

        public int SuperAdminId { get; set; }

        public string SuperAdminEmail { get; set; }

        public string SuperAdminFirstName { get; set; }

        public string SupeAdminLastName { get; set; }

        public bool Status { get; set; }
    }

    /// <summary>
    /// The argument to SuperAdminChangePassword, which identifies the admin by the int
    /// superAdminId.
    /// </summary>
    public class SuperAdminChangePasswordRequest
    {
        /// <summary>
        /// admin oldPassword
        /// </summary>
        public string oldPassword { get; set; }

        /// <summary>
        /// admin new password
        /// </summary>
        public string newPassword { get; set; }

        /// <summary>
        /// Super admin id
        /// </summary>
        public int superAdminId { get; set; }
        
    }

    /// <summary>
    /// The argument to CreateNewPassword, shaped like the change request but identifying the admin
    /// by email. It has no constructor, so all three strings start null.
    /// </summary>
    public class SuperAdminResetPasswordRequest
    {
        /// <summary>
        /// admin oldPassword
        /// </summary>
        public string oldPassword { get; set; }

        /// <summary>
        /// admin new password
        /// </summary>
        public string newPassword { get; set; }

        /// <summary>
        /// admin email
        /// </summary>
        public string email { get; set; }


    }


    /// <summary>
    /// The constructor skips Speciality, OtherSpeciality, ProtectMyPosts, RequestStatus,
    /// DepartmentId and the string forms Interests, Departments and Categories. Those keep their
    /// type defaults, which makes the strings null unless they are set.
    /// </summary>
    public class ResponseUserProfileModel
    {
        public ResponseUserProfileModel()
        {
            UserId = 0;
            ProfileImage = UserName = FirstName = LastName = EmailId = City = State = Country = SocialId = ZipCode = string.Empty;
            IsProfessional = IsFriend = false;
            totalPost = totalFollow = totalFollowwers = 0;
            Education = Website = Philosophy = Bio = PhoneNumber = string.Empty;
            interests = new List<RequestCommonList>();
            departments = new List<RequestCommonList>();
            categories = new List<RequestCommonList>();
        }
        public long UserId { get; set; }
        public string ProfileImage { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string SocialId { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsFriend { get; set; }
        public int totalPost { get; set; }
        public int totalFollow { get; set; }
        public int totalFollowwers { get; set; }
        public string Philosophy { get; set; }
        public string Bio { get; set; }
        public string Education { get; set; }
        public string Website { get; set; }
        public string Speciality { get; set; }
        public string OtherSpeciality { get; set; }
        public bool ProtectMyPosts { get; set; }
        /// <summary>
        /// Interests, departments and categories each appear twice: as a list here, which starts
        /// empty, and as a string below. Nothing in the class keeps the two forms in step.
        /// </summary>
        public List<RequestCommonList> interests { get; set; }
        public List<RequestCommonList> departments { get; set; }
        public List<RequestCommonList> categories { get; set; }
        public string Interests { get; set; }
        public string Departments { get; set; }
        public string Categories { get; set; }
        public int RequestStatus { get; set; }
        public int DepartmentId { get; set; }
    }
    /// <summary>
    /// Has no constructor, so IsSuccess starts false and Message starts null.
    /// </summary>
    public class ResponseChangeNotification
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
    /// <summary>
    /// Pairs the two user ids FollowTo and FollowBy with the requested IsNotificationsOn value. It
    /// has no constructor, so the flag starts false.
    /// </summary>
    public class RequestChangeNotification
    {
        public long FollowTo { get; set; }
        public long FollowBy { get; set; }
        public bool IsNotificationsOn { get; set; }
    }
    /// <summary>
    /// Every string and both lists start empty, so any field a caller never assigns is sent as
    /// empty rather than null. userId has no default other than 0.
    /// </summary>
    public class RequestUpdateProfile
    {
        public RequestUpdateProfile()
        {
            email = phoneNumber = profileImage = zipCode = bio = string.Empty;
            philosophy = string.Empty;
            education = string.Empty;
            website = string.Empty;
            speciality = string.Empty;
            otherSpeciality = string.Empty;
            departments = new List<RequestCommonList>();
            mappedCategory = new List<RequestCommonList>();
        }
        public long userId { get; set; }
        public string email { get; set; }
        public string zipCode { get; set; }
        public string profileImage { get; set; }
        public string phoneNumber { get; set; }
        #region profile model additional fields
        public string philosophy { get; set; }
        public string bio { get; set; }
        public string education { get; set; }
        public string website { get; set; }
        public string speciality { get; set; }
        public string otherSpeciality { get; set; }
        public List<RequestCommonList> departments { get; set; }
        public List<RequestCommonList> mappedCategory { get; set; }
        #endregion
    }

    /// <summary>
    /// RequestStatus is not assigned and stays 0. Departments holds a string form, and
    /// DepartmentList starts as an empty list.
    /// </summary>
    public class ResponseFollowingUsers
    {
        public ResponseFollowingUsers()
        {
            UserId = 0;
            ProfileImage = UserName = FirstName = LastName = EmailId = City = State = Country = SocialId = zipCode = string.Empty;
            IsProfessional = IsFriend = false;
            DepartmentList = new List<DepartmentList>();
            Departments = string.Empty;
        }
        public long UserId { get; set; }

        public string ProfileImage { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailId { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string SocialId { get; set; }

        public string zipCode { get; set; }

        public bool IsProfessional { get; set; }

        public bool IsFriend { get; set; }
        public int RequestStatus { get; set; }
        public string Departments { get; set; }
        public List<DepartmentList> DepartmentList { get; set; }
    }

    /// <summary>
    /// Has no constructor, so CreatedDate stays DateTime.MinValue and IsFollow stays false unless
    /// the caller sets them.
    /// </summary>
    public class RequestConnectToFriend
    {
        public long UserId { get; set; }
        public long FollowByUserId { get; set; }
        public bool IsFollow { get; set; }
        public DateTime CreatedDate { get; set; }
    }
    /// <summary>
    /// Carries an int Status alongside the isSuccess flag, and both start at their defaults.
    /// </summary>
    public class ResponseFollowRequest
    {
        public bool isSuccess { get; set; }
        public string Message { get; set; }
        public int Status { get; set; }
    }

    /// <summary>
    /// UserList is not created and stays null, and CreatedDate stays DateTime.MinValue until
    /// assigned.
    /// </summary>
    public class RequestFollowMultiple
    {
        public long FollowByUserId { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<RequestFacebook> UserList { get; set; }
    }

    /// <summary>
    /// mappedCategory is not created here and stays null. mySaveStatus and IsPrivate start false.
    /// </summary>
    public class ResponseUserFeedsByUserId
    {
        public ResponseUserFeedsByUserId()
        {
            UserPostId = 0;
            UserName = PostTitle = PostMessage = AttachmentUrl = Url = string.Empty;
            AttachmentId = 0;
            AttachmentType = 0;
            IsDraft = false;
            UserId = 0;
            // These counters are int here, while UserFeedsByUserIdResponse uses long for the same
            // three values.
            ViewCount = LikeCount = CommentCount = 0;
        }

        public long UserPostId { get; set; }

        public string UserName { get; set; }

        public string PostTitle { get; set; }

        public string PostMessage { get; set; }

        public long AttachmentId { get; set; }

        public string AttachmentUrl { get; set; }

        public string Url { get; set; }

        public int AttachmentType { get; set; }

        public bool IsDraft { get; set; }

        public long UserId { get; set; }
        public bool mySaveStatus { get; set; }
        public bool IsPrivate { get; set; }
        public int LikeCount { get; set; }
        public int ViewCount { get; set; }
        public int CommentCount { get; set; }
        public List<RequestCommonList> mappedCategory { get; set; }
    }


    public class UserFeedsByUserIdResponse
    {
        /// <summary>
        /// Files starts as an empty list, but Category and DepartmentList are not created and stay
        /// null. Categories and Departments are empty strings.
        /// </summary>
        public UserFeedsByUserIdResponse()
        {
            // The chained assignment sets both long ids to 0 in one statement.
            UserPostId = AttachmentId = 0;
            UserName = PostTitle = PostMessage = AttachmentUrl = Url = string.Empty;
            AttachmentType = 0;
            IsDraft = false;
            UserId = 0;
            ViewCount = LikeCount = CommentCount = 0;
            Categories = Departments = string.Empty;
            // isSavedFromChat starts false, and the constructor sets nothing that turns it on.
            isSavedFromChat = false;
            Files = new List<PostFile>();
        }

        public long UserPostId { get; set; }

        public string UserName { get; set; }

        public string PostTitle { get; set; }

        public string PostMessage { get; set; }

        public long AttachmentId { get; set; }

        public string AttachmentUrl { get; set; }

        public string Url { get; set; }

        public int AttachmentType { get; set; }

        public bool IsDraft { get; set; }

        public long UserId { get; set; }
        public bool mySaveStatus { get; set; }
        public bool IsPrivate { get; set; }
        public long LikeCount { get; set; }
        public long ViewCount { get; set; }
        public long CommentCount { get; set; }
        public string Categories { get; set; }
        public string Departments { get; set; }
        public List<ResponseCategory> Category { get; set; }
        public List<DepartmentList> DepartmentList { get; set; }
        public bool isSavedFromChat { get; set; }
        public List<PostFile> Files { get; set; }
    }

    public class RequestUserFeedsByUserId
    {
        /// <summary>
        /// PageNo starts at 0, unlike PagingRequest and ReqChatHistory, which both start at 1.
        /// SenderUserId is not assigned and stays 0.
        /// </summary>
        public RequestUserFeedsByUserId()
        {
            UserId = 0;
            IsSaved = false;
            PageNo = 0;
            // SearchText starts as an empty string rather than null, so an unfiltered request
            // still holds a string.
            SearchText = string.Empty;
        }
        public long SenderUserId { get; set; }
        public long UserId { get; set; }
        public int PageNo { get; set; }
        public bool IsSaved { get; set; }
        public string SearchText { get; set; }

    }
}
