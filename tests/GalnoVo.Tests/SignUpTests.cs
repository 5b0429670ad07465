/*
 * Walks the sign-up routes and the registration steps after them: signup and SignUpFromWeb, then
 * accountsetup, completeprofile and finalstep and their V1 forms. Each test writes through one
 * route and reads the stored profile back through Login, which logs in by email and returns the
 * first result row, so the checks see what a fresh login returns. RegistrationStep is sent with
 * each step and read back to show that the step was saved. Mail and push checks read what the
 * server sent through Api.MailTo and Api.Pushes.
 */
using GalnoVo.Common.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class SignUpTests
    {
        [Fact]
        public void SignUpCreatesAUserThatCanLogIn()
        {
            string email = Api.Unique("user") + "@example.com";

            // This is an email sign-up with a password and loginType 1, unlike the social sign-ups
            // that send loginType 2 and an empty password.
            var row = Api.Post("api/signup", new { EmailId = email, Password = "Secret123", DeviceType = 2, DeviceToken = "device-" + email, RegistrationStep = 1, loginType = 1 }, Api.TempToken())["result"][0];

            Assert.True((bool)row["status"]);
            Assert.False(string.IsNullOrEmpty((string)row["TokenValue"]));
            JObject login = Login(email, "Secret123");
            Assert.Equal((long)row["UserId"], (long)login["UserId"]);
            Assert.Equal(1, (int)login["RegistrationStep"]);
        }

        [Fact]
        public void SignUpRefusesARegisteredEmail()
        {
            string email = (string)Api.NewUser()["EmailId"];

            var answer = Api.Post("api/signup", new { EmailId = email, Password = "Other123", DeviceType = 1, DeviceToken = "device-" + Guid.NewGuid(), RegistrationStep = 1, loginType = 1 }, Api.TempToken());

            Assert.False((bool)answer["isSuccess"]);
            // The duplicate check is on the email alone; the different password and device do not
            // matter.
            Assert.Equal("This email is already registered with GalnoVo.", (string)answer["message"]);
        }

        [Fact]
        public void SignUpFromWebCreatesAUserThatCanLogIn()
        {
            string email = Api.Unique("web") + "@example.com";

            // Called without a token; the row holds an integer status and a null password field.
            var row = Api.Post("api/SignUpFromWeb", new { EmailId = email, Password = "Secret123", isProfessional = false })["result"][0];

            Assert.Equal(1, (int)row["status"]);
            Assert.Null((string)row["password"]);
            Assert.Equal((long)row["UserId"], (long)Login(email, "Secret123")["UserId"]);
        }

        [Fact]
        public void TestSignupAnswersItsFixedRow()
        {
            // The body is empty, and the route still answers a fixed row whose TokenValue is the
            // literal test.
            var answer = Api.Post("api/TestSignup", new { });

            Assert.True((bool)answer["isSuccess"]);
            Assert.Equal("test", (string)answer["result"][0]["TokenValue"]);
        }

        [Fact]
        public void AccountSetupStoresTheNameAndPlace()
        {
            JObject user = Api.NewUser();

            var answer = Api.Post("api/accountsetup", new { UserId = (long)user["UserId"], FirstName = "Ann", LastName = "Lee", City = "Chicago", State = "IL", Country = "US", ZipCode = "60601", RegistrationStep = 2 }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"]);
            // No IdentificationNo is sent, so the user stays non-professional.
            Assert.False((bool)answer["result"][0]["IsProfessional"]);
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal("Ann Lee", (string)login["UserName"]);
            Assert.Equal("Chicago", (string)login["City"]);
            Assert.Equal(2, (int)login["RegistrationStep"]);
        }

        [Fact]
        public void AccountSetupWithTheWebIdentificationNumberMakesAProfessional()
        {
            string email = Api.Unique("pro") + "@example.com";
            // A professional web sign-up returns a TokenValue that accountsetup expects back as
            // IdentificationNo.
            var web = Api.Post("api/SignUpFromWeb", new { EmailId = email, Password = "Secret123", isProfessional = true })["result"][0];
            JObject user = Login(email, "Secret123");
            // step is reused for the second call, with only IdentificationNo replaced.
            var step = new { UserId = (long)web["UserId"], IdentificationNo = "WRONG", FirstName = "Pat", LastName = "Pro", ZipCode = "60601", RegistrationStep = 2 };

            var wrong = Api.Post("api/accountsetup", step, (string)user["TokenValue"]);
            var right = Api.Post("api/accountsetup", new { step.UserId, IdentificationNo = (string)web["TokenValue"], step.FirstName, step.LastName, step.ZipCode, step.RegistrationStep }, (string)user["TokenValue"]);

            Assert.Equal(Utility.MSG_Identification_NotMatch, (string)wrong["message"]);
            Assert.True((bool)right["result"][0]["IsProfessional"]);
            // After the number matches, a fresh login reports UserType 1.
            Assert.Equal(1, (int)Login(email, "Secret123")["UserType"]);
        }

        [Fact]
        public void CompleteProfileStoresTheProfileWithCategoriesAndDepartments()
        {
            JObject user = Api.NewUser();

            // Category and Department are plain id arrays, and they come back as UserCategory and
            // UserDepartment; HelthRate is spelled as the route expects it.
            var answer = Api.Post("api/completeprofile", new { UserId = (long)user["UserId"], HelthRate = 4, Bio = "Runner", Speciality = "Cardio", RegistrationStep = 3, Category = new[] { 3 }, Department = new[] { 5 } }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"]);
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal("Runner", (string)login["Bio"]);
            Assert.Equal(new[] { 3 }, login["UserCategory"].Select(x => (int)x));
            Assert.Equal(new[] { 5 }, login["UserDepartment"].Select(x => (int)x));
            Assert.Equal(3, (int)login["RegistrationStep"]);
        }

        [Fact]
        public void FinalStepStoresInterestsInvitesByMailInTheInvitersNameAndTellsFacebookFriends()
        {
            string socialId = Api.Unique("fb");
            // A social user is signed up first, so that its SocialId can be named as a friend of
            // the new user; its device token is where the join push must arrive.
            Api.Post("api/signup", new { EmailId = socialId + "@example.com", Password = "", SocialId = socialId, DeviceType = 2, DeviceToken = "device-" + socialId, RegistrationStep = 1, loginType = 2 }, Api.TempToken());
            JObject user = Api.NewUser();
            string token = (string)user["TokenValue"];
            // The friends list sent at account setup names the social user by FacebookId; the name
            // Fay Final set here is what the invitation mail and the push use.
            Api.Post("api/accountsetup", new { UserId = (long)user["UserId"], FirstName = "Fay", LastName = "Final", ZipCode = "60601", RegistrationStep = 2, FacebookFriends = new[] { new { FacebookId = socialId } } }, token);
            string invitee = Api.Unique("invitee") + "@example.com";

            // finalstep takes interests as Intrest and a list of addresses to invite by mail.
            var answer = Api.Post("api/finalstep", new { UserId = (long)user["UserId"], City = "Chicago", ZipCode = "60601", RegistrationStep = 4, Intrest = new[] { 7 }, ProfessionalInvite = new[] { invitee } }, token);

            Assert.True((bool)answer["isSuccess"]);
            // The expected text has two spaces between the name and has, matching the mail as it
            // is sent.
            Assert.Contains("Your friend Fay Final  has invited you", Api.MailTo(invitee));
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == "device-" + socialId && p["message"].ToString().Contains("Fay Final joined GalnoVo"));
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal(new[] { 7 }, login["UserIntrest"].Select(x => (int)x));
            Assert.Equal(4, (int)login["RegistrationStep"]);
        }

        [Fact]
        public void AccountSetupV1StoresTheNameAndPlace()
        {
            JObject user = Api.NewUser();

            // Interests are sent as IntrestedDepartments but come back under UserIntrest.
            var row = Api.Post("api/AccountSetupV1", new { UserId = (long)user["UserId"], EmailId = (string)user["EmailId"], FirstName = "Vic", LastName = "One", City = "Chicago", ZipCode = "60601", RegistrationStep = 2, IntrestedDepartments = new[] { 2 } }, (string)user["TokenValue"])["result"][0];

            Assert.True((bool)row["IsSuccess"]);
            Assert.Equal("Vic One", (string)row["UserName"]);
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal("Chicago", (string)login["City"]);
            Assert.Equal(new[] { 2 }, login["UserIntrest"].Select(x => (int)x));
            // The city's coordinates are stored: a viewer standing there finds the user at distance 0.
            var viewer = Api.NewUser();
            var found = Api.Post("api/discoverUsersList", new { userId = (long)viewer["UserId"], pageNo = 1, isLocationEnabled = true, latitude = "41.8781", longitude = "-87.6298" }, (string)viewer["TokenValue"])["result"][0]["DiscoverUsers"];
            Assert.Equal(0.0, (double)found.First(x => (long)x["UserId"] == (long)user["UserId"])["distance"]);
        }

        [Fact]
        public void AccountSetupV1AsksForTheMissingFirstNameAndZipCode()
        {
            JObject user = Api.NewUser();

            // FirstName and ZipCode are both left out, and the message must name them in that
            // order after a fixed prefix.
            var answer = Api.Post("api/AccountSetupV1", new { UserId = (long)user["UserId"], EmailId = (string)user["EmailId"], City = "Chicago" }, (string)user["TokenValue"]);

            Assert.False((bool)answer["isSuccess"]);
            Assert.Equal("Please enter the following detail:-FirstName,Zipcode", (string)answer["message"]);
        }

        [Fact]
        public void GetStartedV1StoresTheProfileAndDepartments()
        {
            JObject user = Api.NewUser();

            // GetStartedV1 answers IsSuccess inside the result row, not at the top level.
            var row = Api.Post("api/GetStartedV1", new { UserId = (long)user["UserId"], Speciality = "Yoga", Bio = "Teacher", RegistrationStep = 3, Department = new[] { 4 } }, (string)user["TokenValue"])["result"][0];

            Assert.True((bool)row["IsSuccess"]);
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal("Yoga", (string)login["Speciality"]);
            Assert.Equal(new[] { 4 }, login["UserDepartment"].Select(x => (int)x));
            Assert.Equal(3, (int)login["RegistrationStep"]);
        }

        [Fact]
        public void FinalStepV1StoresCategoriesAndInvitesByMail()
        {
            JObject user = Api.NewUser();
            string token = (string)user["TokenValue"];
            // The name set through AccountSetupV1 is the one the invitation mail below must use.
            Api.Post("api/AccountSetupV1", new { UserId = (long)user["UserId"], EmailId = (string)user["EmailId"], FirstName = "Val", LastName = "Last", ZipCode = "60601", RegistrationStep = 2 }, token);
            string invitee = Api.Unique("invitee") + "@example.com";

            var row = Api.Post("api/FinalStepV1", new { UserId = (long)user["UserId"], RegistrationStep = 4, InterestedCategories = new[] { 6 }, ProfessionalInvite = new[] { invitee } }, token)["result"][0];
            // UserId 0 matches no user, so this step is refused.
            var unknown = Api.Post("api/FinalStepV1", new { UserId = 0, RegistrationStep = 4, InterestedCategories = new[] { 6 } }, token);

            Assert.True((bool)row["IsSuccess"]);
            Assert.False((bool)unknown["isSuccess"]);
            Assert.Contains("Val Last invites you", Api.MailTo(invitee));
            JObject login = Login((string)user["EmailId"], "Secret123");
            Assert.Equal(new[] { 6 }, login["UserCategory"].Select(x => (int)x));
            Assert.Equal(4, (int)login["RegistrationStep"]);
        }

        /// <summary>
        /// The emaillogin row of a user, as the app reads the profile back.
        /// </summary>
        private static JObject Login(string email, string password)
        {
            // Each call uses a new device token and a fresh temporary token, and returns the first
            // row of result.
            return (JObject)Api.Post("api/emaillogin", new { EmailId = email, Password = password, deviceType = 1, deviceToken = "login-" + Guid.NewGuid() }, Api.TempToken())["result"][0];
        }

        /// <summary>
        /// The last mail that the mail stand-in received for the address.
        /// </summary>
    }
}
