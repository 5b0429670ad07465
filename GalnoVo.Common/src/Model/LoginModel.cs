using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is the Login response Model class.
    /// </summary>
    public class LoginResponse
    {
        /// <summary>
        /// Define s th eConstructor
        /// </summary>
        public LoginResponse()
        {
            // UserDepartment and UserIntrest hold nullable ids, unlike the List<int> used in
            // SignUpModel, so values copied between the two need conversion.
            this.UserCategory = new List<int>();
            this.UserDepartment = new List<long?>();
            this.UserIntrest = new List<long?>();
            // StatusCode 0 is the untouched default; any meaning beyond that is set by the caller.
            this.StatusCode = 0;
            this.DeviceType = 0;
            this.DeviceToken = string.Empty;
            this.IdentificationNo = string.Empty;
            this.FirstName = string.Empty;
            this.LastName = string.Empty;
            this.City = string.Empty;
            this.State = string.Empty;
            this.Country = string.Empty;
            this.ZipCode = string.Empty;

            // Every text field starts empty so the login payload never sends null strings to the
            // client.
            this.PhoneNumber = string.Empty;
            this.ProfileImage = string.Empty;
            this.SocialId = string.Empty;
            this.SocialEmailId = string.Empty;
            this.Speciality = string.Empty;
            this.OtherSpeciality = string.Empty;
            this.OtherInterests = string.Empty;
            this.Philosophy = string.Empty;
            this.Bio = string.Empty;
            this.Education = string.Empty;
            this.Website = string.Empty;
            this.UserName = string.Empty;
            // Chained assignment sets UserType, loginType and HelthRate to 0 at once. A loginType
            // of 0 is outside the documented 1 to 3 range and means not set.
            this.UserType = this.loginType = this.HelthRate = 0;
            this.EmailId = string.Empty;
            this.IsChangePending = false;
            // TokenValue is the per-user token for the MQTT connection; empty until login
            // succeeds. UserId and RegistrationStep are not set and stay 0.
            this.TokenValue = string.Empty;
            this.followCount = 0;
        }

        /// <summary>
        /// Get and set User Id
        /// </summary>
        public Int64 UserId { get; set; }

        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public string EmailId { get; set; }

        /// <summary>
        /// Get/ Set Device Type
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// Gets or sets devicetoken
        /// </summary>
        public string DeviceToken { get; set; }

        /// <summary>
        /// Gets or sets Identification Number Login with (OC/CE/Test)
        /// </summary>
        public string IdentificationNo { get; set; }

        /// <summary>
        /// Gets or sets FirstName
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets LastName
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets State
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets or sets Country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets zipCodes
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets usertype
        /// </summary>
        public int UserType { get; set; }
        /// <summary>
        /// login type 
        /// 1 facebook
        /// 2 google
        /// 3 email
        /// </summary>
        public int loginType { get; set; }
        /// <summary>
        /// Gets or Sets PhoneNumber
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Get and Set Profile Image
        /// </summary>
        public string ProfileImage { get; set; }

        /// <summary>
        /// Get and Set SocialId
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// Gets or sets social emailid
        /// </summary>
        public string SocialEmailId { get; set; }

        /// <summary>
        /// Gets or sets Helth Rate
        /// </summary>
        public int HelthRate { get; set; }

        /// <summary>
        /// Gets or sets USer speciality
        /// </summary>
        public string Speciality { get; set; }

        /// <summary>
        /// Gets or sets other USer speicality
        /// </summary>
        public string OtherSpeciality { get; set; }
        /// <summary>
        /// Gets or sets other interests
        /// </summary>
        public string OtherInterests { get; set; }

        /// <summary>
        /// Get and SET USER IDEOLOGY
        /// </summary>
        public string Philosophy { get; set; }

        /// <summary>
        /// Gets or Sets USER Bio
        /// </summary>
        public string Bio { get; set; }

        /// <summary>
        /// Gets or sets EDUCATION OF USER
        /// </summary>
        public string Education { get; set; }

        /// <summary>
        /// Gets or sets the web site URL
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// GEts or Sets User Name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the Registration Step with progress bar
        /// </summary>
        public int RegistrationStep { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<int> UserCategory { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<long?> UserDepartment { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<long?> UserIntrest { get; set; }

        /// <summary>
        /// Get And Set Status Code
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// Define is change is pending or not
        /// </summary>
        public bool IsChangePending { get; set; }

        /// <summary>
        /// define the token for mqtt secure connection of user
        /// </summary>
        public string TokenValue { get; set; }
        /// <summary>
        /// Follow count
        /// </summary>
        public long followCount { get; set; }
    }

    /// <summary>
    /// This is the Login Request model class. 
    /// </summary>
    public class LoginReqViewModel
    {
        /// <summary>
        /// Gets or sets the devicetoken.
        ///  </summary>
        public string deviceToken { get; set; }

        /// <summary>
        /// Gets or sets UserName
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// Gets or sets the Device type.
        /// </summary>
        public string deviceType { get; set; }

        /// <summary>
        /// Gets or sets the social media Id.
        /// </summary>
        public string socialMediaId { get; set; }
        /// <summary>
        /// Gets or sets the social media type.
        /// </summary>
        public string socialMediaIdType { get; set; }

        /// <summary>
        /// Gets or sets lattitude.
        /// </summary>
        public string lattitude { get; set; }

        /// <summary>
        /// Gets or sets longitude.
        /// </summary>
        public string longitude { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string password { get; set; }
    }

    /// <summary>
    /// this is the normal login
    /// </summary>
    public class LoginViewModel
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public string EmailId { get; set; }

        /// <summary>
        /// Gets or sets the Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets devicetoken
        /// </summary>
        public string deviceToken { get; set; }

        /// <summary>
        /// Gets or sets devicetype
        /// </summary>
        public int deviceType { get; set; }
        /// <summary>
        /// Gets or sets the login type 
        /// 1. facebook
        /// 2. google
        /// 3. email
        /// </summary>
        public int loginType { get; set; }
    }

    /// <summary>
    /// This is the Login Request model class. 
    /// </summary>
    public class SocLoginViewModel
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// Gets or sets datetoken
        /// </summary>
        public string deviceToken { get; set; }

        /// <summary>
        /// Gets or sets devicetype
        /// </summary>
        public int deviceType { get; set; }
        /// <summary>
        /// Gets or sets the login type 
        /// 1. facebook
        /// 2. google
        /// 3. email
        /// </summary>
        public int loginType { get; set; }
    }

    /// <summary>
    /// This is model to recieve the email id of the user who want to change the pssword
    /// </summary>
    public class ForgotPasswordViewModel
    {
        /// <summary>
        /// Gets or sets the deviceToken
        /// </summary>
        public string deviceToken { get; set; }

        /// <summary>
        /// Gets or sets the  emailId 
        /// </summary>
        public string emailId { get; set; }
    }

    /// <summary>
    /// This is model to recieve the email id of the user who want to change the pssword
    /// </summary>
    public class ForgotPasswordModelResponse
    {
        /// <summary>
        /// Constuctor of the class
        /// </summary>
        public ForgotPasswordModelResponse()
        {
            // Only SocialId gets a default; emailId and name stay null when no account is found.
            SocialId = string.Empty;
        }
        /// <summary>
        /// Gets or sets the  emailId 
        /// </summary>
        public string emailId { get; set; }
        /// <summary>
        /// Display name of the account matching emailId.
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Gets or sets the social id
        /// </summary>
        public string SocialId { get; set; }
    }

    /// <summary>
    /// This is the model for reset password 
    /// </summary>
    public class ForgotViewModel
    {
        /// <summary>
        /// THis is the email id of the User 
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// This is the confirm password of the user
        /// </summary>
       public string ConfirmPassword { get; set; }

        /// <summary>
        /// This is the new password entered by the user
        /// </summary>
       public string Password { get; set; }

        /// <summary>
        /// This is the dynamically Genarated token
        /// </summary>
        public string ReturnToken { get; set; }
    }

    /// <summary>
    /// Send Mail Model
    /// </summary>
    public class WebSendMailModel
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public Int64 id { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string subject { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string emailContent { get; set; }

    }

    /// <summary>
    /// This is UserName and Email Model
    /// </summary>
    public class UserNameandEmail
    {
        /// <summary>
        /// gets or sets the name of user.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the email id.
        /// </summary>
        public string emailId { get; set; }
    }
    /// <summary>
    /// This is UserName and Email Model
    /// </summary>
    public class RequestInvitation : UserNameandEmail
    {
        /// <summary>
        /// Gets or sets the User id
        /// </summary>
        public long UsreId { get; set; }
        /// <summary>
        /// Gets or sets Password to verify 
        /// </summary>
        public string password { get; set; }
    }

    /// <summary>
    /// THis is the request model for account switch
    /// </summary>
    public class AccountSwitchRequest
    {
        /// <summary>
        /// Gets or sets UserId
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Gets or sets inivtation code
        /// </summary>
        public string InvitationCode { get; set; }
    }

    /// <summary>
    /// Signup model
    /// </summary>
    public class SignUpModel
    {
        /// <summary>
        /// Contructor of SignUpModel
        /// </summary>
        public SignUpModel()
        {
            // Collections start empty so a sign-up posted without them reads as no selections
            // rather than null.
            this.UserCategory = new List<int>();
            this.UserDepartment = new List<int>();
            this.UserIntrest = new List<int>();
            this.InviteEmail = new List<string>();
            // FacebookFriends starts empty; isFacebookFriend is a separate nullable flag and is
            // not derived from this list.
            this.FacebookFriends = new List<RequestFacebookFriend>();
            this.SocialId = string.Empty;
            // Chained assignment sets State, Country and City to empty together; ZipCode and the
            // other text fields stay null.
            this.State = this.Country = this.City = string.Empty;
        }
        /// <summary>
        /// Gets or sets User Id
        /// </summary>
        public Int64 UserId { get; set; }

        /// <summary>
        /// Gets or sets the Email Id.
        /// </summary>
        public string EmailId { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets DeviceType
        /// </summary>
        public int? DeviceType { get; set; }

        /// <summary>
        /// Gets or sets DeviceToken
        /// </summary>
        public string DeviceToken { get; set; }

        /// <summary>
        /// Gets or sets IdentificationNo
        /// </summary>
        public string IdentificationNo { get; set; }

        /// <summary>
        /// Gets or sets FirstName
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets LastName
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Get or set City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets State
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets or Sets Country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// ZipCode
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Thumb image
        /// </summary>
        public string ThumbImage { get; set; }

        /// <summary>
        /// Gets or sets UserType
        /// </summary>
        public int? UserType { get; set; }

        /// <summary>
        /// Gets or sets the Login Type.
        /// </summary>
        public int? LoginType { get; set; }
        /// <summary>
        /// Gets or sets PhoneNumber
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the Profile Image
        /// </summary>
        public string ProfileImage { get; set; }

        /// <summary>
        /// Gets or sets the social Id
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// Gets or sets emailid for social media
        /// </summary>
        public string SocialEmailId { get; set; }

        /// <summary>
        /// Gets or sets health rate
        /// </summary>
        public int? HelthRate { get; set; }

        /// <summary>
        /// Gets or sets speciality of userType
        /// </summary>
        public string Speciality { get; set; }

        /// <summary>
        /// Gets or sets other speciality of userType
        /// </summary>
        public string OtherSpeciality { get; set; }

        /// <summary>
        /// Gets or sets professional recommendation
        /// </summary>
        public string ProfRecommendations { get; set; }

        /// <summary>
        /// Gets or sets other interests
        /// </summary>
        public string OtherInterests { get; set; }

        /// <summary>
        /// Gets or sets the philosophy
        /// </summary>
        public string Philosophy { get; set; }

        /// <summary>
        /// Gets or sets bio of user
        /// </summary>
        public string Bio { get; set; }

        /// <summary>
        /// Gets or sets user professional Education
        /// </summary>
        public string Education { get; set; }

        /// <summary>
        /// Gets or Sets Website URL
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// Get and set user announcment
        /// </summary>
        public string Announce { get; set; }

        /// <summary>
        /// Gets or Sets user tracked url
        /// </summary>
        public bool? IsLinkExpired { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets is AdminAction
        /// </summary>
        public bool? isAdminAction { get; set; }

        /// <summary>
        /// Gets or sets isFacebookFriend
        /// </summary>
        public bool? isFacebookFriend { get; set; }

        /// <summary>
        /// Gets or sets registration step inprogress bar
        /// </summary>
        public int? RegistrationStep { get; set; }

        /// <summary>
        /// Gets or sets ResetToken
        /// </summary>
        public string ResetToken { get; set; }

        /// <summary>
        /// Gets or Sets BadgeCount
        /// </summary>
        public int? BadgeCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsDeleted
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsActive
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsBlock
        /// </summary>
        public bool? IsBlock { get; set; }

        /// <summary>
        /// Gets or sets CreatedDate
        /// </summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets UpdatedDate
        /// </summary>
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<int> UserCategory { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<int> UserDepartment { get; set; }

        /// <summary>
        /// Gets or sets List of Categories
        /// </summary>
        public List<int> UserIntrest { get; set; }

        /// <summary>
        /// Gets or sets List of Email Of FREINDS TO BE INVITED
        /// </summary>
        public List<string> InviteEmail { get; set; }

        /// <summary>
        /// Gets or sets facebook friendlist
        /// </summary>
        public List<RequestFacebookFriend> FacebookFriends { get; set; }
    }

    /// <summary>
    /// Signup model  - for web it includes some additional properties
    /// </summary>
    public class SignUpModelWeb
    {
        /// <summary>
        /// Contructor of SignUpModelWeb
        /// </summary>
        public SignUpModelWeb()
        {
            // Unlike SignUpModel, this class has no UserCategory, UserDepartment or UserIntrest
            // lists, so only the invite and friend lists are created here.
            this.InviteEmail = new List<string>();
            this.FacebookFriends = new List<RequestFacebookFriend>();
            this.SocialId = string.Empty;
            // State, Country and City get empty strings in one chained assignment; other strings
            // remain null.
            this.State = this.Country = this.City = string.Empty;

            // The professional fields start as false or empty, so a non-professional sign-up can
            // leave them out.
            this.isProfessional = false;
            this.departmentWorkedIn = "";
            this.workingExperiance = "";
            this.WhyEnjoyWorking = "";
        }
        /// <summary>
        /// Gets or sets User Id
        /// </summary>
        public Int64 UserId { get; set; }

        /// <summary>
        /// Gets or sets the Email Id.
        /// </summary>
        public string EmailId { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets DeviceType
        /// </summary>
        public int? DeviceType { get; set; }

        /// <summary>
        /// Gets or sets DeviceToken
        /// </summary>
        public string DeviceToken { get; set; }

        /// <summary>
        /// Gets or sets IdentificationNo
        /// </summary>
        public string IdentificationNo { get; set; }

        /// <summary>
        /// Gets or sets FirstName
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets LastName
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Get or set City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets State
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets or Sets Country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// ZipCode
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Thumb image
        /// </summary>
        public string ThumbImage { get; set; }

        /// <summary>
        /// Gets or sets UserType
        /// </summary>
        public int? UserType { get; set; }

        /// <summary>
        /// Gets or sets the Login Type.
        /// </summary>
        public int? LoginType { get; set; }
        /// <summary>
        /// Gets or sets PhoneNumber
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the Profile Image
        /// </summary>
        public string ProfileImage { get; set; }

        /// <summary>
        /// Gets or sets the social Id
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// Gets or sets emailid for social media
        /// </summary>
        public string SocialEmailId { get; set; }

        /// <summary>
        /// Gets or sets health rate
        /// </summary>
        public int? HelthRate { get; set; }

        /// <summary>
        /// Gets or sets speciality of userType
        /// </summary>
        public string Speciality { get; set; }

        /// <summary>
        /// Gets or sets other speciality of userType
        /// </summary>
        public string OtherSpeciality { get; set; }

        /// <summary>
        /// Gets or sets professional recommendation
        /// </summary>
        public string ProfRecommendations { get; set; }

        /// <summary>
        /// Gets or sets other interests
        /// </summary>
        public string OtherInterests { get; set; }

        /// <summary>
        /// Gets or sets the philosophy
        /// </summary>
        public string Philosophy { get; set; }

        /// <summary>
        /// Gets or sets bio of user
        /// </summary>
        public string Bio { get; set; }

        /// <summary>
        /// Gets or sets user professional Education
        /// </summary>
        public string Education { get; set; }

        /// <summary>
        /// Gets or Sets Website URL
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// Get and set user announcment
        /// </summary>
        public string Announce { get; set; }

        /// <summary>
        /// Gets or Sets user tracked url
        /// </summary>
        public bool? IsLinkExpired { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets is AdminAction
        /// </summary>
        public bool? isAdminAction { get; set; }

        /// <summary>
        /// Gets or sets isFacebookFriend
        /// </summary>
        public bool? isFacebookFriend { get; set; }

        /// <summary>
        /// Gets or sets registration step inprogress bar
        /// </summary>
        public int? RegistrationStep { get; set; }

        /// <summary>
        /// Gets or sets ResetToken
        /// </summary>
        public string ResetToken { get; set; }

        /// <summary>
        /// Gets or Sets BadgeCount
        /// </summary>
        public int? BadgeCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsDeleted
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsActive
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsBlock
        /// </summary>
        public bool? IsBlock { get; set; }

        /// <summary>
        /// Gets or sets CreatedDate
        /// </summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets UpdatedDate
        /// </summary>
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Gets or sets List of Email Of FREINDS TO BE INVITED
        /// </summary>
        public List<string> InviteEmail { get; set; }

        /// <summary>
        /// Gets or sets facebook friendlist
        /// </summary>
        public List<RequestFacebookFriend> FacebookFriends { get; set; }

        /// <summary>
        /// Get and set is professional
        /// </summary>
        public bool isProfessional { get; set; }

        /// <summary>
        /// Get and set department workedIn
        /// </summary>
        public string departmentWorkedIn { get; set; }

        /// <summary>
        /// Get and set working Experiance
        /// </summary>
        public string workingExperiance { get; set; }

        /// <summary>
        /// Get and set WhyEnjoyWorking
        /// </summary>
        public string WhyEnjoyWorking { get; set; }
    }

    /// <summary>
    /// the sign up for the first step.
    /// </summary>
    public class SignUpFirstStepResult
    {
        /// <summary>
        /// Initializes a new instance of the SignUpFirstStepResult class.
        /// </summary>
        public SignUpFirstStepResult()
        {
            // UserType 0 and an empty UserName mean the first step has not identified a user yet.
            UserType = 0;
            UserName = string.Empty;
            this.followCount = 0;
            // password starts empty rather than null; IsSuccess, IsEmailExist and
            // IsIdentificationMatch default to false.
            this.password = "";
        }

        /// <summary>
        /// Gets or sets IsSuccess
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets SignUpStep
        /// </summary>
        public int SignUpStep { get; set; }
       
        /// <summary>
        /// Gets or sets a value indicating whether IsEmailExist
        /// </summary>
        public bool IsEmailExist { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsIdentificationMatch
        /// </summary>
        public bool IsIdentificationMatch { get; set; }

        /// <summary>
        /// Gets or sets UserId
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Gets or sets UserType
        /// </summary>
        public int UserType { get; set; }

        /// <summary>
        /// Gets or sets UserName
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or Sets IsProfessional
        /// </summary>
        public bool IsProfessional { get; set; }

        /// <summary>
        /// Gets or Sets loginType
        /// </summary>
        public int loginType { get; set; }

        /// <summary>
        /// Define OpenTok Token
        /// </summary>
        public string TokenValue { get; set; }

        /// <summary>
        /// Follow count
        /// </summary>
        public long followCount { get; set; }
        /// <summary>
        /// Gets or sets password
        /// </summary>
        public string password { get; set; }
    }
}
