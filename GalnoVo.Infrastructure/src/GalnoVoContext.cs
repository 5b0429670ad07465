/*
 * Entity Framework 6 database-first context: each DbSet property exposes one mapped table for LINQ
 * queries and change tracking, and one method wraps a stored procedure. The constructor binds to a
 * named config connection string, and OnModelCreating refuses to build the model from the classes,
 * so the model has to come from designer mapping metadata named in that connection string. Changes
 * made through the sets reach the database only when SaveChanges runs on the same context
 * instance, but the stored procedure call runs at once.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    public partial class GalnoVoContext : DbContext
    {
        /// <summary>
        /// The connection string is looked up by the name GalnoVoContext in the application
        /// config, and Entity Framework throws if no entry has that name.
        /// </summary>
        public GalnoVoContext()
            : base("name=GalnoVoContext")
        {
        }
    
        /// <summary>
        /// EF calls this only when it would infer the model by Code First conventions, which it
        /// skips when the connection string carries designer mapping metadata. Throwing here makes
        /// a plain connection string fail fast rather than build a different schema from these
        /// classes.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// DbContext assigns every DbSet property that has a public setter while the context is
        /// constructed, so these are never null here; virtual lets test doubles override them.
        /// </summary>
        public virtual DbSet<tblAdminUser> tblAdminUsers { get; set; }
        public virtual DbSet<tblBlockedUser> tblBlockedUsers { get; set; }
        public virtual DbSet<tblCategoryMaster> tblCategoryMasters { get; set; }
        public virtual DbSet<tblChat> tblChats { get; set; }
        public virtual DbSet<tblChatFriend> tblChatFriends { get; set; }
        public virtual DbSet<tblChatMember> tblChatMembers { get; set; }
        public virtual DbSet<tblChatMessage> tblChatMessages { get; set; }
        public virtual DbSet<tblChatUser> tblChatUsers { get; set; }
        public virtual DbSet<tblDeletedChat> tblDeletedChats { get; set; }
        public virtual DbSet<tblDepartmentMaster> tblDepartmentMasters { get; set; }
        public virtual DbSet<tblErrorLog> tblErrorLogs { get; set; }
        public virtual DbSet<tblFacebookFriend> tblFacebookFriends { get; set; }
        public virtual DbSet<tblFollow> tblFollows { get; set; }
        public virtual DbSet<tblInvite> tblInvites { get; set; }
        public virtual DbSet<tblMasterInterest> tblMasterInterests { get; set; }
        public virtual DbSet<tblNotification> tblNotifications { get; set; }
        public virtual DbSet<tblNotificationType> tblNotificationTypes { get; set; }
        public virtual DbSet<tblPeopleGroupMaster> tblPeopleGroupMasters { get; set; }
        public virtual DbSet<tblPostCategory> tblPostCategories { get; set; }
        public virtual DbSet<tblPostComment> tblPostComments { get; set; }
        public virtual DbSet<tblPostCommentReply> tblPostCommentReplies { get; set; }
        public virtual DbSet<tblPostLike> tblPostLikes { get; set; }
        public virtual DbSet<tblPostTaggedUser> tblPostTaggedUsers { get; set; }
        public virtual DbSet<tblPostView> tblPostViews { get; set; }
        public virtual DbSet<tblReportedUser> tblReportedUsers { get; set; }
        public virtual DbSet<tblReportOnPost> tblReportOnPosts { get; set; }
        public virtual DbSet<tblSavedPost> tblSavedPosts { get; set; }
        public virtual DbSet<tblSessionToken> tblSessionTokens { get; set; }
        public virtual DbSet<tblSetting> tblSettings { get; set; }
        public virtual DbSet<tblSocialMediaType> tblSocialMediaTypes { get; set; }
        public virtual DbSet<tblTempToken> tblTempTokens { get; set; }
        public virtual DbSet<tblUserActivity> tblUserActivities { get; set; }
        public virtual DbSet<tblUserCategory> tblUserCategories { get; set; }
        public virtual DbSet<tblUserDepartment> tblUserDepartments { get; set; }
        public virtual DbSet<tblUserFeedback> tblUserFeedbacks { get; set; }
        public virtual DbSet<tblUserInterest> tblUserInterests { get; set; }
        public virtual DbSet<tblUserSocialMediaSetting> tblUserSocialMediaSettings { get; set; }
        public virtual DbSet<tblUser> tblUsers { get; set; }
        public virtual DbSet<tblUserPostAttachment> tblUserPostAttachments { get; set; }
        public virtual DbSet<tblUserPost> tblUserPosts { get; set; }
    
        /// <summary>
        /// Runs the procedure immediately, outside SaveChanges and change tracking, so a tblUser
        /// already loaded in this context keeps its old values until reloaded; the int returned is
        /// the affected row count the database reports.
        /// </summary>
        public virtual int usp_UpdateProfileImage(Nullable<long> userId, string profileImage)
        {
            // A null argument still needs a typed parameter: the typeof overload makes one with no
            // value, which reaches the database as NULL. Example: userId 42 binds 42, userId null
            // binds a long-typed NULL, and profileImage follows the same pattern.
            var userIdParameter = userId.HasValue ?
                new ObjectParameter("userId", userId) :
                new ObjectParameter("userId", typeof(long));
    
            var profileImageParameter = profileImage != null ?
                new ObjectParameter("profileImage", profileImage) :
                new ObjectParameter("profileImage", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_UpdateProfileImage", userIdParameter, profileImageParameter);
        }
    }
}
