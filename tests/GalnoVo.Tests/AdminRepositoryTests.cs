/*
 * Runs each admin repository in this process against records made through the running host's HTTP
 * routes with Api, then reads their lists, details and counts back and checks them. Helpers build
 * a scenario with a tagged owner, a categorized post and reporters. The unique tag keeps each
 * test's rows apart from other data, so tag searches and Single() calls match only this test's
 * rows. Repositories that read mail templates are called inside AdminSiteRequest.Begin, which sets
 * HttpContext.Current for the call and clears it on dispose. The login and password tests insert
 * their admin row directly through GalnoVoContext.
 */
using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Admin;
using GalnoVo.Infrastructure;
using GalnoVo.Infrastructure.Repository;
using GalnoVo.Infrastructure.Repository.Admin;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace GalnoVo.Tests
{
    /// <summary>
    /// The admin repositories are called in this process, as the admin site would call them, on
    /// data that the app's routes make through the started host.
    /// </summary>
    public class AdminRepositoryTests
    {
        /// <summary>
        /// The data that the helpers and a test share for one reporting scenario: the unique tag,
        /// the owner's and reporter's login rows as Api.NamedUser returns them, and the id of the
        /// owner's post.
        /// </summary>
        private class Reported
        {
            public string Tag;
            public JObject Owner, Reporter;
            public long Post;
        }


        /// <summary>
        /// A post (category 2) of a new owner; ReportAll(made) then has two users report it and the
        /// first of them report the owner.
        /// </summary>
        private static Reported OwnerWithPost()
        {
            // Tag becomes the last name of every user in the scenario, so a search for "Owner " +
            // Tag finds exactly this owner.
            var made = new Reported { Tag = Api.Unique("adm") };
            made.Owner = Api.NamedUser("Owner", made.Tag);
            made.Reporter = Api.NamedUser("Reporter", made.Tag);
            // The post is published with one file and category id 2. The tests later expect the
            // repositories to show it as "Category 2" and to give this file's URL as the detail's
            // FileUrl.
            var answer = Api.Post("api/createuserpost", new
            {
                UserId = (long)made.Owner["UserId"],
                PostTitle = made.Tag + "post",
                PostMessage = "Message of " + made.Tag,
                IsPublish = true,
                Files = new[] { new { FileUrl = "http://127.0.0.1/files/" + made.Tag + ".jpg", FileType = 1 } },
                mappedCategory = new[] { new { Id = 2 } }
            }, (string)made.Owner["TokenValue"]);
            // createuserpost answers with result as an array, and its first row carries the new
            // post's id.
            made.Post = (long)answer["result"][0]["UserPostId"];
            return made;
        }

        /// <summary>
        /// Each report is asserted to succeed, so a later count mismatch points at the repositories
        /// rather than at reporting. Afterwards the post has two reports and the owner has one.
        /// </summary>
        private static void ReportAll(Reported made)
        {
            var second = Api.NamedUser("Second", made.Tag);
            // Both reporters report the same post, which gives it the ReportedCount of 2 that the
            // tests expect.
            foreach (var reporter in new[] { made.Reporter, second })
                Assert.True((bool)Api.Post("api/reportPost", new { UserPostId = made.Post, UserId = (long)reporter["UserId"], reason = "Spam by " + reporter["UserId"] }, (string)reporter["TokenValue"])["isSuccess"]);
            Assert.True((bool)Api.Post("api/ReportToUser", new { ReportedByUserId = (long)made.Reporter["UserId"], ReportedToUserId = (long)made.Owner["UserId"], ReportMessage = "Rude " + made.Tag }, (string)made.Reporter["TokenValue"])["isSuccess"]);
        }

        /// <summary>
        /// Builds the whole scenario at once, for tests that take no counts between posting and
        /// reporting.
        /// </summary>
        private static Reported ReportedPostAndOwner()
        {
            var made = OwnerWithPost();
            ReportAll(made);
            return made;
        }

        /// <summary>
        /// A request context of the admin site, whose mail templates are the web root's: the
        /// repositories read them through HttpContext.Current.Server.MapPath.
        /// </summary>
        private class AdminSiteRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// Root climbs five folders from the test output to the API project's src folder, the
            /// web root that holds the mail templates. The number of ".." steps is tied to where
            /// the test binaries sit, so template lookups fail if the output folder moves.
            /// </summary>
            private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "GalnoVo.Api", "src"));

            /// <summary>
            /// Virtual path "/" maps to Root. The empty page and query and the discarded
            /// StringWriter mean the request itself serves nothing.
            /// </summary>
            private AdminSiteRequest() : base("/", Root, "", "", new StringWriter()) { }

            /// <summary>
            /// Trims leading '~' and '/' so that Path.Combine does not treat the virtual path as
            /// rooted; for example "~/Templates/a.html" becomes Root joined with
            /// "Templates/a.html".
            /// </summary>
            public override string MapPath(string virtualPath)
            {
                return Path.Combine(Root, virtualPath.TrimStart('~', '/'));
            }

            public static IDisposable Begin()
            {
                // The application virtual path is set to "/" before the HttpContext is
                // constructed.
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                // Repository calls that need the context must stay inside the using block, because
                // Dispose clears HttpContext.Current.
                HttpContext.Current = new HttpContext(new AdminSiteRequest());
                return new Ended();
            }

            private class Ended : IDisposable
            {
                /// <summary>
                /// Clearing the context keeps one test's request from reaching repositories that
                /// are called later on the same thread.
                /// </summary>
                public void Dispose() { HttpContext.Current = null; }
            }
        }

        /// <summary>
        /// Inserts an active, undeleted admin with a unique name, a unique email and the given
        /// password straight into tblAdminUsers. After SaveChanges the returned entity carries its
        /// generated pkUserId.
        /// </summary>
        private static tblAdminUser NewAdmin(string password)
        {
            var admin = new tblAdminUser { firstName = "Admin", lastName = Api.Unique("admin"), userEmail = Api.Unique("admin") + "@example.com", password = password, isActive = true, IsDeleted = false, CreatedDate = DateTime.UtcNow };
            using (var context = new GalnoVoContext())
            {
                context.tblAdminUsers.Add(admin);
                context.SaveChanges();
            }
            return admin;
        }

        [Fact]
        public void AdminPostReportedRepositoryGivesTheReportedPostsAndUsers()
        {
            var repository = new AdminPostReportedRepository();
            var made = OwnerWithPost();
            // The counts are taken after the post exists but before it is reported. A later rise
            // therefore comes from reporting. Other rows may be reported in the meantime, so only
            // a rise is checked, not an exact difference.
            var before = repository.dashboardCounts();
            ReportAll(made);
            int owner = (int)made.Owner["UserId"], post = (int)made.Post;

            var row = repository.GetPostReportedList().Single(p => p.UserPostId == post);
            // The boxed values must match in type as well as value, so the two reports are written
            // as 2L, a long.
            Assert.Equal(new object[] { "Owner " + made.Tag, 2L, "Category 2" }, new object[] { row.Username, row.ReportedCount, row.PostCategory });
            var detail = repository.GetPostReportedDetails(post);
            Assert.Equal(new object[] { made.Tag + "post", 2L, "Category 2", "http://127.0.0.1/files/" + made.Tag + ".jpg" }, new object[] { detail.Title, detail.ReportedCount, detail.Category, detail.FileUrl });
            // The owner has only this one reported post, so the list holds just its id.
            Assert.Equal(new long[] { post }, repository.GetUserPostReportedList(owner).Select(p => p.UserPostId));
            var after = repository.dashboardCounts();
            Assert.True(after.ReportedPostCount > before.ReportedPostCount && after.ReportedUserCount > before.ReportedUserCount);
            // The search text is the owner's full name; the unique tag is what lets Single()
            // succeed.
            var user = repository.GetReportedUserList(new ReportedUserSearch { searchText = "Owner " + made.Tag }).Single();
            // Only the first reporter reported the owner, which gives a ReportedCount of 1.
            Assert.Equal(new long[] { owner, 1 }, new long[] { user.UserId, user.ReportedCount });
            var details = repository.GetUserDetails(owner);
            // PostCount and ReportedPostCount are compared as int here, unlike the long counts
            // above.
            Assert.Equal(new object[] { "Owner " + made.Tag, 1, 1 }, new object[] { details.UserName, details.PostCount, details.ReportedPostCount });
            var message = repository.ReportedMessageList(owner).Single();
            Assert.Equal(new[] { "Reporter " + made.Tag, "Rude " + made.Tag }, new[] { message.UserName, message.ReportMessage });

            // HidePost comes last because a hidden post drops out of GetPostReportedList.
            Assert.True(repository.HidePost(post));
            Assert.DoesNotContain(repository.GetPostReportedList(), p => p.UserPostId == post);
        }

        [Fact]
        public void ReportRepositoryGivesPagesOfReportedPostsUsersAndReports()
        {
            var repository = new ReportRepository();
            var made = ReportedPostAndOwner();
            long owner = (long)made.Owner["UserId"];

            // A page size of 100000 puts every reported post on page one. TotalCount should
            // therefore equal the row count, and this scenario's post must be among the rows.
            var posts = repository.ReportedPostList(new ReportedPostRequest { PageNumber = 1, PageSize = 100000 });
            Assert.Equal(posts.TotalCount, posts.ReportedPostList.Count);
            var row = posts.ReportedPostList.Single(p => p.UserPostId == made.Post);
            Assert.Equal(new object[] { "Owner " + made.Tag, 2L, "Category 2" }, new object[] { row.Username, row.ReportedCount, row.PostCategory });
            // Of the users carrying the tag, only the owner was reported, so searching by the tag
            // gives TotalCount 1.
            var users = repository.ReportedUserList(new ReportedUserRequest { SearchText = made.Tag, PageNumber = 1, PageSize = 10 });
            Assert.Equal(new long[] { 1, owner, 1 }, new long[] { users.TotalCount, users.ReportedUserList.Single().ReportedToUserId, users.ReportedUserList.Single().ReportedCount });
            Assert.Equal(made.Tag + "post", repository.ReportedPostDetails(new ReportedPostDetailRequest { PostId = made.Post }).Title);
            // With PageSize 1 the route returns a single row, yet its TotalCount still counts both
            // reports.
            var reports = repository.PostReportedByUsersList(new ReportedByUserRequest { Id = made.Post, PageNumber = 1, PageSize = 1 });
            Assert.Equal(2, reports.Single().TotalCount);
            // No paging is given here. The owner's only report is the ReportToUser call made in
            // ReportAll.
            Assert.Equal("Rude " + made.Tag, repository.UserReportedByUsersList(new ReportedByUserRequest { Id = owner }).Single().ReportText);

            Assert.True(repository.HidePost(new ReportedPostDetailRequest { PostId = made.Post }));
            // After the post is hidden, ReportedPostDetails returns null instead of its details.
            Assert.Null(repository.ReportedPostDetails(new ReportedPostDetailRequest { PostId = made.Post }));
        }

        [Fact]
        public void InviteRepositoryInvitesAndListsTheAdminsInvitations()
        {
            var repository = new InviteRepository();
            string tag = Api.Unique("inv");
            // InviteUsers reads mail templates, so it must run while the admin request is active.
            using (AdminSiteRequest.Begin())
                Assert.True(repository.InviteUsers(new InviteRequest { IsProfessional = true, InviteeList = new List<InviteeDetail> { new InviteeDetail { Name = "Pro " + tag, EmailId = tag + "@example.com" } } }));
            // The search text matches only this test's invitee. An admin sent the invitation, so
            // its inviter is expected to read "Admin".
            var invite = repository.AdminInvite(new AdminRefferedUserRequest { UserType = 1, searchText = tag, pageNumber = 1, pageSize = 10 }).Single();
            Assert.Equal(new[] { "Pro " + tag, tag + "@example.com", "Admin" }, new[] { invite.FullName, invite.EmailId, invite.InvitedByName });
            // The repository generates IdentificationNo, so the test only checks that it is not
            // empty.
            Assert.NotEmpty(invite.IdentificationNo);
        }

        [Fact]
        public void AdminReferralRepositoryListsAndDeletesAUsersReferral()
        {
            var repository = new AdminReferralRepository();
            string tag = Api.Unique("ref");
            var referrer = Api.NamedUser("Referrer", tag);
            long referrerId = (long)referrer["UserId"];
            // The referral is made through the app's route, so the repository finds it under the
            // referrer's id.
            Api.Post("api/referProfessional", new { UserId = referrerId, InviteUser = new[] { new { UserName = "Pro " + tag, UserEmailId = tag + "@example.com" } } }, (string)referrer["TokenValue"]);
            // An empty searchText lists all of the referrer's referrals, and the new referrer has
            // just this one.
            var request = new RefferedUserRequest { UserId = referrerId, searchText = "", pageNumber = 1, pageSize = 10 };

            var referral = repository.GetReferredProfessionalList(request).Single();
            Assert.Equal(new[] { "Pro " + tag, tag + "@example.com", "Referrer " + tag }, new[] { referral.FullName, referral.EmailId, referral.InvitedByName });
            Assert.Contains(repository.GetReferralRequestList(), r => r.InviteId == referral.InviteId);

            // InviteId is narrowed to int for DeleteRequest. Once the referral is deleted, the
            // same request lists nothing.
            Assert.True(repository.DeleteRequest((int)referral.InviteId));
            Assert.Empty(repository.GetReferredProfessionalList(request));
        }

        [Fact]
        public void UserFeedBackAdminRepositoryListsRepliesToAndDeletesFeedback()
        {
            var repository = new UserFeedBackAdminRepository();
            string tag = Api.Unique("fb");
            var user = Api.NamedUser("Feedback", tag);
            Api.Post("api/SaveFeedback", new { UserId = (long)user["UserId"], FeebackMessage = "Idea " + tag, FeedBackImage = "http://127.0.0.1/files/" + tag + ".jpg" }, (string)user["TokenValue"]);
            var search = new FeedbackIndexRequest { searchText = tag, pageNumber = 1, pageSize = 10 };

            var feedback = repository.GetFeedBackList(search).Single();
            // New feedback starts unreplied, which is why IsReplied is expected to be false.
            Assert.Equal(new object[] { (long)user["UserId"], "Feedback " + tag, "Idea " + tag, false }, new object[] { feedback.UserId, feedback.UserName, feedback.FeebackMessage, feedback.IsReplied });
            var byId = new FeedDetailRequest { FeedId = feedback.UserFeedbackId };
            Assert.Equal("Idea " + tag, repository.GetUserFeedBackById(byId).FeebackMessage);
            // Replying needs the admin request context. Afterwards the same feedback reads back as
            // replied, with the reply text.
            using (AdminSiteRequest.Begin())
                Assert.True(repository.FeedbackReplyByAdmin(new UserFeedbackReplyRequest { UserFeedbackId = feedback.UserFeedbackId, UserId = 1, FeedbackReply = "Thanks " + tag }));
            var replied = repository.GetUserFeedBackById(byId);
            Assert.Equal(new object[] { true, "Thanks " + tag }, new object[] { replied.IsReplied, replied.FeedbackReply });

            // After deletion the tag search finds nothing.
            Assert.True(repository.DeleteFeedback(byId));
            Assert.Empty(repository.GetFeedBackList(search));
        }

        [Fact]
        public void SuperAdminLoginRepositoryLogsInWithTheRightPasswordOnly()
        {
            var admin = NewAdmin("AdminSecret1");
            var repository = new SuperAdminLoginRepository();

            // The email is upper-cased to show that the email matches regardless of case, while
            // the password must match exactly.
            var login = repository.SuperAdminLogin(new SuperAdminRequest { email = admin.userEmail.ToUpperInvariant(), password = "AdminSecret1" });
            Assert.Equal(new object[] { true, (int)admin.pkUserId, admin.userEmail }, new object[] { login.Status, login.SuperAdminId, login.SuperAdminEmail });
            // A wrong password gives Status false instead of throwing.
            Assert.False(repository.SuperAdminLogin(new SuperAdminRequest { email = admin.userEmail, password = "Wrong1" }).Status);
        }

        [Fact]
        public void SuperAdminChangePasswordRepositoryChangesItWithTheOldPasswordOnly()
        {
            var admin = NewAdmin("AdminSecret1");
            var repository = new SuperAdminChangePasswordRepository();
            var change = new SuperAdminChangePasswordRequest { superAdminId = (int)admin.pkUserId, oldPassword = "AdminSecret1", newPassword = "AdminSecret2" };

            // The same request is sent twice. The first call succeeds, and the second fails
            // because the old password no longer matches.
            Assert.True(repository.SuperAdminChangePassword(change));
            Assert.False(repository.SuperAdminChangePassword(change));
            // A new context reads the stored row back from the database instead of relying on the
            // entity the test holds.
            using (var context = new GalnoVoContext())
                Assert.Equal("AdminSecret2", context.tblAdminUsers.Single(a => a.pkUserId == admin.pkUserId).password);
        }
    }
}
