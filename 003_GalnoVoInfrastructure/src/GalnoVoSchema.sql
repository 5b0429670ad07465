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
