/*
 * These are the request and response shapes for sign-up, profile setup and token generation, bound
 * from and written to JSON by Web API. The types are plain property bags with no validation.
 * Several constructors set defaults, so fields left out of a request body read as empty strings,
 * zero or empty lists instead of null. AuthModel extends TempTokenResponse, which supplies the
 * TokenValue, PrivateKey and PublicKey members that GenerateCode fills.
 */
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Web;


namespace GalnoVo.Api.Models
{
    public class APISignUpModel
    {
    }


    /// <summary>
    /// Holds a plain text and a security code side by side. Nothing in these models computes or
    /// compares them.
    /// </summary>
    public class APISecurity
    {
        public string PlainText { get; set; }
        public string SecurityCode { get; set; }
    }

    /// <summary>
    /// Has the same fields as APIFirstStepModel except loginType.
    /// </summary>
    public class FirstStepModel
    {
        public long UserId { get; set; }
        public string EmailId { get; set; }
        public string Password { get; set; }        

        /// <summary>
        /// DeviceType is a plain int rather than an enum, so any integer binds without a range
        /// check.
        /// </summary>
        public int DeviceType { get; set; }        
        public string DeviceToken { get; set; }
        public string SocialId { get; set; }
        public int RegistrationStep { get; set; }
    }

    /// <summary>
    /// The API-facing variant of FirstStepModel, with loginType added.
    /// </summary>
    public class APIFirstStepModel
    {
        public long UserId { get; set; }
        public string EmailId { get; set; }
        public string Password { get; set; }
        public int DeviceType { get; set; }
        public string DeviceToken { get; set; }
        public string SocialId { get; set; }
        public int RegistrationStep { get; set; }
        public int loginType { get; set; }
    }

    /// <summary>
    /// Base class for ResponseSignup and ResponseAccountSetup, giving both of them status,
    /// RegistrationStep and UserId.
    /// </summary>
    public class boolResponse
    {
        public bool status { get; set; }
        public int RegistrationStep { get; set; }
        public long UserId { get; set; }
    }
    /// <summary>
    /// Extends the shared status, step and user id with the status code, user type, login type and
    /// token value that a sign-up reply returns.
    /// </summary>
    public class ResponseSignup : boolResponse
    {  
        public int StatusCode { get; set; }
        public int UserType { get; set; }
        public int loginType { get; set; }
        public string TokenValue { get; set; }
        
    }

    public class APIAccountStepModelV1
    {
        /// <summary>
        /// Json.NET builds the model through this constructor and then sets only the properties
        /// present in the body. Omitted fields keep these defaults, but an explicit null in JSON
        /// still overwrites them.
        /// </summary>
        public APIAccountStepModelV1()
        {
            UserId = 0;
            ProfileImage = string.Empty;
            IdentificationNo = string.Empty;
            SocialEmailId = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Country = string.Empty;
            ZipCode = string.Empty;
            isFacebookFriend = false;
            RegistrationStep = 0;
            // Department starts as an empty list, so code reading a request that omits it can
            // iterate without a null check.
            Department = new List<int>();
        }

        public long UserId { get; set; }
        public string ProfileImage { get; set; }
        public string IdentificationNo { get; set; }
        public string SocialEmailId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public bool isFacebookFriend { get; set; }
        public int RegistrationStep { get; set; }
        public List<Int32> Department { get; set; }
    }
        

    public class  APICompleteProfileModelV1
    {
        /// <summary>
        /// Only the two lists get defaults here. UserId and the flags start at zero and false as
        /// usual for their types.
        /// </summary>
        public APICompleteProfileModelV1()
        {            
            Category = new List<Int32>();
            Emails = new List<string>();
        }
        public long UserId { get; set; }       
        public bool IsSeeJoinedFBFriends { get; set; }
        public bool IsSeeUsingFBFriends { get; set; }
        public List<string> Emails { get; set; }        
        public List<Int32> Category { get; set; }
        public int RegistrationStep { get; set; }

    }

    public class ResponseAccountSetup : boolResponse
    {        
        public bool IsProfessional { get; set; }
    }

    /// <summary>
    /// Has the same defaults as APIAccountStepModelV1, plus PhoneNumber. It carries a
    /// FacebookFriends list in place of Department.
    /// </summary>
    public class APIAccountStepModel
    {
        public APIAccountStepModel()
        {
            UserId = 0;            
            ProfileImage = string.Empty;
            IdentificationNo = string.Empty;
            SocialEmailId = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            PhoneNumber = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Country = string.Empty;
            ZipCode = string.Empty;
            isFacebookFriend = false;
            RegistrationStep = 0;
            FacebookFriends = new List<RequestFacebookFriend>();
        }
        public long UserId { get; set; }
        public string ProfileImage { get; set; }
        public string IdentificationNo { get; set; }
        public string SocialEmailId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public bool isFacebookFriend { get; set; }
        public int RegistrationStep { get; set; }
        public List<RequestFacebookFriend> FacebookFriends { get; set; }
    }

    public class APICompleteProfileModel
    {
        /// <summary>
        /// The three lists start empty. The string fields such as Bio and Website stay null when
        /// the body leaves them out.
        /// </summary>
        public APICompleteProfileModel()
        {            
            ProfessionalInvite = new List<string>();
            Category = new List<Int32>();
            Department = new List<int>();
        }

        public long UserId { get; set; }
        public int HelthRate { get; set; }
        public string OtherInterests { get; set; }
        public string Speciality { get; set; }
        public string OtherSpeciality { get; set; }
        public string Website { get; set; }
        public string Philosophy { get; set; }
        public string Bio { get; set; }
        public string Education { get; set; }        
        public int RegistrationStep { get; set; }
        public List<string> ProfessionalInvite { get; set; }
        public List<Int32> Category { get; set; }
        public List<Int32> Department { get; set; }
    }

    public class APIFinalStepModel
    {

        /// <summary>
        /// Only the invite and interest lists get defaults. City, State, Country and ZipCode stay
        /// null when absent, unlike in the account step models.
        /// </summary>
        public APIFinalStepModel()
        {
            ProfessionalInvite = new List<string>();
            Intrest = new List<int>();
        }

        public long UserId { get; set; }                
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }                        
        public int RegistrationStep { get; set; }
        public List<string> ProfessionalInvite { get; set; }
        public List<Int32> Intrest { get; set; }
       
     }

    /// <summary>
    /// Adds the app key, the IV and a success flag to the token fields inherited from
    /// TempTokenResponse.
    /// </summary>
    public class AuthModel : TempTokenResponse
    {

        /// <summary>
        /// These defaults are exactly what GenerateCode's failure replies send when they add new
        /// AuthModel(): status false and empty AppKey and AppIv.
        /// </summary>
        public AuthModel()
        {
            AppKey = string.Empty;
            AppIv = string.Empty;
            status = false;
        }
        public string AppKey { get; set; }
        public string AppIv { get; set; }
        public Boolean status { get; set; }

    }
}
