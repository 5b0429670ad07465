/*
 * Checks the token and sign-in routes: temporary tokens from Api.TempToken and generatecode, email
 * and social login, the password-reset mail and password change. Several tests prove a token is
 * accepted by sending emaillogin for an unregistered address and expecting the not-registered
 * message, because a missing or unknown token instead gets the 401 answer. Two tests reach the
 * database directly through GalnoVoContext: one marks a user deleted, and one reads the stored
 * password column.
 */
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class SessionTests
    {
        [Fact]
        public void TempTokenIsAcceptedByTheSignInRoutes()
        {
            // Api.TempToken supplies a token for the routes used before a user has a session of
            // their own.
            string token = Api.TempToken();

            var answer = Api.Post("api/emaillogin", new { EmailId = Api.Unique("nobody") + "@example.com", Password = "x", deviceType = 1, deviceToken = "d" }, token);

            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(Utility.MSG_EMAIL_NOT_REGISTERED, (string)answer["message"]);
        }

        [Fact]
        public void GenerateCodeGivesATokenWithItsKeys()
        {
            // A new device token on each run keeps each generatecode call distinct; DeviceType 2
            // is accepted here, and 3 is refused in the next test.
            var row = Api.Post("api/generatecode", new { DeviceToken = "device-" + Guid.NewGuid(), DeviceType = 2 })["result"][0];

            Assert.True((bool)row["status"]);
            Assert.False(string.IsNullOrEmpty((string)row["PublicKey"]));
            Assert.False(string.IsNullOrEmpty((string)row["PrivateKey"]));
            // The returned TokenValue is used at once, to show that the server accepts it.
            var answer = Api.Post("api/emaillogin", new { EmailId = Api.Unique("nobody") + "@example.com", Password = "x", deviceType = 2, deviceToken = "d" }, (string)row["TokenValue"]);
            Assert.Equal(Utility.MSG_EMAIL_NOT_REGISTERED, (string)answer["message"]);
        }

        [Fact]
        public void GenerateCodeRefusesAnUnknownDeviceType()
        {
            var answer = Api.Post("api/generatecode", new { DeviceToken = "device-" + Guid.NewGuid(), DeviceType = 3 });

            Assert.False((bool)answer["isSuccess"]);
            Assert.Equal(Utility.MSG_INVALID_DEVICE_TYPE, (string)answer["message"]);
        }

        [Fact]
        public void RequestWithoutAValidTokenIsRefused()
        {
            // The same body is sent once without a token and once with an unknown one; both must
            // get the same 401 answer, with status given as a string.
            var body = new { EmailId = Api.Unique("nobody") + "@example.com", Password = "x", deviceType = 1, deviceToken = "d" };

            foreach (var answer in new[] { Api.Post("api/emaillogin", body), Api.Post("api/emaillogin", body, "no-such-token") })
            {
                Assert.False((bool)answer["isSuccess"]);
                Assert.Equal("401", (string)answer["status"]);
                Assert.Equal("Un authorized request", (string)answer["message"]);
            }
        }

        [Fact]
        public void EmailLoginGivesTheUserAndAWorkingSessionToken()
        {
            JObject user = Api.NewUser();

            // The row from Api.NewUser carries the user's id, StatusCode 1 and a session token;
            // the call below shows that token is accepted.
            Assert.True((long)user["UserId"] > 0);
            Assert.Equal(1, (int)user["StatusCode"]);
            var answer = Api.Post("api/emaillogin", new { EmailId = Api.Unique("nobody") + "@example.com", Password = "x", deviceType = 1, deviceToken = "d" }, (string)user["TokenValue"]);
            Assert.Equal(Utility.MSG_EMAIL_NOT_REGISTERED, (string)answer["message"]);
        }

        [Fact]
        public void EmailLoginRefusesAWrongPassword()
        {
            JObject user = Api.NewUser();

            // The wrong-password attempt uses a fresh temporary token, not the user's session
            // token.
            var answer = Api.Post("api/emaillogin", new { EmailId = (string)user["EmailId"], Password = "Wrong123", deviceType = 1, deviceToken = "d" }, Api.TempToken());

            Assert.False((bool)answer["isSuccess"]);
            Assert.Equal(Utility.MSG_Clnt_Inv_Pass, (string)answer["message"]);
        }

        [Fact]
        public void SocialLoginFindsTheUserBySocialId()
        {
            string socialId = Api.Unique("fb");
            string temp = Api.TempToken();
            // The social sign-up sends an empty password with SocialId and loginType 2; the
            // returned UserId is what sociallogin must find.
            long userId = (long)Api.Post("api/signup", new { EmailId = socialId + "@example.com", Password = "", SocialId = socialId, DeviceType = 2, DeviceToken = "device-" + socialId, RegistrationStep = 1, loginType = 2 }, temp)["result"][0]["UserId"];

            var row = Api.Post("api/sociallogin", new { SocialId = socialId, deviceType = 2, deviceToken = "device-" + socialId, loginType = 2 }, temp)["result"][0];

            Assert.Equal(userId, (long)row["UserId"]);
            Assert.Equal(socialId, (string)row["SocialId"]);
            Assert.False(string.IsNullOrEmpty((string)row["TokenValue"]));
            // The user is marked deleted straight in the database, after which the same social
            // login must fail.
            using (var context = new GalnoVoContext())
            {
                context.tblUsers.Single(u => u.UserId == userId).IsDeleted = true;
                context.SaveChanges();
            }
            Assert.False((bool)Api.Post("api/sociallogin", new { SocialId = socialId, deviceType = 2, deviceToken = "device-" + socialId, loginType = 2 }, temp)["isSuccess"]);
        }

        [Fact]
        public void SocialLoginRefusesAnUnknownSocialId()
        {
            var answer = Api.Post("api/sociallogin", new { SocialId = Api.Unique("fb"), deviceType = 2, deviceToken = "d", loginType = 2 }, Api.TempToken());

            Assert.False((bool)answer["isSuccess"]);
            Assert.Equal(Utility.MSG_Clnt_Inv_SocId, (string)answer["message"]);
        }

        [Fact]
        public void ForgotPasswordMailsAResetLink()
        {
            string email = (string)Api.NewUser()["EmailId"];

            // Sent without any token, unlike emaillogin, and still expected to succeed.
            var answer = Api.Post("api/forgotpassword", new { emailId = email });

            Assert.True((bool)answer["isSuccess"]);
            // Api.MailTo returns the last mail sent to the address; the reset link must carry a
            // token in its query.
            Assert.Contains("/Home/ResetPassword?token=", Api.MailTo(email));
        }

        [Fact]
        public void ForgotPasswordRefusesUnknownAndSocialAccounts()
        {
            string socialId = Api.Unique("fb");
            Api.Post("api/signup", new { EmailId = socialId + "@example.com", Password = "", SocialId = socialId, DeviceType = 2, DeviceToken = "device-" + socialId, RegistrationStep = 1, loginType = 2 }, Api.TempToken());

            var unknown = Api.Post("api/forgotpassword", new { emailId = Api.Unique("nobody") + "@example.com" });
            var social = Api.Post("api/forgotpassword", new { emailId = socialId + "@example.com" });

            Assert.Equal(Utility.MSG_EMAIL_UNREGISTERED, (string)unknown["message"]);
            // A social account has no password to reset, so it is checked by its status code, not
            // by a message.
            Assert.Equal(Utility.CODE_SOCIAL_LOGIN, (string)social["status"]);
        }

        [Fact]
        public void ChangePasswordReplacesThePassword()
        {
            JObject user = Api.NewUser("Old12345");

            var answer = Api.Post("api/changePassword", new { userId = (long)user["UserId"], oldPassword = "Old12345", newPassword = "New12345" }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"]);
            long userId = (long)user["UserId"];
            using (var context = new GalnoVoContext())
                Assert.Null(context.tblUsers.Single(u => u.UserId == userId).Password);
            string temp = Api.TempToken();
            Assert.True((bool)Api.Post("api/emaillogin", new { EmailId = (string)user["EmailId"], Password = "New12345", deviceType = 1, deviceToken = "d" }, temp)["isSuccess"]);
            // The old password must stop working once it has been replaced.
            Assert.False((bool)Api.Post("api/emaillogin", new { EmailId = (string)user["EmailId"], Password = "Old12345", deviceType = 1, deviceToken = "d" }, temp)["isSuccess"]);
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldPassword()
        {
            JObject user = Api.NewUser();

            var answer = Api.Post("api/changePassword", new { userId = (long)user["UserId"], oldPassword = "Wrong123", newPassword = "New12345" }, (string)user["TokenValue"]);

            Assert.False((bool)answer["isSuccess"]);
            // The refusal is checked against a literal message, not against a Utility constant.
            Assert.Equal("Old password not matched.", (string)answer["message"]);
        }

        /// <summary>
        /// The last mail that the mail stand-in received for the address.
        /// </summary>
    }
}
