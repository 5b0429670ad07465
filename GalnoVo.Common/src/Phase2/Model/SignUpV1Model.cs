using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Phase2.Model
{
    /// <summary>
    /// Account step of sign-up version 1. An IdentificationNo marks a professional and must match
    /// the one in the user's referral. Strings start empty and the list starts empty.
    /// </summary>
    public class AccountSetUpModelV2
    {
        public AccountSetUpModelV2()
        {
            UserId = 0;
            EmailId = IdentificationNo = FirstName = LastName = string.Empty;
            City = State = Country = ZipCode = ProfileImage = string.Empty;
            RegistrationStep = 0;
            IntrestedDepartments = new List<int>();
        }
        public long UserId { get; set; }
        public string EmailId { get; set; }
        public string IdentificationNo { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public string ProfileImage { get; set; }
        public int RegistrationStep { get; set; }
        public List<int> IntrestedDepartments { get; set; }
    }

    /// <summary>
    /// Getting-started step of sign-up version 1: the profile texts and the department ids.
    /// </summary>
    public class GettingStarted
    {
        public GettingStarted()
        {
            UserId = 0;
            Speciality = OtherSpeciality = Philosophy = Bio = Education = string.Empty;
            RegistrationStep = 0;
            Department = new List<int>();
        }
        public long UserId { get; set; }
        public string Speciality { get; set; }
        public string OtherSpeciality { get; set; }
        public string Philosophy { get; set; }
        public string Bio { get; set; }
        public string Education { get; set; }
        public int RegistrationStep { get; set; }
        public List<int> Department { get; set; }
    }

    /// <summary>
    /// Final step of sign-up version 1: interests, Facebook friends and the addresses to invite.
    /// </summary>
    public class FinalSetup
    {
        public FinalSetup()
        {
            UserId = 0;
            IsFacebookFriend = false;
            RegistrationStep = 0;
            InterestedCategories = new List<int>();
            FacebookFriends = new List<RequestFacebookFriend>();
            ProfessionalInvite = new List<string>();
        }
        public long UserId { get; set; }
        public bool IsFacebookFriend { get; set; }
        public int RegistrationStep { get; set; }
        public List<int> InterestedCategories { get; set; }
        public List<RequestFacebookFriend> FacebookFriends { get; set; }
        public List<string> ProfessionalInvite { get; set; }
    }

    /// <summary>
    /// Result of a version 1 sign-up step. Message is set only when the identification number
    /// does not match.
    /// </summary>
    public class SignUpV1Result
    {
        public SignUpV1Result()
        {
            UserName = string.Empty;
            Message = string.Empty;
        }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public long UserId { get; set; }
        public int UserType { get; set; }
        public string UserName { get; set; }
        public int RegistrationStep { get; set; }
        public bool IsEmailExist { get; set; }
        public bool IsIdentificationMatch { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsChangePending { get; set; }
        public bool IsChangeComplete { get; set; }
        public long followCount { get; set; }
    }
}
