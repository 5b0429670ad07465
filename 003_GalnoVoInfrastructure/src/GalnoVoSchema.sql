-- The GalnoVo schema for PostgreSQL: a table for each set of GalnoVoContext, then the stored
-- procedures that the repositories call, each as a function returning the columns that its
-- caller reads. Names are unquoted, so PostgreSQL folds them to lower case as the given SQL expects.

CREATE TABLE tblAdminUser (
    pkUserId bigserial PRIMARY KEY,
    firstName text,
    lastName text,
    userEmail text,
    password text,
    phoneNumber text,
    isActive boolean,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp
);

CREATE TABLE tblBlockedUser (
    BlockUserId bigserial PRIMARY KEY,
    UserId bigint,
    BlockedUserId bigint,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblCategoryMaster (
    CategoryId serial PRIMARY KEY,
    CategoryName text,
    CategoryType integer NOT NULL
);

CREATE TABLE tblChat (
    id bigserial PRIMARY KEY,
    receiverId bigint,
    message text,
    "time" text,
    senderId bigint,
    groupId bigint,
    isRead boolean,
    chatType integer
);

CREATE TABLE tblChatFriend (
    friendId bigserial PRIMARY KEY,
    userId bigint,
    friendUserId bigint,
    isFriend boolean,
    isActive boolean,
    isDeleted boolean,
    createdDate timestamp,
    updatedDate timestamp
);

CREATE TABLE tblChatMember (
    memberId bigserial PRIMARY KEY,
    userId bigint,
    groupId bigint,
    isAdmin boolean,
    isActive bigint,
    createdOn timestamp
);

CREATE TABLE tblChatMessage (
    ChatMessageId bigserial PRIMARY KEY,
    ChatFromId bigint,
    ChatToId bigint,
    Message text,
    FileUrl text,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp,
    FileType text
);

CREATE TABLE tblChatUser (
    userId bigserial PRIMARY KEY,
    chatId text,
    firstName text,
    lastName text,
    password text,
    contactNo text,
    email text,
    designation text,
    isGroup boolean,
    isActive boolean,
    adminId integer,
    chatWith integer
);

CREATE TABLE tblDeletedChat (
    id bigserial PRIMARY KEY,
    userId bigint,
    chatId bigint
);

CREATE TABLE tblDepartmentMaster (
    DepartmentId bigserial PRIMARY KEY,
    DepartmentName text,
    Description text
);

CREATE TABLE tblErrorLog (
    logId bigserial PRIMARY KEY,
    errorMessage text,
    className text,
    methodName text,
    jsonData text,
    createdDate timestamp
);

CREATE TABLE tblFacebookFriend (
    pkId bigserial PRIMARY KEY,
    FacebookId text,
    UserId bigint,
    CreatedDate timestamp,
    IsDeleted boolean
);

CREATE TABLE tblFollow (
    FollowId bigserial PRIMARY KEY,
    UserId bigint NOT NULL,
    IsFollow boolean,
    FollowByUserId bigint,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp,
    IsNotificationsOn boolean,
    IsFriend boolean
);

CREATE TABLE tblInvite (
    InviteId bigserial PRIMARY KEY,
    InvitedBy bigint,
    EmailId text,
    IdentificationNo text,
    IsProfessional boolean,
    IsAccepted boolean,
    IsInvitedByAdmin boolean,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp,
    FullName text
);

CREATE TABLE tblMasterInterest (
    InterestId bigserial PRIMARY KEY,
    Interest text,
    InterestType text
);

CREATE TABLE tblNotification (
    pkId bigserial PRIMARY KEY,
    UserId bigint,
    UniqueId text,
    NotificationType integer,
    NotificationJson text,
    CreatedDate timestamp,
    IsDeleted boolean,
    isRead boolean,
    senderId bigint
);

CREATE TABLE tblNotificationType (
    notificationId serial PRIMARY KEY,
    detail text
);

CREATE TABLE tblPeopleGroupMaster (
    PeopleGroupMasterId serial PRIMARY KEY,
    GroupName text,
    GroupDescription text,
    statusCode smallint,
    IsActive boolean
);

CREATE TABLE tblPostCategory (
    CategoryId bigserial PRIMARY KEY,
    UserPostId bigint,
    PostCategoryId integer,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp
);

CREATE TABLE tblPostComment (
    CommentId bigserial PRIMARY KEY,
    UserPostId bigint NOT NULL,
    CommentText text,
    CommentByUserId bigint,
    IsActive boolean,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp
);

CREATE TABLE tblPostCommentReply (
    CommentReplyId bigserial PRIMARY KEY,
    CommentId bigint,
    UserId bigint,
    ReplyText text,
    IsActive boolean,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp
);

CREATE TABLE tblPostLike (
    PostLikeId bigserial PRIMARY KEY,
    UserPostId bigint NOT NULL,
    likeBy bigint NOT NULL,
    isLiked boolean,
    createdDate timestamp,
    updatedDate timestamp,
    isDelete boolean NOT NULL
);

CREATE TABLE tblPostTaggedUser (
    pkId bigserial PRIMARY KEY,
    fkUserPostId bigint,
    fkUserId bigint,
    isActive boolean,
    isDeleted boolean
);

CREATE TABLE tblPostView (
    PostViewId bigserial PRIMARY KEY,
    UserPostId bigint NOT NULL,
    ViewedBy bigint NOT NULL,
    createdDate timestamp,
    updatedDate timestamp,
    isDelete boolean NOT NULL
);

CREATE TABLE tblReportOnPost (
    ReportOnPostId bigserial PRIMARY KEY,
    UserId bigint,
    UserPostId bigint,
    ReportText text,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp
);

CREATE TABLE tblReportedUser (
    ReportedUserId bigserial PRIMARY KEY,
    ReportMessage text,
    ReportedByUserId bigint,
    ReportedToUserId bigint,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblSavedPost (
    SavedPostId bigserial PRIMARY KEY,
    UserId bigint,
    PostByUserId bigint,
    UserPostId bigint,
    IsDeleted boolean,
    UpdatedDate timestamp,
    CreatedDate timestamp,
    PostMessage text,
    IsSavedFromChat boolean
);

CREATE TABLE tblSessionToken (
    SessionTokenId bigserial PRIMARY KEY,
    UserId bigint,
    TempTokenId bigint,
    DeviceToken text,
    DeviceType integer,
    TokenValue text,
    PublicKey text,
    PrivateKey text,
    IssuedTime timestamp,
    ExpiryTime timestamp,
    IsDeleted boolean
);

CREATE TABLE tblSetting (
    SettingId bigserial PRIMARY KEY,
    UserId bigint,
    SettingType text,
    LikeTagGroupId smallint,
    CommentsGroupId smallint,
    FollowerRequestGroupId smallint,
    ProtectMyPosts boolean,
    AnyOnePhotoTagging boolean,
    FollowMeTag boolean,
    FindByMail boolean,
    FindByZip boolean,
    AnyOneMessage boolean,
    FollowMessage boolean,
    NoOneMessage boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp,
    PhotoTagging smallint,
    Messaging smallint
);

CREATE TABLE tblSocialMediaType (
    SocialMediaTypeId bigserial PRIMARY KEY,
    Code text,
    Name text,
    Description text
);

CREATE TABLE tblTempToken (
    TempTokenId bigserial PRIMARY KEY,
    DeviceToken text,
    DeviceType integer,
    TokenValue text,
    PublicKey text,
    PrivateKey text,
    IsDeleted boolean,
    CreatedDate timestamp
);

CREATE TABLE tblUser (
    UserId bigserial PRIMARY KEY,
    EmailId text,
    Password text,
    hashedPassword text,
    hashedSalt text,
    DeviceType integer,
    DeviceToken text,
    IdentificationNo text,
    FirstName text,
    LastName text,
    UserName text,
    City text,
    State text,
    Country text,
    ZipCode text,
    PhoneNumber text,
    latitude text,
    longitude text,
    ProfileImage text,
    ThumbImage text,
    UserType integer,
    LoginType integer,
    SocialId text,
    SocialEmailId text,
    HelthRate integer,
    Speciality text,
    OtherSpeciality text,
    ProfRecommendations text,
    OtherInterests text,
    Philosophy text,
    Bio text,
    Education text,
    Website text,
    Announce text,
    ResetToken text,
    IsLinkExpired boolean,
    isAdminAction boolean,
    IsFacebookFriend boolean,
    RegistrationStep integer,
    ProfileState integer,
    BadgeCount integer,
    IsInvisible boolean,
    DateOfInvisible timestamp,
    IsActive boolean,
    IsBlock boolean,
    IsDeleted boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserActivity (
    UserActivityId bigserial PRIMARY KEY
);

CREATE TABLE tblUserCategory (
    UserCategoryId bigserial PRIMARY KEY,
    UserId bigint,
    CategoryId integer NOT NULL
);

CREATE TABLE tblUserDepartment (
    UserDepartmentId bigserial PRIMARY KEY,
    UserId bigint,
    DepartmentId bigint,
    IsDeleted boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserFeedback (
    UserFeedbackId bigserial PRIMARY KEY,
    UserId bigint,
    FeebackMessage text,
    FeedBackImage text,
    IsReplied boolean,
    RepliedByUserId bigint,
    RepliedMessage text,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserInterest (
    UserInterestId bigserial PRIMARY KEY,
    UserId bigint,
    InterestId bigint,
    IsDeleted boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserPost (
    UserPostId bigserial PRIMARY KEY,
    UserId bigint,
    PostTitle text,
    PostMessage text,
    FileUrl text,
    FileType integer,
    FileHeight integer,
    FileWidth integer,
    videoDuration text,
    Url text,
    IsPrivate boolean,
    IsPublish boolean,
    isDraft boolean,
    isHide boolean,
    IsAdminAction boolean,
    ReportedCount integer,
    LikeCount integer,
    ViewCount integer,
    CommentCount integer,
    IsActive boolean,
    IsDeleted boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserPostAttachment (
    UserPostAttachmentId bigserial PRIMARY KEY,
    UserPostId bigint,
    AttachmentUrl text,
    AttachmentType integer,
    AttachmentDuration bigint,
    AttachmentFileHeight bigint,
    AttachmentFileWidth bigint,
    isDeleted boolean,
    CreatedDate timestamp,
    UpdatedDate timestamp
);

CREATE TABLE tblUserSocialMediaSetting (
    UserSocialMediaSettingId bigserial PRIMARY KEY,
    SocialMediaTypeId bigint
);

-- Chat

-- Chat procedures (issue 12), called from ChatRepository.
-- Shared rules, the same way the C# writes the tables:
--   friends: a tblFollow row with IsFriend = true and IsDeleted not true, in either direction
--            (CommonMethods.GetUser);
--   a chat row the user put in tblDeletedChat (userId, chatId) is gone for that user
--            (deleteChatConversation; it may write the same pair twice, so NOT EXISTS);
--   unread: receiverId = the user and isRead not true (as GetUser counts unReadChat);
--   one-to-one chats have groupId 0 (saveChat); users with IsDeleted or IsInvisible (DeleteProfile)
--   and users blocked either way are left out of the user lists;
--   "time" is client text, so the order is by id.

-- usp_getFriends: the user's friends with the count of unread messages each sent to the user
CREATE OR REPLACE FUNCTION usp_getFriends(p_userId bigint)
RETURNS TABLE ("chatCount" integer, "userName" text, "designation" text, "userId" bigint,
               "email" text, "firstName" text, "lastName" text, "chatId" text,
               "isActive" boolean, "isGroup" boolean, "isFriend" boolean, "requestSent" boolean,
               "request" text, "firstChar" text, "requestType" integer)
LANGUAGE sql AS $$
    SELECT (SELECT count(*) FROM tblChat c
             WHERE c.senderId = u.UserId AND c.receiverId = p_userId AND c.isRead IS NOT TRUE
               AND COALESCE(c.groupId, 0) = 0
               AND NOT EXISTS (SELECT 1 FROM tblDeletedChat d WHERE d.userId = p_userId AND d.chatId = c.id))::integer,
           COALESCE(u.UserName, ''), COALESCE(cu.designation, ''), u.UserId,
           COALESCE(u.EmailId, ''), COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''),
           COALESCE(cu.chatId, ''), COALESCE(cu.isActive, false), COALESCE(cu.isGroup, false),
           true,
           mine.FollowId IS NOT NULL,
           '',
           upper(left(COALESCE(u.UserName, ''), 1)),
           -- FriendRequestStatus of the user's own follow of this friend: 0 none, 1 pending, 2 confirmed
           CASE WHEN mine.FollowId IS NULL THEN 0 WHEN mine.IsFriend THEN 2 ELSE 1 END
    FROM tblUser u
    LEFT JOIN tblChatUser cu ON cu.userId = u.UserId
    LEFT JOIN LATERAL (SELECT f.FollowId, f.IsFriend IS TRUE AS IsFriend FROM tblFollow f
                        WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userId AND f.IsDeleted IS NOT TRUE
                        ORDER BY f.FollowId LIMIT 1) mine ON true
    WHERE u.UserId <> p_userId
      AND u.IsDeleted IS NOT TRUE AND u.IsInvisible IS NOT TRUE
      AND EXISTS (SELECT 1 FROM tblFollow f
                   WHERE f.IsFriend = true AND f.IsDeleted IS NOT TRUE
                     AND ((f.UserId = p_userId AND f.FollowByUserId = u.UserId)
                       OR (f.UserId = u.UserId AND f.FollowByUserId = p_userId)))
      AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                       WHERE (b.UserId = p_userId AND b.BlockedUserId = u.UserId)
                          OR (b.UserId = u.UserId AND b.BlockedUserId = p_userId))
    ORDER BY lower(u.UserName), u.UserId
$$;

-- usp_GetLastChat: per person the user has chatted with, the newest message the user has not deleted,
-- newest conversation first; UserId/UserName/ProfileImage are the other person
CREATE OR REPLACE FUNCTION usp_GetLastChat(p_userId bigint)
RETURNS TABLE ("id" bigint, "receiverId" bigint, "message" text, "time" text, "senderId" bigint,
               "ChatType" integer, "statusCode" integer, "timeAgo" text, "receiverName" text,
               "isReceive" boolean, "isRead" boolean, "UserPostId" bigint, "self" boolean,
               "ProfileImage" text, "UserName" text, "UserId" bigint)
LANGUAGE sql AS $$
    SELECT c.id, c.receiverId, COALESCE(c.message, ''), COALESCE(c."time", ''), c.senderId,
           COALESCE(c.chatType, 1),
           CASE WHEN c.senderId = p_userId THEN 1 ELSE 2 END,
           '', COALESCE(r.UserName, ''),
           c.senderId <> p_userId, COALESCE(c.isRead, false),
           CASE WHEN c.chatType = 2
                THEN COALESCE(substring(c.message from '"UserPostId"\s*:\s*(\d+)')::bigint, 0) ELSE 0 END,
           c.senderId = p_userId,
           COALESCE(o.ProfileImage, ''), COALESCE(o.UserName, ''), o.UserId
    FROM (SELECT DISTINCT ON (x.otherId) x.*
            FROM (SELECT t.*, CASE WHEN t.senderId = p_userId THEN t.receiverId ELSE t.senderId END AS otherId
                    FROM tblChat t
                   WHERE (t.senderId = p_userId OR t.receiverId = p_userId)
                     AND COALESCE(t.groupId, 0) = 0
                     AND NOT EXISTS (SELECT 1 FROM tblDeletedChat d WHERE d.userId = p_userId AND d.chatId = t.id)) x
           ORDER BY x.otherId, x.id DESC) c
    JOIN tblUser o ON o.UserId = c.otherId
    LEFT JOIN tblUser r ON r.UserId = c.receiverId
    WHERE o.IsDeleted IS NOT TRUE AND o.IsInvisible IS NOT TRUE
      AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                       WHERE (b.UserId = p_userId AND b.BlockedUserId = o.UserId)
                          OR (b.UserId = o.UserId AND b.BlockedUserId = p_userId))
    ORDER BY c.id DESC
$$;

-- usp_getChat: the conversation of the user with the friend, less what the user deleted; one page of
-- pageSize messages counted back from the newest: with lastMessageId > 0 the page is the pageSize
-- messages just before that id (the oldest the client holds), otherwise page pageNo (from 1).
-- The page comes oldest first. Opening the conversation marks the friend's messages to the user read.
CREATE OR REPLACE FUNCTION usp_getChat(p_userId bigint, p_friendId bigint, p_pageNo integer,
                                       p_pageSize integer, p_lastMessageId bigint)
RETURNS TABLE ("id" bigint, "receiverId" bigint, "message" text, "time" text, "senderId" bigint,
               "ChatType" integer, "statusCode" integer, "timeAgo" text, "receiverName" text,
               "isReceive" boolean, "isRead" boolean, "UserPostId" bigint, "self" boolean)
LANGUAGE sql AS $$
    UPDATE tblChat SET isRead = true
     WHERE senderId = p_friendId AND receiverId = p_userId AND isRead IS NOT TRUE;

    SELECT c.id, c.receiverId, COALESCE(c.message, ''), COALESCE(c."time", ''), c.senderId,
           COALESCE(c.chatType, 1),
           CASE WHEN c.senderId = p_userId THEN 1 ELSE 2 END,
           '', COALESCE(r.UserName, ''),
           c.senderId <> p_userId, COALESCE(c.isRead, false),
           CASE WHEN c.chatType = 2
                THEN COALESCE(substring(c.message from '"UserPostId"\s*:\s*(\d+)')::bigint, 0) ELSE 0 END,
           c.senderId = p_userId
    FROM (SELECT t.* FROM tblChat t
           WHERE ((t.senderId = p_userId AND t.receiverId = p_friendId)
               OR (t.senderId = p_friendId AND t.receiverId = p_userId))
             AND COALESCE(t.groupId, 0) = 0
             AND (COALESCE(p_lastMessageId, 0) <= 0 OR t.id < p_lastMessageId)
             AND NOT EXISTS (SELECT 1 FROM tblDeletedChat d WHERE d.userId = p_userId AND d.chatId = t.id)
           ORDER BY t.id DESC
           LIMIT GREATEST(p_pageSize, 0)
           OFFSET CASE WHEN COALESCE(p_lastMessageId, 0) > 0 THEN 0
                       ELSE (GREATEST(p_pageNo, 1) - 1) * GREATEST(p_pageSize, 0) END) c
    LEFT JOIN tblUser r ON r.UserId = c.receiverId
    ORDER BY c.id
$$;

-- usp_getUsers: every other user the user may see (the chat user picker), with unread counts
CREATE OR REPLACE FUNCTION usp_getUsers(p_userId bigint)
RETURNS TABLE ("uid" text, "userId" bigint, "firstChar" text, "userName" text, "designation" text,
               "imageUrl" text, "chatCount" integer, "isActive" boolean, "isGroup" boolean,
               "DepartmentId" integer)
LANGUAGE sql AS $$
    SELECT u.UserId::text, u.UserId, upper(left(COALESCE(u.UserName, ''), 1)), COALESCE(u.UserName, ''),
           COALESCE(cu.designation, ''), COALESCE(u.ProfileImage, ''),
           (SELECT count(*) FROM tblChat c
             WHERE c.senderId = u.UserId AND c.receiverId = p_userId AND c.isRead IS NOT TRUE
               AND COALESCE(c.groupId, 0) = 0
               AND NOT EXISTS (SELECT 1 FROM tblDeletedChat d WHERE d.userId = p_userId AND d.chatId = c.id))::integer,
           COALESCE(cu.isActive, false), COALESCE(cu.isGroup, false),
           COALESCE((SELECT min(ud.DepartmentId) FROM tblUserDepartment ud
                      WHERE ud.UserId = u.UserId AND ud.IsDeleted IS NOT TRUE), 0)::integer
    FROM tblUser u
    LEFT JOIN tblChatUser cu ON cu.userId = u.UserId
    WHERE u.UserId <> p_userId
      AND u.IsDeleted IS NOT TRUE AND u.IsInvisible IS NOT TRUE
      AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                       WHERE (b.UserId = p_userId AND b.BlockedUserId = u.UserId)
                          OR (b.UserId = u.UserId AND b.BlockedUserId = p_userId))
    ORDER BY lower(u.UserName), u.UserId
$$;
