/*
 * Tests of the GalnoVo API's account settings, notifications, logout, professional referral,
 * invitation and account switching, run through the Api helper. Each test makes fresh users with
 * Api.NewUser, so tests do not share accounts. Requests carry a user's TokenValue, and assertions
 * read the isSuccess, status, result and message fields of the JSON answer. Mail is checked by
 * searching Api.MailLog for the expected sentence. Invitation tests read secureKey from the API's
 * Web.config, and the AccountSwitch tests parse the professional id out of the invitation answer
 * and send it back.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace GalnoVo.Tests
{
    public class AccountSettingTests
    {
        /// <summary>
        /// The secureKey appSetting of the web root's Web.config, which the invitation action
        /// compares with the request's password.
        /// </summary>
        private static string SecureKey()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test's base directory to the first ancestor that holds the API
            // project; if no ancestor has it, Parent ends at null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "GalnoVo.Api/src/Web.config")))
                dir = dir.Parent;
            string config = File.ReadAllText(Path.Combine(dir.FullName, "GalnoVo.Api/src/Web.config"));
            // The first capture group is the text between the quotes after value=, read straight
            // from the config file without an XML parser.
            return Regex.Match(config, "key=\"secureKey\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static JObject Invite(JObject by, string email, string secureKey)
        {
            // The inviting user's id goes under UsreId, and the secure key travels as password.
            return Api.Post("api/invitation", new { name = "Pro", emailId = email, UsreId = (long)by["UserId"], password = secureKey }, (string)by["TokenValue"]);
        }

        private static JObject Settings(JObject user)
        {
            // Only the first row of the result array is returned, so tests assume one settings
            // record per user.
            return (JObject)Api.Post("api/getUserAccountSetting", new { UserId = (long)user["UserId"] }, (string)user["TokenValue"])["result"][0];
        }


        [Fact]
        public void GetUserAccountSettingGivesTheSignUpSettings()
        {
            var user = Api.NewUser();
            var settings = Settings(user);
            Assert.Equal((long)user["UserId"], (long)settings["UserId"]);
            // These are the values a freshly signed-up user is expected to have, with no change
            // made first.
            Assert.Equal(2, (int)settings["LikeTagGroupId"]);
            Assert.Equal(1, (int)settings["FollowerRequestGroupId"]);
            Assert.Equal(0, (int)settings["ProtectMyPosts"]);
            Assert.Equal(1, (int)settings["FindByMail"]);
            Assert.Equal(1, (int)settings["Messaging"]);
        }

        [Fact]
        public void ChangeAccountSettingIsReadBack()
        {
            var user = Api.NewUser();
            // ChangeSetting takes a group id and a value and returns whether the API accepted it.
            Assert.True(Api.ChangeSetting(user, 8, 2)); // Messaging: Following
            Assert.True(Api.ChangeSetting(user, 4, 1)); // ProtectMyPosts: On
            var settings = Settings(user);
            Assert.Equal(2, (int)settings["Messaging"]);
            Assert.Equal(1, (int)settings["ProtectMyPosts"]);
        }

        [Fact]
        public void ChangeAccountSettingRefusesAValueOutsideItsGroupAndAnUnknownGroup()
        {
            var user = Api.NewUser();
            Assert.False(Api.ChangeSetting(user, 5, 0)); // PhotoTagging has no Off
            Assert.False(Api.ChangeSetting(user, 99, 1));
            // PhotoTagging still reads 1 after both refusals, which shows that a refused change
            // writes nothing.
            Assert.Equal(1, (int)Settings(user)["PhotoTagging"]);
        }

        [Fact]
        public void ReadNotificationMarksItRead()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            // The follower follows the user with the follower's own token, which should leave one
            // notification for the user.
            Api.Post("api/followFriend", new { UserId = (long)user["UserId"], FollowByUserId = (long)follower["UserId"], IsFollow = true }, (string)follower["TokenValue"]);
            string list = "api/getUserNotificationList?userId=" + (long)user["UserId"] + "&pageNo=1";
            // The user is new, so the first entry on page 1 is taken as the follow notification.
            var notification = Api.Get(list, (string)user["TokenValue"])["result"][0];
            Assert.False((bool)notification["isRead"]);
            // The notification is identified by its UniqueKey and receiver, and its
            // NotificationType is sent back as pushType.
            var answer = Api.Post("api/readNotification", new { UniqueKey = (string)notification["notification"]["UniqueKey"], ReceiverId = (long)user["UserId"], pushType = (int)notification["NotificationType"] }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // The list is fetched again rather than trusting the answer, so the read flag must
            // have been stored.
            Assert.True((bool)Api.Get(list, (string)user["TokenValue"])["result"][0]["isRead"]);
        }

        [Fact]
        public void LogoutEndsTheSessionToken()
        {
            var user = Api.NewUser();
            var answer = Api.Post("api/logout", new { UserId = (long)user["UserId"] }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // After logout the same token is refused; the API reports this as "401" in the body's
            // status field, and the test reads it there.
            Assert.Equal("401", (string)Api.Post("api/getUserAccountSetting", new { UserId = (long)user["UserId"] }, (string)user["TokenValue"])["status"]);
        }

        [Fact]
        public void ReferProfessionalMailsTheProfessionalId()
        {
            var user = Api.NewUser();
            string email = Api.Unique("doc") + "@example.com";
            var answer = Api.Post("api/referProfessional", new { UserId = (long)user["UserId"], InviteUser = new[] { new { UserName = "Doc", UserEmailId = email } } }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // The mail must name the referred address and an eight-character id of capitals and
            // digits.
            Assert.Matches("Sign up with " + email + " and your professional id [A-Z0-9]{8}", Api.MailLog());
        }

        [Fact]
        public void InvitationMailsAProfessionalId()
        {
            var user = Api.NewUser();
            string email = Api.Unique("pro") + "@example.com";
            var answer = Invite(user, email, SecureKey());
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // The id is taken from the answer's message, and the assertion below checks that the
            // same id reached the mail log.
            string code = Regex.Match((string)answer["message"], "professional id ([A-Z0-9]+)").Groups[1].Value;
            Assert.Contains("Sign up with " + email + " and your professional id " + code, Api.MailLog());
        }

        [Fact]
        public void InvitationWithAWrongSecureKeyIsRefused()
        {
            var user = Api.NewUser();
            string email = Api.Unique("pro") + "@example.com";
            // Adding one character makes the key differ from the configured one, so the action
            // must refuse it and mail nothing.
            var answer = Invite(user, email, SecureKey() + "x");
            Assert.False((bool)answer["isSuccess"]);
            Assert.DoesNotContain(email, Api.MailLog());
        }

        [Fact]
        public void AccountSwitchWithTheInvitedIdMakesAPendingProfessional()
        {
            var user = Api.NewUser();
            // The user invites their own address, so the id matches the account that then
            // switches.
            string message = (string)Invite(user, (string)user["EmailId"], SecureKey())["message"];
            string code = Regex.Match(message, "professional id ([A-Z0-9]+)").Groups[1].Value;
            var answer = Api.Post("api/AccountSwitch", new { UserId = (long)user["UserId"], InvitationCode = code }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Equal((string)user["EmailId"], (string)answer["result"][0]["emailId"]);
            // The login uses Api.TempToken() and the password Secret123, which the test assumes
            // Api.NewUser gave the account.
            var login = Api.Post("api/emaillogin", new { EmailId = (string)user["EmailId"], Password = "Secret123", deviceType = 1, deviceToken = (string)user["DeviceToken"] }, Api.TempToken())["result"][0];
            Assert.Equal(1, (int)login["UserType"]);
            Assert.True((bool)login["IsChangePending"]);
        }

        [Fact]
        public void AccountSwitchWithAnIdInvitedToAnotherEmailIsRefused()
        {
            var user = Api.NewUser();
            // The id is sent to a different address, so it does not match the switching user's
            // email and the switch must fail.
            string message = (string)Invite(user, Api.Unique("pro") + "@example.com", SecureKey())["message"];
            string code = Regex.Match(message, "professional id ([A-Z0-9]+)").Groups[1].Value;
            var answer = Api.Post("api/AccountSwitch", new { UserId = (long)user["UserId"], InvitationCode = code }, (string)user["TokenValue"]);
            Assert.False((bool)answer["isSuccess"]);
        }
    }
}
