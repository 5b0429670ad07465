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

-- Master rows that no code inserts: the post categories whose ids the app sends (createuserpost
-- mappedCategory, SearchUserPost CategoryList) and whose names the admin pages show.
INSERT INTO tblCategoryMaster (CategoryName, CategoryType) VALUES
    ('Category 1', 1), ('Category 2', 1), ('Category 3', 1), ('Category 4', 1), ('Category 5', 1);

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

-- Master rows: the departments of DepartmentTypes (completeprofile Department).
INSERT INTO tblDepartmentMaster (DepartmentName) VALUES
    ('Training'), ('Pilates'), ('Nutrition'), ('Yoga'), ('Rehabilitation');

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

-- Master rows: the interests whose ids the app sends (finalstep Intrest, searchuser userintrest) and
-- whose names the admin user details show.
INSERT INTO tblMasterInterest (Interest) VALUES
    ('Interest 1'), ('Interest 2'), ('Interest 3'), ('Interest 4'), ('Interest 5');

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

-- Profiles, a user's posts, follows, notifications and blocks

-- Procedures of UserProfileRepository, as PostgreSQL functions.
-- Readings used throughout (taken from how the C# code writes the tables):
--   tblFollow: UserId is followed by FollowByUserId; IsFollow = IsFriend = true once accepted,
--     both false while the request is pending (ProtectMyPosts); IsDeleted is never set true.
--   RequestStatus = FriendRequestStatus of the asking user towards the listed user:
--     0 no follow row, 1 pending, 2 accepted.
--   IsFriend = CommonMethods.GetUser: an accepted follow either way between the two users.
--   A user is shown when not IsDeleted, not IsBlock (admin) and not IsInvisible (DeleteProfile).
--   tblBlockedUser is honoured both ways.
--   A post is gone when IsDeleted or isHide (admin); others see it only when published, not a
--     draft, and (not private or friends); the owner sees all of it, drafts included.
--   Packed lists are XML text as the C# helpers parse it (FOR XML PATH shapes).
--   Paging: pageNo starts at 1 (the repository turns 0 into 1).

-- usp_GetUserProfileOther: one row, the profile of p_userid as p_senderuserid sees it (with the
-- sender's RequestStatus and IsFriend); a row of zeros (UserId 0, "data not found") when the
-- user does not exist, is hidden, or the two have blocked each other.
CREATE OR REPLACE FUNCTION usp_GetUserProfileOther(p_userid bigint, p_senderuserid bigint)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "ZipCode" text, "PhoneNumber" text, "IsProfessional" boolean, "IsFriend" boolean,
    "totalPost" integer, "totalFollow" integer, "totalFollowwers" integer, "Philosophy" text,
    "Bio" text, "Education" text, "Website" text, "Speciality" text, "OtherSpeciality" text,
    "ProtectMyPosts" boolean, "Interests" text, "Departments" text, "Categories" text,
    "RequestStatus" integer, "DepartmentId" integer)
LANGUAGE sql STABLE AS $$
SELECT COALESCE(u.UserId, 0), COALESCE(u.ProfileImage, ''), COALESCE(u.UserName, ''),
    COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''), COALESCE(u.EmailId, ''),
    COALESCE(u.City, ''), COALESCE(u.State, ''), COALESCE(u.Country, ''), COALESCE(u.SocialId, ''),
    COALESCE(u.ZipCode, ''), COALESCE(u.PhoneNumber, ''), COALESCE(u.UserType = 1, false),
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend AND f.IsDeleted IS NOT TRUE
            AND ((f.UserId = u.UserId AND f.FollowByUserId = p_senderuserid)
              OR (f.UserId = p_senderuserid AND f.FollowByUserId = u.UserId))),
    (SELECT count(*) FROM tblUserPost p WHERE p.UserId = u.UserId AND p.IsDeleted IS NOT TRUE
        AND p.isHide IS NOT TRUE AND p.isDraft IS NOT TRUE
        AND (u.UserId = p_senderuserid OR (p.IsPublish IS TRUE AND (p.IsPrivate IS NOT TRUE
             OR EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend AND f.IsDeleted IS NOT TRUE
                 AND ((f.UserId = u.UserId AND f.FollowByUserId = p_senderuserid)
                   OR (f.UserId = p_senderuserid AND f.FollowByUserId = u.UserId)))))))::integer,
    (SELECT count(*) FROM tblFollow f JOIN tblUser x ON x.UserId = f.UserId
      WHERE f.FollowByUserId = u.UserId AND f.IsFriend AND f.IsDeleted IS NOT TRUE
        AND x.IsDeleted IS NOT TRUE AND x.IsBlock IS NOT TRUE AND x.IsInvisible IS NOT TRUE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = x.UserId AND b.BlockedUserId = u.UserId)
                                                          OR (b.UserId = u.UserId AND b.BlockedUserId = x.UserId)))::integer,
    (SELECT count(*) FROM tblFollow f JOIN tblUser x ON x.UserId = f.FollowByUserId
      WHERE f.UserId = u.UserId AND f.IsFriend AND f.IsDeleted IS NOT TRUE
        AND x.IsDeleted IS NOT TRUE AND x.IsBlock IS NOT TRUE AND x.IsInvisible IS NOT TRUE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = x.UserId AND b.BlockedUserId = u.UserId)
                                                          OR (b.UserId = u.UserId AND b.BlockedUserId = x.UserId)))::integer,
    COALESCE(u.Philosophy, ''), COALESCE(u.Bio, ''), COALESCE(u.Education, ''), COALESCE(u.Website, ''),
    u.Speciality, u.OtherSpeciality,
    COALESCE((SELECT s.ProtectMyPosts FROM tblSetting s WHERE s.UserId = u.UserId ORDER BY s.SettingId LIMIT 1), false),
    COALESCE((SELECT xmlelement(name "Interests", xmlagg(xmlelement(name "InterestId",
                  xmlelement(name "InterestId", i.InterestId)) ORDER BY i.InterestId))::text
              FROM tblUserInterest i WHERE i.UserId = u.UserId AND i.IsDeleted IS NOT TRUE HAVING count(*) > 0), ''),
    COALESCE((SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId",
                  xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
              FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0), ''),
    COALESCE((SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId",
                  xmlelement(name "CategoryId", c.CategoryId)) ORDER BY c.CategoryId))::text
              FROM tblUserCategory c WHERE c.UserId = u.UserId HAVING count(*) > 0), ''),
    COALESCE((SELECT CASE WHEN f.IsFriend THEN 2 ELSE 1 END FROM tblFollow f
              WHERE f.UserId = u.UserId AND f.FollowByUserId = p_senderuserid AND f.IsDeleted IS NOT TRUE
              ORDER BY f.IsFriend DESC LIMIT 1), 0),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d
              WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer
FROM (SELECT 1) one
LEFT JOIN tblUser u ON u.UserId = p_userid
    AND (u.UserId = p_senderuserid OR (u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE
         AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = u.UserId AND b.BlockedUserId = p_senderuserid)
                                                           OR (b.UserId = p_senderuserid AND b.BlockedUserId = u.UserId))))
$$;

-- usp_GetUserProfileSelf: one row, the user's own profile (the other view with sender = user).
CREATE OR REPLACE FUNCTION usp_GetUserProfileSelf(p_userid bigint)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "ZipCode" text, "PhoneNumber" text, "IsProfessional" boolean, "IsFriend" boolean,
    "totalPost" integer, "totalFollow" integer, "totalFollowwers" integer, "Philosophy" text,
    "Bio" text, "Education" text, "Website" text, "Speciality" text, "OtherSpeciality" text,
    "ProtectMyPosts" boolean, "Interests" text, "Departments" text, "Categories" text,
    "RequestStatus" integer, "DepartmentId" integer)
LANGUAGE sql STABLE AS $$ SELECT * FROM usp_GetUserProfileOther(p_userid, p_userid) $$;

-- usp_GetUserFeedsByUserIdOtherV2: a page of posts for the profile of p_userid as p_senderid
-- sees it. isSaved = false: p_userid's own posts (the owner sees all of them, drafts and private
-- ones included; others only published, non-draft ones, private ones and those of a
-- ProtectMyPosts owner only when friends, nothing when hidden or blocked). isSaved = true: the
-- posts p_userid saved, only when the asking user is p_userid. The viewer fields (like, save,
-- follow, notifications, RequestStatus) are those of p_senderid towards the post and its author.
CREATE OR REPLACE FUNCTION usp_GetUserFeedsByUserIdOtherV2(p_userid bigint, p_senderid bigint,
    p_searchtext text, p_issaved boolean, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "PostMessage" text,
    "FileType" integer, "mylikeStatus" boolean, "mySaveStatus" boolean, "LikeCount" bigint,
    "CommentCount" bigint, "ReportedCount" bigint, "ViewCount" bigint, "FirstName" text,
    "LastName" text, "ProfileImage" text, "City" text, "State" text, "Country" text,
    "ZipCode" text, "UserName" text, "attachment" text, "taggeduser" text, "comment" text,
    "IsNotificationsOn" boolean, "IsFollowing" boolean, "UpdatedDate" text, "IsPublish" boolean,
    "IsPrivate" boolean, "IsDeleted" boolean, "IsHide" boolean, "DepartmentId" integer,
    "UserType" integer, "RequestStatus" integer, "Url" text, "Departments" text,
    "Categories" text, "isSavedFromChat" boolean, "videoDuration" text, "FileUrl" text)
LANGUAGE sql STABLE AS $$
WITH v AS (SELECT p_senderid AS id)
SELECT p.UserPostId, p.UserId, p.PostTitle, p.PostMessage, COALESCE(p.FileType, 0),
    EXISTS (SELECT 1 FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.likeBy = v.id
            AND l.isLiked IS TRUE AND l.isDelete IS NOT TRUE),
    EXISTS (SELECT 1 FROM tblSavedPost s WHERE s.UserPostId = p.UserPostId AND s.UserId = v.id
            AND s.IsDeleted IS NOT TRUE),
    COALESCE(p.LikeCount, 0)::bigint, COALESCE(p.CommentCount, 0)::bigint,
    COALESCE(p.ReportedCount, 0)::bigint, COALESCE(p.ViewCount, 0)::bigint,
    o.FirstName, o.LastName, o.ProfileImage, o.City, o.State, o.Country, o.ZipCode, o.UserName,
    COALESCE(p.FileUrl, ''),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(
                tu.UserId AS "userID", COALESCE(tu.UserName, '') AS "UserName",
                COALESCE(tu.UserType, 0) AS "UserType", COALESCE(tu.ProfileImage, '') AS "profileImage"))
            ORDER BY t.pkId))::text
       FROM tblPostTaggedUser t JOIN tblUser tu ON tu.UserId = t.fkUserId
      WHERE t.fkUserPostId = p.UserPostId AND t.isDeleted IS NOT TRUE AND t.isActive IS NOT FALSE
     HAVING count(*) > 0),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(
                c.CommentId AS "CommentId", c.CommentByUserId AS "userID",
                COALESCE(c.CreatedDate, '0001-01-01') AS "CreatedDate",
                COALESCE(c.CommentText, '') AS "CommentText", COALESCE(cu.UserName, '') AS "UserName",
                COALESCE(cu.ProfileImage, '') AS "profileImage"))
            ORDER BY c.CreatedDate DESC, c.CommentId DESC))::text
       FROM tblPostComment c JOIN tblUser cu ON cu.UserId = c.CommentByUserId
      WHERE c.UserPostId = p.UserPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE
        AND cu.IsDeleted IS NOT TRUE AND cu.IsBlock IS NOT TRUE AND cu.IsInvisible IS NOT TRUE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = cu.UserId AND b.BlockedUserId = v.id)
                                                          OR (b.UserId = v.id AND b.BlockedUserId = cu.UserId))
     HAVING count(*) > 0),
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = o.UserId AND f.FollowByUserId = v.id
            AND f.IsNotificationsOn IS TRUE AND f.IsDeleted IS NOT TRUE),
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = o.UserId AND f.FollowByUserId = v.id
            AND f.IsFollow IS TRUE AND f.IsDeleted IS NOT TRUE),
    COALESCE(to_char(COALESCE(p.UpdatedDate, p.CreatedDate), 'YYYY-MM-DD HH24:MI:SS'), ''),
    COALESCE(p.IsPublish, false), COALESCE(p.IsPrivate, false), COALESCE(p.IsDeleted, false),
    COALESCE(p.isHide, false),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d
              WHERE d.UserId = o.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    COALESCE(o.UserType, 0),
    COALESCE((SELECT CASE WHEN f.IsFriend THEN 2 ELSE 1 END FROM tblFollow f
              WHERE f.UserId = o.UserId AND f.FollowByUserId = v.id AND f.IsDeleted IS NOT TRUE
              ORDER BY f.IsFriend DESC LIMIT 1), 0),
    p.Url,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId",
                xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = o.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    (SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId",
                xmlelement(name "PostCategoryId", pc.PostCategoryId)) ORDER BY pc.PostCategoryId))::text
       FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    COALESCE((SELECT bool_or(s.IsSavedFromChat IS TRUE) FROM tblSavedPost s
              WHERE s.UserPostId = p.UserPostId AND s.UserId = v.id AND s.IsDeleted IS NOT TRUE), false),
    p.videoDuration, p.FileUrl
FROM v
JOIN tblUserPost p ON p.IsDeleted IS NOT TRUE AND p.isHide IS NOT TRUE
JOIN tblUser o ON o.UserId = p.UserId
LEFT JOIN tblSavedPost sp ON p_issaved AND sp.UserPostId = p.UserPostId AND sp.UserId = p_userid
    AND sp.IsDeleted IS NOT TRUE
WHERE strpos(lower(concat(p.PostTitle, ' ', p.PostMessage)), lower(COALESCE(p_searchtext, ''))) > 0
  AND CASE WHEN p_issaved THEN
        -- posts the user saved, for the user only: not drafts, authors shown and not blocked
        sp.SavedPostId IS NOT NULL AND v.id = p_userid AND p.isDraft IS NOT TRUE
        AND (o.UserId = v.id OR (o.IsDeleted IS NOT TRUE AND o.IsBlock IS NOT TRUE AND o.IsInvisible IS NOT TRUE
             AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = o.UserId AND b.BlockedUserId = v.id)
                                                               OR (b.UserId = v.id AND b.BlockedUserId = o.UserId))))
      ELSE
        -- the user's own posts: all of them for the user, the visible ones for others
        p.UserId = p_userid
        AND (o.UserId = v.id OR (p.isDraft IS NOT TRUE AND p.IsPublish IS TRUE
             AND o.IsDeleted IS NOT TRUE AND o.IsBlock IS NOT TRUE AND o.IsInvisible IS NOT TRUE
             AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = o.UserId AND b.BlockedUserId = v.id)
                                                               OR (b.UserId = v.id AND b.BlockedUserId = o.UserId))
             AND ((p.IsPrivate IS NOT TRUE
                   AND NOT EXISTS (SELECT 1 FROM tblSetting st WHERE st.UserId = o.UserId AND st.ProtectMyPosts IS TRUE))
                  OR EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend AND f.IsDeleted IS NOT TRUE
                             AND ((f.UserId = o.UserId AND f.FollowByUserId = v.id)
                               OR (f.UserId = v.id AND f.FollowByUserId = o.UserId))))))
      END
ORDER BY COALESCE(sp.UpdatedDate, sp.CreatedDate, p.CreatedDate) DESC NULLS LAST, p.UserPostId DESC
OFFSET (GREATEST(p_pageno, 1) - 1) * p_pagesize LIMIT p_pagesize
$$;

-- usp_GetUserFeedsByUserIdSelfV2: a page of the user's own posts (drafts and private ones
-- included) or, with isSaved, of the posts the user saved.
CREATE OR REPLACE FUNCTION usp_GetUserFeedsByUserIdSelfV2(p_userid bigint, p_searchtext text,
    p_issaved boolean, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "PostMessage" text,
    "FileType" integer, "mylikeStatus" boolean, "mySaveStatus" boolean, "LikeCount" bigint,
    "CommentCount" bigint, "ReportedCount" bigint, "ViewCount" bigint, "FirstName" text,
    "LastName" text, "ProfileImage" text, "City" text, "State" text, "Country" text,
    "ZipCode" text, "UserName" text, "attachment" text, "taggeduser" text, "comment" text,
    "IsNotificationsOn" boolean, "IsFollowing" boolean, "UpdatedDate" text, "IsPublish" boolean,
    "IsPrivate" boolean, "IsDeleted" boolean, "IsHide" boolean, "DepartmentId" integer,
    "UserType" integer, "RequestStatus" integer, "Url" text, "Departments" text,
    "Categories" text, "isSavedFromChat" boolean, "videoDuration" text, "FileUrl" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_GetUserFeedsByUserIdOtherV2(p_userid, p_userid, p_searchtext, p_issaved, p_pagesize, p_pageno)
$$;

-- usp_GetUserFeedsByUserIdOther: the same page as usp_GetUserFeedsByUserIdOtherV2, in the
-- shape of UserFeedsByUserIdResponse (first attachment of each post, draft flag).
CREATE OR REPLACE FUNCTION usp_GetUserFeedsByUserIdOther(p_userid bigint, p_senderid bigint,
    p_searchtext text, p_issaved boolean, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserName" text, "PostTitle" text, "PostMessage" text,
    "AttachmentId" bigint, "AttachmentUrl" text, "Url" text, "AttachmentType" integer,
    "IsDraft" boolean, "UserId" bigint, "mySaveStatus" boolean, "IsPrivate" boolean,
    "LikeCount" bigint, "ViewCount" bigint, "CommentCount" bigint, "Categories" text,
    "Departments" text, "isSavedFromChat" boolean)
LANGUAGE sql STABLE AS $$
SELECT f."UserPostId", f."UserName", f."PostTitle", f."PostMessage",
    COALESCE(a.UserPostAttachmentId, 0), COALESCE(a.AttachmentUrl, f."FileUrl", ''), f."Url",
    COALESCE(a.AttachmentType, f."FileType"), COALESCE(p.isDraft, false), f."UserId",
    f."mySaveStatus", f."IsPrivate", f."LikeCount", f."ViewCount", f."CommentCount",
    f."Categories", f."Departments", f."isSavedFromChat"
FROM usp_GetUserFeedsByUserIdOtherV2(p_userid, p_senderid, p_searchtext, p_issaved, p_pagesize, p_pageno)
     WITH ORDINALITY f
JOIN tblUserPost p ON p.UserPostId = f."UserPostId"
LEFT JOIN LATERAL (SELECT * FROM tblUserPostAttachment x WHERE x.UserPostId = f."UserPostId"
                   AND x.isDeleted IS NOT TRUE ORDER BY x.UserPostAttachmentId LIMIT 1) a ON true
ORDER BY f.ordinality
$$;

-- usp_GetUserFeedsByUserIdSelf: a page of the user's own posts (drafts and private ones
-- included) or, with isSaved, of the posts the user saved.
CREATE OR REPLACE FUNCTION usp_GetUserFeedsByUserIdSelf(p_userid bigint, p_searchtext text,
    p_issaved boolean, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserName" text, "PostTitle" text, "PostMessage" text,
    "AttachmentId" bigint, "AttachmentUrl" text, "Url" text, "AttachmentType" integer,
    "IsDraft" boolean, "UserId" bigint, "mySaveStatus" boolean, "IsPrivate" boolean,
    "LikeCount" bigint, "ViewCount" bigint, "CommentCount" bigint, "Categories" text,
    "Departments" text, "isSavedFromChat" boolean)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_GetUserFeedsByUserIdOther(p_userid, p_userid, p_searchtext, p_issaved, p_pagesize, p_pageno)
$$;

-- usp_GetUserFeedsByUserId: for chat, a page of the user's own posts without drafts or, with
-- isSaved, of the posts the user saved.
CREATE OR REPLACE FUNCTION usp_GetUserFeedsByUserId(p_userid bigint, p_searchtext text,
    p_issaved boolean, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserName" text, "PostTitle" text, "PostMessage" text,
    "AttachmentId" bigint, "AttachmentUrl" text, "Url" text, "AttachmentType" integer,
    "IsDraft" boolean, "UserId" bigint, "mySaveStatus" boolean, "IsPrivate" boolean,
    "LikeCount" bigint, "ViewCount" bigint, "CommentCount" bigint, "Categories" text,
    "Departments" text, "isSavedFromChat" boolean)
LANGUAGE sql STABLE AS $$
SELECT f."UserPostId", f."UserName", f."PostTitle", f."PostMessage", f."AttachmentId",
    f."AttachmentUrl", f."Url", f."AttachmentType", f."IsDraft", f."UserId", f."mySaveStatus",
    f."IsPrivate", f."LikeCount", f."ViewCount", f."CommentCount", f."Categories",
    f."Departments", f."isSavedFromChat"
FROM usp_GetUserFeedsByUserIdOther(p_userid, p_userid, p_searchtext, p_issaved, 2147483647, 1)
     WITH ORDINALITY f
WHERE NOT f."IsDraft"
ORDER BY f.ordinality
OFFSET (GREATEST(p_pageno, 1) - 1) * p_pagesize LIMIT p_pagesize
$$;

-- FollowListPage: a page of the accepted followers of p_userid (p_followers) or of the users it
-- follows, as p_senderid sees them (IsFriend and RequestStatus of p_senderid towards each); empty
-- when p_userid is hidden or the two have blocked each other; users blocked with either of them
-- are left out.
CREATE OR REPLACE FUNCTION FollowListPage(p_userid bigint, p_senderid bigint,
    p_searchtext text, p_pagesize integer, p_pageno integer, p_followers boolean)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "zipCode" text, "IsProfessional" boolean, "IsFriend" boolean, "RequestStatus" integer,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT x.UserId, COALESCE(x.ProfileImage, ''), COALESCE(x.UserName, ''), COALESCE(x.FirstName, ''),
    COALESCE(x.LastName, ''), COALESCE(x.EmailId, ''), COALESCE(x.City, ''), COALESCE(x.State, ''),
    COALESCE(x.Country, ''), COALESCE(x.SocialId, ''), COALESCE(x.ZipCode, ''),
    COALESCE(x.UserType = 1, false),
    EXISTS (SELECT 1 FROM tblFollow g WHERE g.IsFriend AND g.IsDeleted IS NOT TRUE
            AND ((g.UserId = x.UserId AND g.FollowByUserId = p_senderid)
              OR (g.UserId = p_senderid AND g.FollowByUserId = x.UserId))),
    COALESCE((SELECT CASE WHEN g.IsFriend THEN 2 ELSE 1 END FROM tblFollow g
              WHERE g.UserId = x.UserId AND g.FollowByUserId = p_senderid AND g.IsDeleted IS NOT TRUE
              ORDER BY g.IsFriend DESC LIMIT 1), 0),
    COALESCE((SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId",
                  xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
              FROM tblUserDepartment d WHERE d.UserId = x.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0), '')
FROM tblUser u
JOIN tblFollow f ON (CASE WHEN p_followers THEN f.UserId ELSE f.FollowByUserId END) = u.UserId AND f.IsFriend AND f.IsDeleted IS NOT TRUE
JOIN tblUser x ON x.UserId = CASE WHEN p_followers THEN f.FollowByUserId ELSE f.UserId END
WHERE u.UserId = p_userid
  AND (u.UserId = p_senderid OR (u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE
       AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = u.UserId AND b.BlockedUserId = p_senderid)
                                                         OR (b.UserId = p_senderid AND b.BlockedUserId = u.UserId))))
  AND x.IsDeleted IS NOT TRUE AND x.IsBlock IS NOT TRUE AND x.IsInvisible IS NOT TRUE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = x.UserId AND b.BlockedUserId IN (p_userid, p_senderid))
                                                    OR (b.BlockedUserId = x.UserId AND b.UserId IN (p_userid, p_senderid)))
  AND strpos(lower(COALESCE(x.UserName, '')), lower(COALESCE(p_searchtext, ''))) > 0
ORDER BY f.CreatedDate DESC NULLS LAST, f.FollowId DESC
OFFSET (GREATEST(p_pageno, 1) - 1) * p_pagesize LIMIT p_pagesize
$$;

-- usp_GetFollowersListOther: the accepted followers of p_userid as p_senderid sees them.
CREATE OR REPLACE FUNCTION usp_GetFollowersListOther(p_userid bigint, p_senderid bigint,
    p_searchtext text, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "zipCode" text, "IsProfessional" boolean, "IsFriend" boolean, "RequestStatus" integer,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM FollowListPage(p_userid, p_senderid, p_searchtext, p_pagesize, p_pageno, true)
$$;

-- usp_GetFollowersListSelf: a page of the user's accepted followers (IsFriend and RequestStatus
-- of the user towards each).
CREATE OR REPLACE FUNCTION usp_GetFollowersListSelf(p_userid bigint, p_searchtext text,
    p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "zipCode" text, "IsProfessional" boolean, "IsFriend" boolean, "RequestStatus" integer,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_GetFollowersListOther(p_userid, p_userid, p_searchtext, p_pagesize, p_pageno)
$$;

-- usp_GetFollowingListOther: the users p_userid follows (accepted) as p_senderid sees them.
CREATE OR REPLACE FUNCTION usp_GetFollowingListOther(p_userid bigint, p_senderid bigint,
    p_searchtext text, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "zipCode" text, "IsProfessional" boolean, "IsFriend" boolean, "RequestStatus" integer,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM FollowListPage(p_userid, p_senderid, p_searchtext, p_pagesize, p_pageno, false)
$$;

-- usp_GetFollowingListSelf: a page of the users the user follows (accepted), with IsFriend and
-- RequestStatus of the user towards each.
CREATE OR REPLACE FUNCTION usp_GetFollowingListSelf(p_userid bigint, p_searchtext text,
    p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "EmailId" text, "City" text, "State" text, "Country" text, "SocialId" text,
    "zipCode" text, "IsProfessional" boolean, "IsFriend" boolean, "RequestStatus" integer,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_GetFollowingListOther(p_userid, p_userid, p_searchtext, p_pagesize, p_pageno)
$$;

-- usp_GetFacebookFriendsList: the users whose SocialId is among the Facebook ids the user gave
-- (tblFacebookFriend), shown and not blocked either way, with their device for a push.
CREATE OR REPLACE FUNCTION usp_GetFacebookFriendsList(p_userid bigint)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text,
    "State" text, "Country" text, "RequestStatus" integer, "Messaging" smallint,
    "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text, "DeviceToken" text,
    "DeviceType" integer)
LANGUAGE sql STABLE AS $$
SELECT x.UserId, x.ProfileImage, COALESCE(x.UserName, ''), COALESCE(x.FirstName, ''),
    COALESCE(x.LastName, ''), COALESCE(x.UserType = 1, false),
    EXISTS (SELECT 1 FROM tblFollow g WHERE g.IsFriend AND g.IsDeleted IS NOT TRUE
            AND ((g.UserId = x.UserId AND g.FollowByUserId = p_userid)
              OR (g.UserId = p_userid AND g.FollowByUserId = x.UserId))),
    x.ZipCode, x.City, x.State, x.Country,
    COALESCE((SELECT CASE WHEN g.IsFriend THEN 2 ELSE 1 END FROM tblFollow g
              WHERE g.UserId = x.UserId AND g.FollowByUserId = p_userid AND g.IsDeleted IS NOT TRUE
              ORDER BY g.IsFriend DESC LIMIT 1), 0),
    COALESCE(s.Messaging, 0)::smallint, COALESCE(s.PhotoTagging, 0)::smallint,
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d
              WHERE d.UserId = x.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId",
                xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = x.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    x.DeviceToken, COALESCE(x.DeviceType, 0)
FROM tblUser x
LEFT JOIN LATERAL (SELECT * FROM tblSetting st WHERE st.UserId = x.UserId ORDER BY st.SettingId LIMIT 1) s ON true
WHERE x.UserId <> p_userid
  AND x.SocialId IN (SELECT fb.FacebookId FROM tblFacebookFriend fb
                     WHERE fb.UserId = p_userid AND fb.IsDeleted IS NOT TRUE)
  AND x.IsDeleted IS NOT TRUE AND x.IsBlock IS NOT TRUE AND x.IsInvisible IS NOT TRUE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = x.UserId AND b.BlockedUserId = p_userid)
                                                    OR (b.UserId = p_userid AND b.BlockedUserId = x.UserId))
ORDER BY x.UserName, x.UserId
$$;

-- usp_GetNotificationList: a page of the user's notifications, newest first (rowNo counts from
-- 1 over all of them), without deleted ones and those from users blocked either way; IsFollow
-- and RequestStatus are the user's follow of the sender, IsProfessional is the sender's type.
CREATE OR REPLACE FUNCTION usp_GetNotificationList(p_userid bigint, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("rowNo" bigint, "pkId" bigint, "NotificationType" integer,
    "NotificationJson" text, "CreatedDate" text, "IsDeleted" boolean, "isRead" boolean,
    "IsProfessional" boolean, "IsFollow" boolean, "RequestStatus" integer, "UserId" bigint,
    "FollowByUserId" bigint)
LANGUAGE sql STABLE AS $$
SELECT * FROM (
    SELECT row_number() OVER (ORDER BY n.CreatedDate DESC NULLS LAST, n.pkId DESC) AS rn,
        n.pkId, COALESCE(n.NotificationType, 0), COALESCE(n.NotificationJson, '{}'),
        COALESCE(to_char(n.CreatedDate, 'YYYY-MM-DD HH24:MI:SS'), ''), COALESCE(n.IsDeleted, false),
        COALESCE(n.isRead, false), COALESCE(x.UserType = 1, false),
        EXISTS (SELECT 1 FROM tblFollow g WHERE g.UserId = n.senderId AND g.FollowByUserId = n.UserId
                AND g.IsFollow IS TRUE AND g.IsDeleted IS NOT TRUE),
        COALESCE((SELECT CASE WHEN g.IsFriend THEN 2 ELSE 1 END FROM tblFollow g
                  WHERE g.UserId = n.senderId AND g.FollowByUserId = n.UserId AND g.IsDeleted IS NOT TRUE
                  ORDER BY g.IsFriend DESC LIMIT 1), 0),
        n.UserId, COALESCE(n.senderId, 0)
    FROM tblNotification n
    LEFT JOIN tblUser x ON x.UserId = n.senderId
    WHERE n.UserId = p_userid AND n.IsDeleted IS NOT TRUE
      AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = n.senderId AND b.BlockedUserId = p_userid)
                                                        OR (b.UserId = p_userid AND b.BlockedUserId = n.senderId))
) t
WHERE t.rn > (GREATEST(p_pageno, 1) - 1)::bigint * p_pagesize AND t.rn <= GREATEST(p_pageno, 1)::bigint * p_pagesize
ORDER BY t.rn
$$;

-- usp_GetNotificationCount: one row of unread counts for the user: homeNotifications of type
-- p_notificationtype (the caller passes 3, new posts), otherNotifications of every other type,
-- chatNotifications (unread chat messages to the user, not deleted by the user), followCount
-- (follow requests and follows, types 1 and 8); no cloud settings are kept in the database.
CREATE OR REPLACE FUNCTION usp_GetNotificationCount(p_userid bigint, p_notificationtype integer)
RETURNS TABLE ("homeNotifications" integer, "otherNotifications" integer,
    "chatNotifications" integer, "followCount" integer, "cloudName" text, "cloudApiKey" text,
    "cloudSecretKey" text)
LANGUAGE sql STABLE AS $$
SELECT count(*) FILTER (WHERE n.NotificationType = p_notificationtype)::integer,
    count(*) FILTER (WHERE n.NotificationType IS DISTINCT FROM p_notificationtype)::integer,
    (SELECT count(*) FROM tblChat c WHERE c.receiverId = p_userid AND c.isRead IS NOT TRUE
        AND NOT EXISTS (SELECT 1 FROM tblDeletedChat dc WHERE dc.userId = p_userid AND dc.chatId = c.id))::integer,
    count(*) FILTER (WHERE n.NotificationType IN (1, 8))::integer,
    NULL::text, NULL::text, NULL::text
FROM tblNotification n
WHERE n.UserId = p_userid AND n.isRead IS NOT TRUE AND n.IsDeleted IS NOT TRUE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = n.senderId AND b.BlockedUserId = p_userid)
                                                    OR (b.UserId = p_userid AND b.BlockedUserId = n.senderId))
$$;

-- usp_BlockedUsers: a page of the users the user has blocked, most recent block first.
CREATE OR REPLACE FUNCTION usp_BlockedUsers(p_userid bigint, p_pageno integer, p_pagesize integer,
    p_searchtext text)
RETURNS TABLE ("UserId" bigint, "UserName" text, "ProfileImage" text, "IsProfessional" boolean,
    "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT x.UserId, COALESCE(x.UserName, ''), COALESCE(x.ProfileImage, ''), COALESCE(x.UserType = 1, false),
    COALESCE((SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId",
                  xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
              FROM tblUserDepartment d WHERE d.UserId = x.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0), '')
FROM tblBlockedUser b
JOIN tblUser x ON x.UserId = b.BlockedUserId
WHERE b.UserId = p_userid
  AND strpos(lower(COALESCE(x.UserName, '')), lower(COALESCE(p_searchtext, ''))) > 0
ORDER BY b.CreatedDate DESC NULLS LAST, b.BlockUserId DESC
OFFSET (GREATEST(p_pageno, 1) - 1) * p_pagesize LIMIT p_pagesize
$$;

-- usp_UpdateProfileImage: called after the user's ProfileImage was changed, with the OLD image:
-- the notifications the user sent carry the sender's image in their JSON ("ProfileImage":...),
-- so it is replaced there by the user's current image. Returns the number of rows updated.
CREATE OR REPLACE FUNCTION usp_UpdateProfileImage(p_userid bigint, p_profileimage text)
RETURNS integer
LANGUAGE sql AS $$
WITH img AS (
    SELECT '"ProfileImage":' || COALESCE(to_json(p_profileimage)::text, 'null') AS old_frag,
           '"ProfileImage":' || COALESCE(to_json(u.ProfileImage)::text, 'null') AS new_frag
    FROM tblUser u WHERE u.UserId = p_userid
), upd AS (
    UPDATE tblNotification n SET NotificationJson = replace(n.NotificationJson, img.old_frag, img.new_frag)
    FROM img
    WHERE n.senderId = p_userid AND img.old_frag <> img.new_frag
      AND strpos(n.NotificationJson, img.old_frag) > 0
    RETURNING 1
)
SELECT count(*)::integer FROM upd
$$;

-- Posts, the home feed, comments and replies

-- Posts, user pickers and comments (UserPostRepository, UserPostCommentRepository).
-- Readings shared by these functions, taken from how the C# code writes the tables:
--   tblFollow: UserId is followed by FollowByUserId; IsFriend (= IsFollow) true is an accepted
--     follow, false a pending request (protected account); removed rows are deleted, IsDeleted
--     stays false. "Friends" = an accepted follow either way (CommonMethods.GetUser).
--   RequestStatus (viewer -> other): 0 self, 4 viewer follows (accepted), 2 viewer's request
--     pending, 3 other's request to the viewer pending, 1 no connection (Add).
--   A post is gone when IsDeleted (deletePost) or IsActive false; isHide = hidden by an admin;
--     isDraft = saved draft; IsPublish false = not in feeds (e.g. a post made for chat only).
--   A user is gone when IsDeleted, IsBlock (admin), IsInvisible (DeleteProfile) or IsActive false.
--   Likes: tblPostLike isLiked and not isDelete; comments and replies: IsDeleted false and
--     IsActive true; saved: tblSavedPost not IsDeleted; views: tblPostView not isDelete.
--   Paging: pages start at 1 (0 is read as 1, as the repositories do).
--   Dates sent as strings use "yyyy-MM-dd HH:mm:ss" (as Notification.CreatedDate does).
--   The XML strings follow the parsers in UserPostRepository (TaggedUsers, Comments,
--   Categories, Departments).

-- usp_GetHomeScreenFeeds: one page of the home feed of @userId (UserFeedViewModel): the user's own
-- posts and the posts of the users whose follow the user has had accepted, newest first; drafts,
-- unpublished, deleted, admin-hidden posts, other users' private posts, and posts of gone or
-- blocked (either way) users are left out.
CREATE OR REPLACE FUNCTION usp_GetHomeScreenFeeds(p_userId bigint, p_page integer, p_rowsPerPage integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "PostMessage" text, "FileType" integer,
    "mylikeStatus" boolean, "mySaveStatus" boolean, "LikeCount" bigint, "CommentCount" bigint,
    "ReportedCount" bigint, "ViewCount" bigint, "FirstName" text, "LastName" text, "ProfileImage" text,
    "City" text, "State" text, "Country" text, "ZipCode" text, "UserName" text, "attachment" text,
    "taggeduser" text, "comment" text, "IsNotificationsOn" boolean, "IsFollowing" boolean,
    "UpdatedDate" text, "IsPublish" boolean, "IsPrivate" boolean, "IsDeleted" boolean, "IsHide" boolean,
    "DepartmentId" integer, "UserType" integer, "RequestStatus" integer, "Url" text, "Departments" text,
    "Categories" text, "isSavedFromChat" boolean, "videoDuration" text, "FileUrl" text)
LANGUAGE sql STABLE AS $$
SELECT p.UserPostId, p.UserId, p.PostTitle, p.PostMessage, COALESCE(p.FileType, 0),
    EXISTS (SELECT 1 FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.likeBy = p_userId AND l.isLiked AND NOT l.isDelete),
    s.SavedPostId IS NOT NULL,
    (SELECT count(*) FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.isLiked AND NOT l.isDelete),
    (SELECT count(*) FROM tblPostComment c WHERE c.UserPostId = p.UserPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE),
    (SELECT count(*) FROM tblReportOnPost r WHERE r.UserPostId = p.UserPostId AND r.IsDeleted IS NOT TRUE),
    (SELECT count(*) FROM tblPostView v WHERE v.UserPostId = p.UserPostId AND NOT v.isDelete),
    u.FirstName, u.LastName, u.ProfileImage, u.City, u.State, u.Country, u.ZipCode, u.UserName,
    COALESCE((SELECT a.AttachmentUrl FROM tblUserPostAttachment a WHERE a.UserPostId = p.UserPostId AND a.isDeleted IS NOT TRUE
              ORDER BY a.UserPostAttachmentId LIMIT 1), p.FileUrl, ''),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(t.fkUserId AS "userID",
                COALESCE(tu.UserName, '') AS "UserName", COALESCE(tu.UserType, 0) AS "UserType",
                COALESCE(tu.ProfileImage, '') AS "profileImage")) ORDER BY t.pkId))::text
       FROM tblPostTaggedUser t JOIN tblUser tu ON tu.UserId = t.fkUserId
      WHERE t.fkUserPostId = p.UserPostId AND t.isDeleted IS NOT TRUE AND t.isActive IS NOT FALSE
        AND tu.IsDeleted IS NOT TRUE AND tu.IsBlock IS NOT TRUE AND tu.IsInvisible IS NOT TRUE AND tu.IsActive IS NOT FALSE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = tu.UserId)
                                                         OR (b.UserId = tu.UserId AND b.BlockedUserId = p_userId))
      HAVING count(*) > 0),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(c.CommentId AS "CommentId",
                c.CommentByUserId AS "userID", to_char(c.CreatedDate, 'YYYY-MM-DD HH24:MI:SS') AS "CreatedDate",
                COALESCE(c.CommentText, '') AS "CommentText", COALESCE(cu.UserName, '') AS "UserName",
                COALESCE(cu.ProfileImage, '') AS "profileImage")) ORDER BY c.CreatedDate, c.CommentId))::text
       FROM tblPostComment c JOIN tblUser cu ON cu.UserId = c.CommentByUserId
      WHERE c.UserPostId = p.UserPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE
        AND cu.IsDeleted IS NOT TRUE AND cu.IsBlock IS NOT TRUE AND cu.IsInvisible IS NOT TRUE AND cu.IsActive IS NOT FALSE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = cu.UserId)
                                                         OR (b.UserId = cu.UserId AND b.BlockedUserId = p_userId))
      HAVING count(*) > 0),
    COALESCE(f.IsNotificationsOn, false), COALESCE(f.IsFriend, false),
    to_char(p.UpdatedDate, 'YYYY-MM-DD HH24:MI:SS'),
    COALESCE(p.IsPublish, false), COALESCE(p.IsPrivate, false), COALESCE(p.IsDeleted, false), COALESCE(p.isHide, false),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = p.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    COALESCE(u.UserType, 0),
    CASE WHEN p.UserId = p_userId THEN 0 WHEN f.IsFriend THEN 4 ELSE 2 END,
    p.Url,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = p.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    (SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId", xmlelement(name "PostCategoryId", pc.PostCategoryId)) ORDER BY pc.CategoryId))::text
       FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE AND pc.PostCategoryId IS NOT NULL HAVING count(*) > 0),
    COALESCE(s.IsSavedFromChat, false), p.videoDuration, p.FileUrl
FROM tblUserPost p
JOIN tblUser u ON u.UserId = p.UserId
LEFT JOIN LATERAL (SELECT fo.IsFriend, fo.IsNotificationsOn FROM tblFollow fo
                    WHERE fo.UserId = p.UserId AND fo.FollowByUserId = p_userId AND fo.IsDeleted IS NOT TRUE
                    ORDER BY fo.IsFriend DESC NULLS LAST LIMIT 1) f ON true
LEFT JOIN LATERAL (SELECT sp.SavedPostId, sp.IsSavedFromChat FROM tblSavedPost sp
                    WHERE sp.UserPostId = p.UserPostId AND sp.UserId = p_userId AND sp.IsDeleted IS NOT TRUE
                    ORDER BY sp.SavedPostId DESC LIMIT 1) s ON true
WHERE p.IsDeleted IS NOT TRUE AND p.IsActive IS NOT FALSE AND p.isDraft IS NOT TRUE
  AND p.IsPublish IS NOT FALSE AND p.isHide IS NOT TRUE
  AND (p.UserId = p_userId
       OR (f.IsFriend IS TRUE AND p.IsPrivate IS NOT TRUE
           AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
           AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                            WHERE (b.UserId = p_userId AND b.BlockedUserId = p.UserId)
                               OR (b.UserId = p.UserId AND b.BlockedUserId = p_userId))))
ORDER BY p.CreatedDate DESC NULLS LAST, p.UserPostId DESC
LIMIT p_rowsPerPage OFFSET (GREATEST(p_page, 1) - 1) * p_rowsPerPage
$$;

-- usp_GetUserFeedDetail: the post @UserPostId as seen by @UserId (PostDetailResponse), or no row
-- when it is deleted, or (for another viewer) a draft, or its author is gone or blocked either way.
-- Private, hidden and unpublished posts come back with their flags: the controller decides.
CREATE OR REPLACE FUNCTION usp_GetUserFeedDetail(p_userPostId bigint, p_userId bigint)
RETURNS TABLE ("IsSaved" boolean, "UserPostId" bigint, "UserId" bigint, "PostTitle" text, "PostMessage" text,
    "FileType" integer, "mylikeStatus" boolean, "mySaveStatus" boolean, "LikeCount" bigint, "CommentCount" bigint,
    "ReportedCount" bigint, "ViewCount" bigint, "UserType" integer, "FirstName" text, "LastName" text,
    "ProfileImage" text, "City" text, "State" text, "Country" text, "ZipCode" text, "UserName" text,
    "attachment" text, "updateddate" text, "IsNotificationsOn" boolean, "IsFollowing" boolean,
    "IsPublish" boolean, "IsPrivate" boolean, "IsDeleted" boolean, "IsHide" boolean, "DepartmentId" integer,
    "RequestStatus" integer, "Url" text, "Departments" text, "Categories" text, "comment" text,
    "taggeduser" text, "isSavedFromChat" boolean, "videoDuration" text)
LANGUAGE sql STABLE AS $$
SELECT s.SavedPostId IS NOT NULL, p.UserPostId, p.UserId, p.PostTitle, p.PostMessage, COALESCE(p.FileType, 0),
    EXISTS (SELECT 1 FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.likeBy = p_userId AND l.isLiked AND NOT l.isDelete),
    s.SavedPostId IS NOT NULL,
    (SELECT count(*) FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.isLiked AND NOT l.isDelete),
    (SELECT count(*) FROM tblPostComment c WHERE c.UserPostId = p.UserPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE),
    (SELECT count(*) FROM tblReportOnPost r WHERE r.UserPostId = p.UserPostId AND r.IsDeleted IS NOT TRUE),
    (SELECT count(*) FROM tblPostView v WHERE v.UserPostId = p.UserPostId AND NOT v.isDelete),
    COALESCE(u.UserType, 0), u.FirstName, u.LastName, u.ProfileImage, u.City, u.State, u.Country, u.ZipCode, u.UserName,
    COALESCE((SELECT a.AttachmentUrl FROM tblUserPostAttachment a WHERE a.UserPostId = p.UserPostId AND a.isDeleted IS NOT TRUE
              ORDER BY a.UserPostAttachmentId LIMIT 1), p.FileUrl, ''),
    to_char(p.UpdatedDate, 'YYYY-MM-DD HH24:MI:SS'),
    COALESCE(f.IsNotificationsOn, false), COALESCE(f.IsFriend, false),
    COALESCE(p.IsPublish, false), COALESCE(p.IsPrivate, false), COALESCE(p.IsDeleted, false), COALESCE(p.isHide, false),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = p.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    CASE WHEN p.UserId = p_userId THEN 0
         WHEN f.IsFriend THEN 4
         WHEN f.found THEN 2
         WHEN EXISTS (SELECT 1 FROM tblFollow r WHERE r.UserId = p_userId AND r.FollowByUserId = p.UserId
                         AND r.IsDeleted IS NOT TRUE AND r.IsFriend IS NOT TRUE) THEN 3
         ELSE 1 END,
    p.Url,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = p.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    (SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId", xmlelement(name "PostCategoryId", pc.PostCategoryId)) ORDER BY pc.CategoryId))::text
       FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE AND pc.PostCategoryId IS NOT NULL HAVING count(*) > 0),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(c.CommentId AS "CommentId",
                c.CommentByUserId AS "userID", to_char(c.CreatedDate, 'YYYY-MM-DD HH24:MI:SS') AS "CreatedDate",
                COALESCE(c.CommentText, '') AS "CommentText", COALESCE(cu.UserName, '') AS "UserName",
                COALESCE(cu.ProfileImage, '') AS "profileImage")) ORDER BY c.CreatedDate, c.CommentId))::text
       FROM tblPostComment c JOIN tblUser cu ON cu.UserId = c.CommentByUserId
      WHERE c.UserPostId = p.UserPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE
        AND cu.IsDeleted IS NOT TRUE AND cu.IsBlock IS NOT TRUE AND cu.IsInvisible IS NOT TRUE AND cu.IsActive IS NOT FALSE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = cu.UserId)
                                                         OR (b.UserId = cu.UserId AND b.BlockedUserId = p_userId))
      HAVING count(*) > 0),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row", xmlforest(t.fkUserId AS "userID",
                COALESCE(tu.UserName, '') AS "UserName", COALESCE(tu.UserType, 0) AS "UserType",
                COALESCE(tu.ProfileImage, '') AS "profileImage")) ORDER BY t.pkId))::text
       FROM tblPostTaggedUser t JOIN tblUser tu ON tu.UserId = t.fkUserId
      WHERE t.fkUserPostId = p.UserPostId AND t.isDeleted IS NOT TRUE AND t.isActive IS NOT FALSE
        AND tu.IsDeleted IS NOT TRUE AND tu.IsBlock IS NOT TRUE AND tu.IsInvisible IS NOT TRUE AND tu.IsActive IS NOT FALSE
        AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = tu.UserId)
                                                         OR (b.UserId = tu.UserId AND b.BlockedUserId = p_userId))
      HAVING count(*) > 0),
    COALESCE(s.IsSavedFromChat, false), p.videoDuration
FROM tblUserPost p
JOIN tblUser u ON u.UserId = p.UserId
LEFT JOIN LATERAL (SELECT true AS found, fo.IsFriend, fo.IsNotificationsOn FROM tblFollow fo
                    WHERE fo.UserId = p.UserId AND fo.FollowByUserId = p_userId AND fo.IsDeleted IS NOT TRUE
                    ORDER BY fo.IsFriend DESC NULLS LAST LIMIT 1) f ON true
LEFT JOIN LATERAL (SELECT sp.SavedPostId, sp.IsSavedFromChat FROM tblSavedPost sp
                    WHERE sp.UserPostId = p.UserPostId AND sp.UserId = p_userId AND sp.IsDeleted IS NOT TRUE
                    ORDER BY sp.SavedPostId DESC LIMIT 1) s ON true
WHERE p.UserPostId = p_userPostId AND p.IsDeleted IS NOT TRUE AND p.IsActive IS NOT FALSE
  AND (p.UserId = p_userId
       OR (p.isDraft IS NOT TRUE
           AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
           AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                            WHERE (b.UserId = p_userId AND b.BlockedUserId = p.UserId)
                               OR (b.UserId = p.UserId AND b.BlockedUserId = p_userId))))
$$;

-- usp_GetUsersList: one page of the users @userId can tag (ResponseTaggedUsers): the user's friends
-- (an accepted follow either way) whose user name or name contains @SearchText, by user name;
-- gone and blocked (either way) users left out.
CREATE OR REPLACE FUNCTION usp_GetUsersList(p_userId bigint, p_searchText text, p_pageSize integer, p_pageNo integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text, "LastName" text,
    "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text, "Country" text,
    "RequestStatus" integer, "Messaging" smallint, "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT u.UserId, u.ProfileImage, COALESCE(u.UserName, ''), COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''),
    COALESCE(u.UserType, 0) = 1, true, u.ZipCode, u.City, u.State, u.Country,
    CASE WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userId AND f.IsDeleted IS NOT TRUE AND f.IsFriend) THEN 4
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userId AND f.IsDeleted IS NOT TRUE) THEN 2
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p_userId AND f.FollowByUserId = u.UserId AND f.IsDeleted IS NOT TRUE AND f.IsFriend IS NOT TRUE) THEN 3
         ELSE 1 END,
    COALESCE(st.Messaging, 0::smallint), COALESCE(st.PhotoTagging, 0::smallint),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0)
FROM tblUser u
LEFT JOIN LATERAL (SELECT se.Messaging, se.PhotoTagging FROM tblSetting se WHERE se.UserId = u.UserId ORDER BY se.SettingId LIMIT 1) st ON true
WHERE u.UserId <> p_userId
  AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
  AND EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend AND f.IsDeleted IS NOT TRUE
               AND ((f.UserId = u.UserId AND f.FollowByUserId = p_userId) OR (f.UserId = p_userId AND f.FollowByUserId = u.UserId)))
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = u.UserId)
                                                   OR (b.UserId = u.UserId AND b.BlockedUserId = p_userId))
  AND strpos(lower(concat_ws(' ', u.UserName, u.FirstName, u.LastName, u.FirstName || ' ' || u.LastName)),
             lower(btrim(COALESCE(p_searchText, '')))) > 0
ORDER BY lower(u.UserName), u.UserId
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- usp_GetChatUsersList: one page of the users @userId can start a chat with (ResponseTaggedUsers):
-- as usp_GetUsersList, less the users whose Messaging setting is "no one" (0).
CREATE OR REPLACE FUNCTION usp_GetChatUsersList(p_userId bigint, p_searchText text, p_pageSize integer, p_pageNo integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text, "LastName" text,
    "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text, "Country" text,
    "RequestStatus" integer, "Messaging" smallint, "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT x.* FROM usp_GetUsersList(p_userId, p_searchText, 2147483647, 1) x
WHERE x."Messaging" <> 0
ORDER BY lower(x."UserName"), x."UserId"
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- TaggedUserRow: the ResponseTaggedUsers row of user p_user, IsFriend and RequestStatus as seen by
-- p_userId; no row for a gone user, a user blocked either way with p_userId or a name not
-- containing p_searchText.
CREATE OR REPLACE FUNCTION TaggedUserRow(p_userId bigint, p_user bigint, p_searchText text)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text, "LastName" text,
    "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text, "Country" text,
    "RequestStatus" integer, "Messaging" smallint, "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT u.UserId, u.ProfileImage, COALESCE(u.UserName, ''), COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''),
    COALESCE(u.UserType, 0) = 1,
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend AND f.IsDeleted IS NOT TRUE
             AND ((f.UserId = u.UserId AND f.FollowByUserId = p_userId) OR (f.UserId = p_userId AND f.FollowByUserId = u.UserId))),
    u.ZipCode, u.City, u.State, u.Country,
    CASE WHEN u.UserId = p_userId THEN 0
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userId AND f.IsDeleted IS NOT TRUE AND f.IsFriend) THEN 4
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userId AND f.IsDeleted IS NOT TRUE) THEN 2
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p_userId AND f.FollowByUserId = u.UserId AND f.IsDeleted IS NOT TRUE AND f.IsFriend IS NOT TRUE) THEN 3
         ELSE 1 END,
    COALESCE(st.Messaging, 0::smallint), COALESCE(st.PhotoTagging, 0::smallint),
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE), 0)::integer,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId)) ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0)
FROM tblUser u
LEFT JOIN LATERAL (SELECT se.Messaging, se.PhotoTagging FROM tblSetting se WHERE se.UserId = u.UserId ORDER BY se.SettingId LIMIT 1) st ON true
WHERE u.UserId = p_user AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = u.UserId)
                                                   OR (b.UserId = u.UserId AND b.BlockedUserId = p_userId))
  AND strpos(lower(concat_ws(' ', u.UserName, u.FirstName, u.LastName, u.FirstName || ' ' || u.LastName)),
             lower(btrim(COALESCE(p_searchText, '')))) > 0
$$;

-- usp_GetFeedTaggedUsers: one page of the users tagged in post @UserPostId (ResponseTaggedUsers),
-- IsFriend and RequestStatus as seen by @UserId; gone users, users blocked either way with @UserId
-- and names not containing @searchText left out; in tagging order.
CREATE OR REPLACE FUNCTION usp_GetFeedTaggedUsers(p_userId bigint, p_userPostId bigint, p_pageSize integer, p_pageNo integer, p_searchText text)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text, "LastName" text,
    "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text, "Country" text,
    "RequestStatus" integer, "Messaging" smallint, "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT r.* FROM (SELECT t.fkUserId, min(t.pkId) AS pkId FROM tblPostTaggedUser t
       WHERE t.fkUserPostId = p_userPostId AND t.isDeleted IS NOT TRUE AND t.isActive IS NOT FALSE GROUP BY t.fkUserId) t
CROSS JOIN LATERAL TaggedUserRow(p_userId, t.fkUserId, p_searchText) r
ORDER BY t.pkId
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- usp_GetPostLikedUserList: one page of the users who like post @UserPostId (ResponseTaggedUsers),
-- IsFriend and RequestStatus as seen by @UserId; gone users, users blocked either way with @UserId
-- and names not containing @SearchText left out; latest like first.
CREATE OR REPLACE FUNCTION usp_GetPostLikedUserList(p_userPostId bigint, p_userId bigint, p_searchText text, p_pageSize integer, p_pageNo integer)
RETURNS TABLE ("UserId" bigint, "ProfileImage" text, "UserName" text, "FirstName" text, "LastName" text,
    "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text, "Country" text,
    "RequestStatus" integer, "Messaging" smallint, "PhotoTagging" smallint, "DepartmentId" integer, "Departments" text)
LANGUAGE sql STABLE AS $$
SELECT r.* FROM (SELECT l.likeBy, max(COALESCE(l.updatedDate, l.createdDate)) AS likedAt FROM tblPostLike l
       WHERE l.UserPostId = p_userPostId AND l.isLiked AND NOT l.isDelete GROUP BY l.likeBy) l
CROSS JOIN LATERAL TaggedUserRow(p_userId, l.likeBy, p_searchText) r
ORDER BY l.likedAt DESC NULLS LAST, r."UserId"
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- usp_GetPostSharable: post @UserPostId as a chat card (ResponsePostChat): title, message, its first
-- attachment (else FileUrl) and that file's type, the author; no row when deleted or admin-hidden.
-- Caption is the caller's (NULL here); unpublished (chat-only) posts are sharable.
CREATE OR REPLACE FUNCTION usp_GetPostSharable(p_userPostId bigint)
RETURNS TABLE ("Title" text, "Description" text, "MediaFile" text, "FileType" integer, "UserPostId" bigint,
    "UserName" text, "Caption" text, "UserId" bigint, "CreatedDate" text, "IsPublish" boolean)
LANGUAGE sql STABLE AS $$
SELECT p.PostTitle, p.PostMessage, COALESCE(a.AttachmentUrl, p.FileUrl, ''), COALESCE(a.AttachmentType, p.FileType, 0),
    p.UserPostId, u.UserName, NULL::text, COALESCE(p.UserId, 0), to_char(p.CreatedDate, 'YYYY-MM-DD HH24:MI:SS'),
    COALESCE(p.IsPublish, false)
FROM tblUserPost p
LEFT JOIN tblUser u ON u.UserId = p.UserId
LEFT JOIN LATERAL (SELECT at.AttachmentUrl, at.AttachmentType FROM tblUserPostAttachment at
                    WHERE at.UserPostId = p.UserPostId AND at.isDeleted IS NOT TRUE
                    ORDER BY at.UserPostAttachmentId LIMIT 1) a ON true
WHERE p.UserPostId = p_userPostId AND p.IsDeleted IS NOT TRUE AND p.IsActive IS NOT FALSE AND p.isHide IS NOT TRUE
$$;

-- usp_GetPostComments: one page of the comments on post @userPostId (ResponseComment), oldest first;
-- rowNo is the place in that order, totalCount the number of comments listed in all pages,
-- totalReply the comment's replies; comments of gone users or users blocked either way with
-- @UserId left out.
CREATE OR REPLACE FUNCTION usp_GetPostComments(p_userId bigint, p_userPostId bigint, p_pageSize integer, p_pageNo integer)
RETURNS TABLE ("rowNo" bigint, "CommentId" bigint, "UserPostId" bigint, "CommentByUserId" bigint, "CommentText" text,
    "userName" text, "ProfileImage" text, "CreatedDate" text, "totalReply" integer, "totalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT row_number() OVER w, c.CommentId, c.UserPostId, COALESCE(c.CommentByUserId, 0), COALESCE(c.CommentText, ''),
    COALESCE(u.UserName, ''), COALESCE(u.ProfileImage, ''), COALESCE(to_char(c.CreatedDate, 'YYYY-MM-DD HH24:MI:SS'), ''),
    (SELECT count(*) FROM tblPostCommentReply r JOIN tblUser ru ON ru.UserId = r.UserId
      WHERE r.CommentId = c.CommentId AND r.IsDeleted IS NOT TRUE AND r.IsActive IS NOT FALSE
        AND ru.IsDeleted IS NOT TRUE AND ru.IsBlock IS NOT TRUE AND ru.IsInvisible IS NOT TRUE AND ru.IsActive IS NOT FALSE)::integer,
    (count(*) OVER ())::integer
FROM tblPostComment c
JOIN tblUser u ON u.UserId = c.CommentByUserId
WHERE c.UserPostId = p_userPostId AND c.IsDeleted IS NOT TRUE AND c.IsActive IS NOT FALSE
  AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b WHERE (b.UserId = p_userId AND b.BlockedUserId = u.UserId)
                                                   OR (b.UserId = u.UserId AND b.BlockedUserId = p_userId))
WINDOW w AS (ORDER BY c.CreatedDate, c.CommentId)
ORDER BY c.CreatedDate, c.CommentId
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- usp_GetNewComments: the comments on post @userPostId from comment @commentId on (CommentId >=
-- @commentId, so an edited comment comes back itself; 0 gives all), as in usp_GetPostComments
-- (rowNo and totalCount over all the post's comments), no viewer, so no block filter.
CREATE OR REPLACE FUNCTION usp_GetNewComments(p_userPostId bigint, p_commentId bigint)
RETURNS TABLE ("rowNo" bigint, "CommentId" bigint, "UserPostId" bigint, "CommentByUserId" bigint, "CommentText" text,
    "userName" text, "ProfileImage" text, "CreatedDate" text, "totalReply" integer, "totalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT x.* FROM usp_GetPostComments(0, p_userPostId, 2147483647, 1) x
WHERE x."CommentId" >= COALESCE(p_commentId, 0)
ORDER BY x."rowNo"
$$;

-- usp_GetPostCommentReplies: one page of the replies to comment @commentId (ResponseCommentReplyList),
-- oldest first; rowNo is the place in that order, totalCount the number of replies; replies of
-- gone users left out.
CREATE OR REPLACE FUNCTION usp_GetPostCommentReplies(p_commentId bigint, p_pageSize integer, p_pageNo integer)
RETURNS TABLE ("rowNo" bigint, "CommentReplyId" bigint, "CommentId" bigint, "UserId" bigint, "ReplyText" text,
    "userName" text, "ProfileImage" text, "CreatedDate" text, "totalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT row_number() OVER w, r.CommentReplyId, COALESCE(r.CommentId, 0), COALESCE(r.UserId, 0), COALESCE(r.ReplyText, ''),
    COALESCE(u.UserName, ''), COALESCE(u.ProfileImage, ''), COALESCE(to_char(r.CreatedDate, 'YYYY-MM-DD HH24:MI:SS'), ''),
    (count(*) OVER ())::integer
FROM tblPostCommentReply r
JOIN tblUser u ON u.UserId = r.UserId
WHERE r.CommentId = p_commentId AND r.IsDeleted IS NOT TRUE AND r.IsActive IS NOT FALSE
  AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
WINDOW w AS (ORDER BY r.CreatedDate, r.CommentReplyId)
ORDER BY r.CreatedDate, r.CommentReplyId
LIMIT p_pageSize OFFSET (GREATEST(p_pageNo, 1) - 1) * p_pageSize
$$;

-- usp_GetNewCommentReplies: the replies to comment @commentId from reply @commentReplyId on
-- (CommentReplyId >= @commentReplyId; 0 gives all), as in usp_GetPostCommentReplies.
CREATE OR REPLACE FUNCTION usp_GetNewCommentReplies(p_commentId bigint, p_commentReplyId bigint)
RETURNS TABLE ("rowNo" bigint, "CommentReplyId" bigint, "CommentId" bigint, "UserId" bigint, "ReplyText" text,
    "userName" text, "ProfileImage" text, "CreatedDate" text, "totalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT x.* FROM usp_GetPostCommentReplies(p_commentId, 2147483647, 1) x
WHERE x."CommentReplyId" >= COALESCE(p_commentReplyId, 0)
ORDER BY x."rowNo"
$$;

-- Discover and search

-- Discover and search procedures (SignUpRepository, SearchRepository).
-- Shared reading of the tables, as the C# code writes them:
--   a visible user: IsDeleted, IsBlock (admin block) and IsInvisible (DeleteProfile) not true, IsActive not false;
--   blocked either way: a tblBlockedUser row in either direction between the asking user and the other;
--   tblFollow: UserId is followed by FollowByUserId; IsFollow true = following, false = request pending;
--   RequestStatus: 4 following, 2 my request pending, 3 their request to me pending, 1 no connection (Add);
--   a visible post: published (IsPublish), not a draft, not hidden, not deleted, active, not private, and
--   its owner's posts not protected (tblSetting.ProtectMyPosts) unless the asking user follows the owner;
--   showFbUser = 1: only the asking user's Facebook friends (tblFacebookFriend.FacebookId = tblUser.SocialId);
--   pages are 1-based (pageNo below 1 gives the first page).
-- XML columns are read by the callers with XDocument: Departments <Departments><DepartmentId><DepartmentId>n,
-- Categories <Categories><CategoryId><PostCategoryId>n, comment and taggeduser <parentNode><row>...

-- usp_GetDiscoverUserList: other visible users, not blocked either way (only Facebook friends when
-- showFbUser = 1), each with its latest visible post; nearest first (km) when location is enabled.
CREATE OR REPLACE FUNCTION usp_GetDiscoverUserList(p_userid bigint, p_pagesize integer, p_pageno integer,
    p_showfbuser integer, p_islocationenabled boolean, p_currentlat text, p_currentlng text)
RETURNS TABLE ("UserId" bigint, "UserType" integer, "AttachmentType" integer, "FirstName" text, "LastName" text,
    "EmailId" text, "ProfileImage" text, "zipCode" text, "PostTitle" text, "PostMessage" text, "AttachmentUrl" text,
    "City" text, "State" text, "Country" text, "Speciality" text, "OtherSpeciality" text, "IsFBFriend" boolean,
    "IsFriend" boolean, "RequestStatus" integer, "DepartmentId" integer, "Departments" text,
    "ProtectMyPosts" boolean, "distance" numeric)
LANGUAGE sql STABLE AS $$
WITH me AS (
    SELECT CASE WHEN p_currentlat ~ '^\s*[-+]?[0-9]+(\.[0-9]+)?\s*$' THEN p_currentlat::float8 END AS lat,
           CASE WHEN p_currentlng ~ '^\s*[-+]?[0-9]+(\.[0-9]+)?\s*$' THEN p_currentlng::float8 END AS lng
), u AS (
    SELECT u.*,
        EXISTS (SELECT 1 FROM tblFacebookFriend f WHERE f.UserId = p_userid AND f.IsDeleted IS NOT TRUE
                AND f.FacebookId = u.SocialId AND u.SocialId <> '') AS isfb,
        EXISTS (SELECT 1 FROM tblSetting s WHERE s.UserId = u.UserId AND s.ProtectMyPosts IS TRUE) AS protect,
        (SELECT f.IsFollow IS TRUE FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userid
            AND f.IsDeleted IS NOT TRUE ORDER BY f.IsFollow IS TRUE DESC LIMIT 1) AS ifollow,
        EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p_userid AND f.FollowByUserId = u.UserId
            AND f.IsDeleted IS NOT TRUE AND f.IsFollow IS NOT TRUE) AS theyrequest,
        CASE WHEN p_islocationenabled AND me.lat IS NOT NULL AND me.lng IS NOT NULL
              AND u.latitude ~ '^\s*[-+]?[0-9]+(\.[0-9]+)?\s*$' AND u.longitude ~ '^\s*[-+]?[0-9]+(\.[0-9]+)?\s*$'
            THEN 6371.0 * 2 * asin(least(1.0, sqrt(
                power(sin(radians(u.latitude::float8 - me.lat) / 2), 2)
                + cos(radians(me.lat)) * cos(radians(u.latitude::float8))
                  * power(sin(radians(u.longitude::float8 - me.lng) / 2), 2))))
        END AS km
    FROM tblUser u CROSS JOIN me
    WHERE u.UserId <> p_userid
      AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
      AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                      WHERE (b.UserId = p_userid AND b.BlockedUserId = u.UserId)
                         OR (b.UserId = u.UserId AND b.BlockedUserId = p_userid))
)
SELECT u.UserId, COALESCE(u.UserType, 0), COALESCE(lp.FileType, 0), COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''),
    COALESCE(u.EmailId, ''), COALESCE(u.ProfileImage, ''), COALESCE(u.ZipCode, ''),
    COALESCE(lp.PostTitle, ''), COALESCE(lp.PostMessage, ''), COALESCE(lp.FileUrl, ''),
    COALESCE(u.City, ''), COALESCE(u.State, ''), COALESCE(u.Country, ''), COALESCE(u.Speciality, ''),
    COALESCE(u.OtherSpeciality, ''), u.isfb,
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend IS TRUE AND f.IsDeleted IS NOT TRUE
            AND ((f.UserId = u.UserId AND f.FollowByUserId = p_userid) OR (f.UserId = p_userid AND f.FollowByUserId = u.UserId))),
    CASE WHEN u.ifollow THEN 4 WHEN u.ifollow IS NOT NULL THEN 2 WHEN u.theyrequest THEN 3 ELSE 1 END,
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE)::integer, 0),
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId))
            ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    u.protect,
    COALESCE(round(u.km::numeric, 2), 0)
FROM u
LEFT JOIN LATERAL (
    SELECT p.PostTitle, p.PostMessage, p.FileType,
           COALESCE(NULLIF(p.FileUrl, ''), (SELECT a.AttachmentUrl FROM tblUserPostAttachment a
               WHERE a.UserPostId = p.UserPostId AND a.isDeleted IS NOT TRUE ORDER BY a.UserPostAttachmentId LIMIT 1)) AS FileUrl
    FROM tblUserPost p
    WHERE p.UserId = u.UserId AND p.IsPublish IS TRUE AND p.isDraft IS NOT TRUE AND p.isHide IS NOT TRUE
      AND p.IsDeleted IS NOT TRUE AND p.IsActive IS NOT FALSE AND p.IsPrivate IS NOT TRUE
      AND (NOT u.protect OR u.ifollow IS TRUE)
    ORDER BY p.CreatedDate DESC NULLS LAST, p.UserPostId DESC LIMIT 1
) lp ON true
WHERE (p_showfbuser IS DISTINCT FROM 1 OR u.isfb)
ORDER BY u.km ASC NULLS LAST, u.UserId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_SearchUserPost: visible posts of other visible users, not blocked either way (only Facebook friends'
-- posts when ShowFbUser = 1), whose title, message or owner's user name contains the search text (all when
-- empty) and that have one of the given categories (comma list of PostCategoryId; all when empty); newest first.
CREATE OR REPLACE FUNCTION usp_SearchUserPost(p_userid bigint, p_searchtext text, p_showfbuser integer,
    p_category text, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "UserName" text, "PostMessage" text,
    "LikeCount" bigint, "CommentCount" bigint, "ViewCount" bigint, "AttachmentUrl" text, "AttachmentType" integer,
    "UserType" integer, "Categories" text, "videoDuration" text)
LANGUAGE sql STABLE AS $$
SELECT p.UserPostId, p.UserId, COALESCE(p.PostTitle, ''), COALESCE(u.UserName, ''), COALESCE(p.PostMessage, ''),
    COALESCE(p.LikeCount, 0), COALESCE(p.CommentCount, 0), COALESCE(p.ViewCount, 0),
    COALESCE(NULLIF(p.FileUrl, ''), (SELECT a.AttachmentUrl FROM tblUserPostAttachment a
        WHERE a.UserPostId = p.UserPostId AND a.isDeleted IS NOT TRUE ORDER BY a.UserPostAttachmentId LIMIT 1), ''),
    COALESCE(p.FileType, 0), COALESCE(u.UserType, 0),
    (SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId", xmlelement(name "PostCategoryId", pc.PostCategoryId))
            ORDER BY pc.CategoryId))::text
       FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    COALESCE(p.videoDuration, '')
FROM tblUserPost p
JOIN tblUser u ON u.UserId = p.UserId
WHERE p.UserId <> p_userid
  AND p.IsPublish IS TRUE AND p.isDraft IS NOT TRUE AND p.isHide IS NOT TRUE AND p.IsDeleted IS NOT TRUE
  AND p.IsActive IS NOT FALSE AND p.IsPrivate IS NOT TRUE
  AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                  WHERE (b.UserId = p_userid AND b.BlockedUserId = u.UserId)
                     OR (b.UserId = u.UserId AND b.BlockedUserId = p_userid))
  AND (NOT EXISTS (SELECT 1 FROM tblSetting s WHERE s.UserId = u.UserId AND s.ProtectMyPosts IS TRUE)
       OR EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userid
                  AND f.IsFollow IS TRUE AND f.IsDeleted IS NOT TRUE))
  AND (p_showfbuser IS DISTINCT FROM 1
       OR EXISTS (SELECT 1 FROM tblFacebookFriend f WHERE f.UserId = p_userid AND f.IsDeleted IS NOT TRUE
                  AND f.FacebookId = u.SocialId AND u.SocialId <> ''))
  AND (COALESCE(trim(p_searchtext), '') = ''
       OR strpos(lower(COALESCE(p.PostTitle, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(p.PostMessage, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(u.UserName, '')), lower(trim(p_searchtext))) > 0)
  AND (COALESCE(p_category, '') = ''
       OR EXISTS (SELECT 1 FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE
                  AND pc.PostCategoryId::text = ANY (string_to_array(replace(p_category, ' ', ''), ','))))
ORDER BY p.CreatedDate DESC NULLS LAST, p.UserPostId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_SearchUserPost (ShowFbUser as a bool, from SearchRepository.GetSearchUserPost): the same rows.
CREATE OR REPLACE FUNCTION usp_SearchUserPost(p_userid bigint, p_searchtext text, p_showfbuser boolean,
    p_category text, p_pagesize integer, p_pageno integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "UserName" text, "PostMessage" text,
    "LikeCount" bigint, "CommentCount" bigint, "ViewCount" bigint, "AttachmentUrl" text, "AttachmentType" integer,
    "UserType" integer, "Categories" text, "videoDuration" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_SearchUserPost(p_userid, p_searchtext, p_showfbuser::integer, p_category, p_pagesize, p_pageno)
$$;

-- usp_GetDiscoverUserPosts: visible posts of other visible users, not blocked either way (only Facebook
-- friends' posts when showFbUser = 1), newest first.
CREATE OR REPLACE FUNCTION usp_GetDiscoverUserPosts(p_userid bigint, p_pagesize integer, p_pageno integer, p_showfbuser integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "UserName" text, "PostMessage" text,
    "LikeCount" bigint, "CommentCount" bigint, "ViewCount" bigint, "AttachmentUrl" text, "AttachmentType" integer,
    "UserType" integer, "Categories" text, "videoDuration" text)
LANGUAGE sql STABLE AS $$
SELECT * FROM usp_SearchUserPost(p_userid, NULL, p_showfbuser, NULL, p_pagesize, p_pageno)
$$;

-- usp_GetDiscoverUserPostsV2: the same posts as usp_GetDiscoverUserPosts, as feed rows (owner, my like,
-- save and follow state, latest 3 comments, tagged users, categories, departments).
CREATE OR REPLACE FUNCTION usp_GetDiscoverUserPostsV2(p_userid bigint, p_pagesize integer, p_pageno integer, p_showfbuser integer)
RETURNS TABLE ("UserPostId" bigint, "UserId" bigint, "PostTitle" text, "PostMessage" text, "FileType" integer,
    "mylikeStatus" boolean, "mySaveStatus" boolean, "LikeCount" bigint, "CommentCount" bigint, "ReportedCount" bigint,
    "ViewCount" bigint, "FirstName" text, "LastName" text, "ProfileImage" text, "City" text, "State" text,
    "Country" text, "ZipCode" text, "UserName" text, "attachment" text, "taggeduser" text, "comment" text,
    "IsNotificationsOn" boolean, "IsFollowing" boolean, "UpdatedDate" text, "IsPublish" boolean, "IsPrivate" boolean,
    "IsDeleted" boolean, "IsHide" boolean, "DepartmentId" integer, "UserType" integer, "RequestStatus" integer,
    "Url" text, "Departments" text, "Categories" text, "isSavedFromChat" boolean, "videoDuration" text, "FileUrl" text)
LANGUAGE sql STABLE AS $$
SELECT p.UserPostId, p.UserId, COALESCE(p.PostTitle, ''), COALESCE(p.PostMessage, ''), COALESCE(p.FileType, 0),
    EXISTS (SELECT 1 FROM tblPostLike l WHERE l.UserPostId = p.UserPostId AND l.likeBy = p_userid AND l.isLiked IS TRUE AND NOT l.isDelete),
    sv.UserPostId IS NOT NULL,
    COALESCE(p.LikeCount, 0), COALESCE(p.CommentCount, 0), COALESCE(p.ReportedCount, 0), COALESCE(p.ViewCount, 0),
    COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''), COALESCE(u.ProfileImage, ''), COALESCE(u.City, ''),
    COALESCE(u.State, ''), COALESCE(u.Country, ''), COALESCE(u.ZipCode, ''), COALESCE(u.UserName, ''),
    COALESCE(p.FileUrl, ''),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row",
                xmlelement(name "userID", tu.UserId), xmlelement(name "UserName", COALESCE(tu.UserName, '')),
                xmlelement(name "UserType", COALESCE(tu.UserType, 0)), xmlelement(name "profileImage", COALESCE(tu.ProfileImage, '')))
            ORDER BY t.pkId))::text
       FROM tblPostTaggedUser t JOIN tblUser tu ON tu.UserId = t.fkUserId
      WHERE t.fkUserPostId = p.UserPostId AND t.isDeleted IS NOT TRUE AND t.isActive IS NOT FALSE HAVING count(*) > 0),
    (SELECT xmlelement(name "parentNode", xmlagg(xmlelement(name "row",
                xmlelement(name "CommentId", c.CommentId), xmlelement(name "userID", c.CommentByUserId),
                xmlelement(name "CreatedDate", c.CreatedDate), xmlelement(name "CommentText", COALESCE(c.CommentText, '')),
                xmlelement(name "UserName", COALESCE(c.UserName, '')), xmlelement(name "profileImage", COALESCE(c.ProfileImage, '')))
            ORDER BY c.CreatedDate DESC, c.CommentId DESC))::text
       FROM (SELECT pc.CommentId, pc.CommentByUserId, COALESCE(pc.CreatedDate, pc.UpdatedDate, timestamp '1900-01-01') AS CreatedDate,
                    pc.CommentText, cu.UserName, cu.ProfileImage
               FROM tblPostComment pc JOIN tblUser cu ON cu.UserId = pc.CommentByUserId
              WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE AND pc.IsActive IS NOT FALSE
                AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                                WHERE (b.UserId = p_userid AND b.BlockedUserId = pc.CommentByUserId)
                                   OR (b.UserId = pc.CommentByUserId AND b.BlockedUserId = p_userid))
              ORDER BY pc.CreatedDate DESC NULLS LAST, pc.CommentId DESC LIMIT 3) c HAVING count(*) > 0),
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p.UserId AND f.FollowByUserId = p_userid
            AND f.IsDeleted IS NOT TRUE AND f.IsNotificationsOn IS TRUE),
    fw.ifollow IS TRUE,
    COALESCE(to_char(COALESCE(p.UpdatedDate, p.CreatedDate), 'YYYY-MM-DD"T"HH24:MI:SS.MS'), ''),
    COALESCE(p.IsPublish, false), false, false, false,
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE)::integer, 0),
    COALESCE(u.UserType, 0),
    CASE WHEN fw.ifollow THEN 4 WHEN fw.ifollow IS NOT NULL THEN 2
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p_userid AND f.FollowByUserId = p.UserId
                      AND f.IsDeleted IS NOT TRUE AND f.IsFollow IS NOT TRUE) THEN 3 ELSE 1 END,
    p.Url,
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId))
            ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    (SELECT xmlelement(name "Categories", xmlagg(xmlelement(name "CategoryId", xmlelement(name "PostCategoryId", pc.PostCategoryId))
            ORDER BY pc.CategoryId))::text
       FROM tblPostCategory pc WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    COALESCE(sv.IsSavedFromChat, false),
    COALESCE(p.videoDuration, ''),
    COALESCE(p.FileUrl, '')
FROM usp_SearchUserPost(p_userid, NULL, p_showfbuser, NULL, p_pagesize, p_pageno) d
JOIN tblUserPost p ON p.UserPostId = d."UserPostId"
JOIN tblUser u ON u.UserId = p.UserId
LEFT JOIN LATERAL (SELECT f.IsFollow IS TRUE AS ifollow FROM tblFollow f
                   WHERE f.UserId = p.UserId AND f.FollowByUserId = p_userid AND f.IsDeleted IS NOT TRUE
                   ORDER BY f.IsFollow IS TRUE DESC LIMIT 1) fw ON true
LEFT JOIN LATERAL (SELECT s.UserPostId, s.IsSavedFromChat FROM tblSavedPost s
                   WHERE s.UserPostId = p.UserPostId AND s.UserId = p_userid AND s.IsDeleted IS NOT TRUE
                   ORDER BY s.SavedPostId DESC LIMIT 1) sv ON true
ORDER BY p.CreatedDate DESC NULLS LAST, p.UserPostId DESC
$$;

-- usp_GlobalSearch: other visible users, not blocked either way, whose name or user name contains the
-- search text (e-mail only when their FindByMail is on, zip code only when FindByZip is on), and who have
-- one of the given interests (comma list of InterestId) when any is given; ordered by name.
CREATE OR REPLACE FUNCTION usp_GlobalSearch(p_userid bigint, p_searchtext text, p_userintrest text,
    p_pagesize integer, p_pageno bigint)
RETURNS TABLE ("UserId" bigint, "EmailId" text, "ProfileImage" text, "UserName" text, "FirstName" text,
    "LastName" text, "IsProfessional" boolean, "IsFriend" boolean, "zipCode" text, "City" text, "State" text,
    "Country" text, "RequestStatus" integer, "DepartmentId" integer, "Departments" text, "SocialId" text)
LANGUAGE sql STABLE AS $$
SELECT u.UserId, COALESCE(u.EmailId, ''), COALESCE(u.ProfileImage, ''), COALESCE(u.UserName, ''),
    COALESCE(u.FirstName, ''), COALESCE(u.LastName, ''), COALESCE(u.UserType, 0) = 1,
    EXISTS (SELECT 1 FROM tblFollow f WHERE f.IsFriend IS TRUE AND f.IsDeleted IS NOT TRUE
            AND ((f.UserId = u.UserId AND f.FollowByUserId = p_userid) OR (f.UserId = p_userid AND f.FollowByUserId = u.UserId))),
    COALESCE(u.ZipCode, ''), COALESCE(u.City, ''), COALESCE(u.State, ''), COALESCE(u.Country, ''),
    CASE WHEN fw.ifollow THEN 4 WHEN fw.ifollow IS NOT NULL THEN 2
         WHEN EXISTS (SELECT 1 FROM tblFollow f WHERE f.UserId = p_userid AND f.FollowByUserId = u.UserId
                      AND f.IsDeleted IS NOT TRUE AND f.IsFollow IS NOT TRUE) THEN 3 ELSE 1 END,
    COALESCE((SELECT min(d.DepartmentId) FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE)::integer, 0),
    (SELECT xmlelement(name "Departments", xmlagg(xmlelement(name "DepartmentId", xmlelement(name "DepartmentId", d.DepartmentId))
            ORDER BY d.DepartmentId))::text
       FROM tblUserDepartment d WHERE d.UserId = u.UserId AND d.IsDeleted IS NOT TRUE HAVING count(*) > 0),
    u.SocialId
FROM tblUser u
LEFT JOIN LATERAL (SELECT f.IsFollow IS TRUE AS ifollow FROM tblFollow f
                   WHERE f.UserId = u.UserId AND f.FollowByUserId = p_userid AND f.IsDeleted IS NOT TRUE
                   ORDER BY f.IsFollow IS TRUE DESC LIMIT 1) fw ON true
WHERE u.UserId <> p_userid
  AND u.IsDeleted IS NOT TRUE AND u.IsBlock IS NOT TRUE AND u.IsInvisible IS NOT TRUE AND u.IsActive IS NOT FALSE
  AND NOT EXISTS (SELECT 1 FROM tblBlockedUser b
                  WHERE (b.UserId = p_userid AND b.BlockedUserId = u.UserId)
                     OR (b.UserId = u.UserId AND b.BlockedUserId = p_userid))
  AND (COALESCE(trim(p_searchtext), '') = ''
       OR strpos(lower(COALESCE(u.FirstName, '') || ' ' || COALESCE(u.LastName, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(u.UserName, '')), lower(trim(p_searchtext))) > 0
       OR (lower(u.EmailId) = lower(trim(p_searchtext))
           AND EXISTS (SELECT 1 FROM tblSetting s WHERE s.UserId = u.UserId AND s.FindByMail IS TRUE))
       OR (lower(u.ZipCode) = lower(trim(p_searchtext))
           AND EXISTS (SELECT 1 FROM tblSetting s WHERE s.UserId = u.UserId AND s.FindByZip IS TRUE)))
  AND (COALESCE(p_userintrest, '') = ''
       OR EXISTS (SELECT 1 FROM tblUserInterest i WHERE i.UserId = u.UserId AND i.IsDeleted IS NOT TRUE
                  AND i.InterestId::text = ANY (string_to_array(replace(p_userintrest, ' ', ''), ','))))
ORDER BY lower(COALESCE(u.UserName, '')), u.UserId
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- Admin repositories

-- Admin procedures (AdminPostReportedRepository, Admin/ReportRepository, Admin/InviteRepository,
-- AdminReferralRepository, USerFeedBackAdminRepository). Where two callers pass different argument lists to
-- one name and read different classes, the name has one overload per argument list.
-- A reported post: at least one tblReportOnPost row not deleted, the post not deleted, active and not hidden,
-- its owner not deleted, active and not blocked (as the reported-post detail reads it). ReportedCount counts
-- those report rows. Pages are 1-based (PageNo below 1 gives the first page); TotalCount is the count of all
-- matching rows, repeated on each row. Search text matches case-insensitively anywhere; empty or null = all.

-- usp_GetReportedPosts: every reported post, most reported first (AdminPostReportedModel).
CREATE OR REPLACE FUNCTION usp_GetReportedPosts()
RETURNS TABLE ("UserPostId" bigint, "Username" text, "PostCategory" text, "PostDate" timestamp,
    "ReportedCount" bigint, "Likes" bigint, "Comments" bigint, "FileType" integer)
LANGUAGE sql STABLE AS $$
SELECT p.UserPostId, COALESCE(u.UserName, ''),
    COALESCE((SELECT string_agg(cm.CategoryName, ',' ORDER BY pc.CategoryId) FROM tblPostCategory pc
              JOIN tblCategoryMaster cm ON cm.CategoryId = pc.PostCategoryId
              WHERE pc.UserPostId = p.UserPostId AND pc.IsDeleted IS NOT TRUE), ''),
    COALESCE(p.CreatedDate, p.UpdatedDate, timestamp '1900-01-01'),
    r.n, COALESCE(p.LikeCount, 0), COALESCE(p.CommentCount, 0), COALESCE(p.FileType, 0)
FROM (SELECT UserPostId, count(*) AS n FROM tblReportOnPost WHERE IsDeleted IS NOT TRUE GROUP BY UserPostId) r
JOIN tblUserPost p ON p.UserPostId = r.UserPostId
JOIN tblUser u ON u.UserId = p.UserId
WHERE p.IsDeleted IS NOT TRUE AND p.IsActive IS NOT FALSE AND p.isHide IS NOT TRUE
  AND u.IsDeleted IS NOT TRUE AND u.IsActive IS NOT FALSE AND u.IsBlock IS NOT TRUE
ORDER BY r.n DESC, p.CreatedDate DESC NULLS LAST, p.UserPostId DESC
$$;

-- usp_GetReportedPosts (@PageNo,@PageSize): one page of the same posts, PostDate as MM/DD/YYYY text (ReportedPostList).
CREATE OR REPLACE FUNCTION usp_GetReportedPosts(p_pageno integer, p_pagesize integer)
RETURNS TABLE ("Username" text, "PostCategory" text, "PostDate" text, "ReportedCount" bigint, "Likes" bigint,
    "Comments" bigint, "UserPostId" bigint, "FileType" integer, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT r."Username", r."PostCategory", to_char(r."PostDate", 'MM/DD/YYYY'), r."ReportedCount", r."Likes",
    r."Comments", r."UserPostId", r."FileType", (count(*) OVER ())::integer
FROM usp_GetReportedPosts() r
ORDER BY r."ReportedCount" DESC, r."PostDate" DESC, r."UserPostId" DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetUserReportedPosts: the reported posts of one user, most reported first (AdminPostReportedModel).
CREATE OR REPLACE FUNCTION usp_GetUserReportedPosts(p_userid bigint)
RETURNS TABLE ("UserPostId" bigint, "Username" text, "PostCategory" text, "PostDate" timestamp,
    "ReportedCount" bigint, "Likes" bigint, "Comments" bigint, "FileType" integer)
LANGUAGE sql STABLE AS $$
SELECT r.* FROM usp_GetReportedPosts() r JOIN tblUserPost p ON p.UserPostId = r."UserPostId"
WHERE p.UserId = p_userid
ORDER BY r."ReportedCount" DESC, r."PostDate" DESC, r."UserPostId" DESC
$$;

-- usp_GetReportedPostCount: how many reported posts and how many reported (not deleted) users (ResponseDasboard).
CREATE OR REPLACE FUNCTION usp_GetReportedPostCount()
RETURNS TABLE ("ReportedPostCount" integer, "ReportedUserCount" integer)
LANGUAGE sql STABLE AS $$
SELECT (SELECT count(*) FROM usp_GetReportedPosts())::integer,
       (SELECT count(DISTINCT ru.ReportedToUserId) FROM tblReportedUser ru JOIN tblUser u ON u.UserId = ru.ReportedToUserId
        WHERE u.IsDeleted IS NOT TRUE)::integer
$$;

-- usp_GetReportedUserList (@SearchText,@PageNo,@PageSize): one page of the same users (Admin.ReportedUserList).
CREATE OR REPLACE FUNCTION usp_GetReportedUserList(p_searchtext text, p_pageno integer, p_pagesize integer)
RETURNS TABLE ("Username" text, "ReportedCount" integer, "ReportedToUserId" bigint, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT COALESCE(u.UserName, ''), r.n::integer, u.UserId, (count(*) OVER ())::integer
FROM (SELECT ReportedToUserId, count(*) AS n FROM tblReportedUser GROUP BY ReportedToUserId) r
JOIN tblUser u ON u.UserId = r.ReportedToUserId
WHERE u.IsDeleted IS NOT TRUE
  AND (COALESCE(trim(p_searchtext), '') = ''
       OR strpos(lower(COALESCE(u.UserName, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(u.EmailId, '')), lower(trim(p_searchtext))) > 0)
ORDER BY r.n DESC, lower(COALESCE(u.UserName, '')), u.UserId
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetReportedUserList (@searchText): every reported (not deleted) user whose user name or e-mail contains
-- the text, with the number of reports, most reported first (Model.ReportedUserList; UserId = ReportedToUserId).
CREATE OR REPLACE FUNCTION usp_GetReportedUserList(p_searchtext text)
RETURNS TABLE ("Username" text, "ReportedCount" integer, "ReportedToUserId" integer, "UserId" bigint)
LANGUAGE sql STABLE AS $$
SELECT r."Username", r."ReportedCount", r."ReportedToUserId"::integer, r."ReportedToUserId"
FROM usp_GetReportedUserList(p_searchtext, 1, NULL) r
ORDER BY r."ReportedCount" DESC, lower(r."Username"), r."ReportedToUserId"
$$;

-- usp_GetUserDetails: one user for the admin (AdminUserModel): type, interests, follower/following/post
-- counts, reported posts, who invited them (by e-mail; InvitedById 0 and no e-mail when the admin did),
-- ActionType 1 when an admin acted on the account (tblUser.isAdminAction), joining date.
CREATE OR REPLACE FUNCTION usp_GetUserDetails(p_userid bigint)
RETURNS TABLE ("UserId" bigint, "UserName" text, "UserType" text, "Interests" text, "FollowerCount" integer,
    "PostCount" integer, "FollowingCount" integer, "IsProfessional" integer, "EmailId" text, "Zipcode" text,
    "ReportedPostCount" integer, "ProfileImage" text, "IsBlock" boolean, "InvitedById" bigint,
    "InvitedByEmail" text, "ActionType" integer, "JoiningDate" timestamp, "JoiningDateDisplay" text,
    "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT u.UserId, COALESCE(u.UserName, ''),
    CASE WHEN u.UserType = 1 THEN 'Professional' ELSE 'Individual' END,
    COALESCE((SELECT string_agg(mi.Interest, ',' ORDER BY mi.Interest) FROM tblUserInterest ui
              JOIN tblMasterInterest mi ON mi.InterestId = ui.InterestId
              WHERE ui.UserId = u.UserId AND ui.IsDeleted IS NOT TRUE), ''),
    (SELECT count(*) FROM tblFollow f WHERE f.UserId = u.UserId AND f.IsFollow IS TRUE AND f.IsDeleted IS NOT TRUE)::integer,
    (SELECT count(*) FROM tblUserPost p WHERE p.UserId = u.UserId AND p.IsDeleted IS NOT TRUE AND p.isDraft IS NOT TRUE)::integer,
    (SELECT count(*) FROM tblFollow f WHERE f.FollowByUserId = u.UserId AND f.IsFollow IS TRUE AND f.IsDeleted IS NOT TRUE)::integer,
    CASE WHEN u.UserType = 1 THEN 1 ELSE 0 END,
    COALESCE(u.EmailId, ''), COALESCE(u.ZipCode, ''),
    (SELECT count(DISTINCT p.UserPostId) FROM tblUserPost p JOIN tblReportOnPost r ON r.UserPostId = p.UserPostId
     WHERE p.UserId = u.UserId AND p.IsDeleted IS NOT TRUE AND r.IsDeleted IS NOT TRUE)::integer,
    COALESCE(u.ProfileImage, ''), COALESCE(u.IsBlock, false),
    COALESCE(inv.InvitedBy, 0), COALESCE(iu.EmailId, ''),
    CASE WHEN u.isAdminAction IS TRUE THEN 1 ELSE 0 END,
    COALESCE(u.CreatedDate, timestamp '1900-01-01'), COALESCE(to_char(u.CreatedDate, 'MM/DD/YYYY'), ''),
    1
FROM tblUser u
LEFT JOIN LATERAL (SELECT i.InvitedBy FROM tblInvite i WHERE lower(i.EmailId) = lower(u.EmailId) AND i.IsDeleted IS NOT TRUE
                   ORDER BY i.IsAccepted IS TRUE DESC, i.CreatedDate DESC NULLS LAST, i.InviteId DESC LIMIT 1) inv ON true
LEFT JOIN tblUser iu ON iu.UserId = inv.InvitedBy
WHERE u.UserId = p_userid
$$;

-- usp_GetReportedUserMessage (@UserId,@PageNo,@PageSize): one page of the same reports (ReportedByUserModel).
CREATE OR REPLACE FUNCTION usp_GetReportedUserMessage(p_userid bigint, p_pageno integer, p_pagesize integer)
RETURNS TABLE ("Username" text, "ReportText" text, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT COALESCE(u.UserName, ''), COALESCE(ru.ReportMessage, ''), (count(*) OVER ())::integer
FROM tblReportedUser ru LEFT JOIN tblUser u ON u.UserId = ru.ReportedByUserId
WHERE ru.ReportedToUserId = p_userid
ORDER BY ru.CreatedDate DESC NULLS LAST, ru.ReportedUserId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetReportedUserMessage (@userid): who reported the user and what they wrote, newest first (ReportedMessage).
CREATE OR REPLACE FUNCTION usp_GetReportedUserMessage(p_userid bigint)
RETURNS TABLE ("UserName" text, "ReportMessage" text)
LANGUAGE sql STABLE AS $$
SELECT r."Username", r."ReportText" FROM usp_GetReportedUserMessage(p_userid, 1, NULL) r
$$;

-- usp_GetPostReportedUsers: who reported the post and why, newest first, one page (ReportedByUserModel).
CREATE OR REPLACE FUNCTION usp_GetPostReportedUsers(p_postid bigint, p_pageno integer, p_pagesize integer)
RETURNS TABLE ("Username" text, "ReportText" text, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT COALESCE(u.UserName, ''), COALESCE(r.ReportText, ''), (count(*) OVER ())::integer
FROM tblReportOnPost r LEFT JOIN tblUser u ON u.UserId = r.UserId
WHERE r.UserPostId = p_postid AND r.IsDeleted IS NOT TRUE
ORDER BY r.CreatedDate DESC NULLS LAST, r.ReportOnPostId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetReferralRequest (@UserId[,@SearchText,@PageNo,@PageSize]): invitations sent by users (not by the
-- admin), not deleted; by that user when UserId > 0, by every user when 0; full name, e-mail or inviter's
-- name containing the text; newest first; all rows when no page size is given (AdminReferralRequestModel).
CREATE OR REPLACE FUNCTION usp_GetReferralRequest(p_userid bigint, p_searchtext text DEFAULT NULL,
    p_pageno integer DEFAULT 1, p_pagesize integer DEFAULT NULL)
RETURNS TABLE ("InviteId" bigint, "FullName" text, "EmailId" text, "IdentificationNo" text, "IsProfessional" boolean,
    "IsAccepted" boolean, "InvitedByName" text, "CreatedDate" timestamp, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT i.InviteId, COALESCE(i.FullName, ''), COALESCE(i.EmailId, ''), COALESCE(i.IdentificationNo, ''),
    COALESCE(i.IsProfessional, false), COALESCE(i.IsAccepted, false), COALESCE(u.UserName, ''),
    COALESCE(i.CreatedDate, i.UpdatedDate, timestamp '1900-01-01'), (count(*) OVER ())::integer
FROM tblInvite i LEFT JOIN tblUser u ON u.UserId = i.InvitedBy
WHERE i.IsDeleted IS NOT TRUE AND i.IsInvitedByAdmin IS NOT TRUE
  AND (COALESCE(p_userid, 0) = 0 OR i.InvitedBy = p_userid)
  AND (COALESCE(trim(p_searchtext), '') = ''
       OR strpos(lower(COALESCE(i.FullName, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(i.EmailId, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(u.UserName, '')), lower(trim(p_searchtext))) > 0)
ORDER BY i.CreatedDate DESC NULLS LAST, i.InviteId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetAdminReferralRequest: invitations sent by the admin, not deleted, for one user type (1 professional:
-- IsProfessional, 0 individual), full name or e-mail containing the text, newest first, one page
-- (AdminReferralRequestModel; InvitedByName 'Admin').
CREATE OR REPLACE FUNCTION usp_GetAdminReferralRequest(p_usertype integer, p_searchtext text, p_pageno integer, p_pagesize integer)
RETURNS TABLE ("InviteId" bigint, "FullName" text, "EmailId" text, "IdentificationNo" text, "IsProfessional" boolean,
    "IsAccepted" boolean, "InvitedByName" text, "CreatedDate" timestamp, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT i.InviteId, COALESCE(i.FullName, ''), COALESCE(i.EmailId, ''), COALESCE(i.IdentificationNo, ''),
    COALESCE(i.IsProfessional, false), COALESCE(i.IsAccepted, false), 'Admin',
    COALESCE(i.CreatedDate, i.UpdatedDate, timestamp '1900-01-01'), (count(*) OVER ())::integer
FROM tblInvite i
WHERE i.IsDeleted IS NOT TRUE AND i.IsInvitedByAdmin IS TRUE
  AND COALESCE(i.IsProfessional, false) = (p_usertype = 1)
  AND (COALESCE(trim(p_searchtext), '') = ''
       OR strpos(lower(COALESCE(i.FullName, '')), lower(trim(p_searchtext))) > 0
       OR strpos(lower(COALESCE(i.EmailId, '')), lower(trim(p_searchtext))) > 0)
ORDER BY i.CreatedDate DESC NULLS LAST, i.InviteId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- usp_GetUserFeedbackList: users' feedback whose user name or message contains the text, newest first,
-- one page (FeedbackResponse).
CREATE OR REPLACE FUNCTION usp_GetUserFeedbackList(p_searchtext text, p_pageno integer, p_pagesize integer)
RETURNS TABLE ("UserFeedbackId" bigint, "UserId" bigint, "UserName" text, "FeebackMessage" text,
    "FeedBackImage" text, "IsReplied" boolean, "CreatedDate" timestamp, "TotalCount" integer)
LANGUAGE sql STABLE AS $$
SELECT f.UserFeedbackId, COALESCE(f.UserId, 0), COALESCE(u.UserName, ''), COALESCE(f.FeebackMessage, ''),
    COALESCE(f.FeedBackImage, ''), COALESCE(f.IsReplied, false),
    COALESCE(f.CreatedDate, f.UpdatedDate, timestamp '1900-01-01'), (count(*) OVER ())::integer
FROM tblUserFeedback f LEFT JOIN tblUser u ON u.UserId = f.UserId
WHERE COALESCE(trim(p_searchtext), '') = ''
   OR strpos(lower(COALESCE(u.UserName, '')), lower(trim(p_searchtext))) > 0
   OR strpos(lower(COALESCE(f.FeebackMessage, '')), lower(trim(p_searchtext))) > 0
ORDER BY f.CreatedDate DESC NULLS LAST, f.UserFeedbackId DESC
LIMIT p_pagesize OFFSET (greatest(p_pageno, 1) - 1) * p_pagesize
$$;

-- Chat

-- Chat procedures, called from ChatRepository.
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
