/*
 * Stores comments, replies and post likes through one Entity Framework context per call, and reads
 * comment and reply lists back through stored procedures. The write methods (posting, replying,
 * deleting, editing, liking) each open a database transaction. Inside it they update the post's
 * stored comment or like counter alongside the row they change, so the counter and the rows are
 * committed together. Posting a comment and a user's first like on a post may also send a push
 * notification to the post owner and always add a notification log row when they do. Deletes only
 * flag rows as inactive and deleted. Every method logs an exception through ErrorLog and rethrows
 * it, rolling back first where a transaction is open.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace GalnoVo.Infrastructure.Repository
{
    public class UserPostCommentRepository : IUserPostComment
    {
        /// <summary>
        /// Adds a comment to a post, raises the post's CommentCount, optionally notifies the post
        /// owner, and returns the new comment id together with the rows returned by
        /// usp_GetNewComments. If the post does not exist, nothing is written, the empty
        /// transaction is committed, and a response with default values is returned.
        /// </summary>
        public ResponseUserPostComment postComment(RequestUserPostComment request)
        {
            var postResponse = new ResponseUserPostComment();
            using (var context = new GalnoVoContext())
            {
                // The comment insert, the counter increment and the notification log row all share
                // this transaction, so a failure at any later step also undoes the comment and the
                // count.
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    // The client-supplied CreatedDate is used for the comment's created and
                    // updated dates and for the notification, so all rows written by this call
                    // carry the same timestamp.
                    DateTime date = request.CreatedDate;
                    try
                    {
                        tblUserPost userPost = context.tblUserPosts.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();
                        if(userPost != null)
                        {
                            tblPostComment comment = new tblPostComment();
                            comment.CommentByUserId = request.CommentByUserId;
                            comment.UserPostId = request.UserPostId;
                            comment.CommentText = request.CommentText;
                            comment.CreatedDate = date;
                            comment.UpdatedDate = date;
                            comment.IsActive = true;
                            comment.IsDeleted = false;

                            context.tblPostComments.Add(comment);

                            // The counter is kept in the post row rather than counted, so it must
                            // move in step with each insert here and each soft delete in
                            // deleteComment.
                            userPost.CommentCount = userPost.CommentCount + 1;

                            // Saving here is what gives comment.CommentId its database-generated
                            // value, which is read on the next lines; before this call it is still
                            // the default.
                            context.SaveChanges();

                            postResponse.commentId = comment.CommentId;

                            // Commenting on your own post skips the whole notification block, so
                            // neither a push nor a log row is created.
                            if (userPost.UserId != request.CommentByUserId)
                            {
                                //Get Notifications
                                var Commentor = new CommonMethods().GetUser(request.CommentByUserId,0);
                                var postUser = new CommonMethods().GetUser(userPost.UserId.Value, request.CommentByUserId);
                                if (Commentor != null)
                                {
                                    bool isNotify = false;
                                    // The owner's comment setting decides only whether a push is
                                    // sent: Everyone always notifies, Friend notifies only when
                                    // the owner's IsFriend flag is set, and OFF or any other value
                                    // sends nothing. The log row below is written in all three
                                    // cases.
                                    if (postUser.CommentsGroupId != SettingValue.OFF)
                                    {
                                        if (postUser.CommentsGroupId == SettingValue.Everyone)
                                        {
                                            isNotify = true;
                                        }
                                        else if (postUser.CommentsGroupId == SettingValue.Friend && postUser.IsFriend)
                                        {
                                            isNotify = true;
                                        }
                                    }
                                    // Unread notifications are counted before this call's log row
                                    // is added, so the badge excludes the new notification; an
                                    // owner with 3 unread gets badge 3.
                                    int notificationCount = context.tblNotifications.Where(x => x.UserId == postUser.UserId && x.isRead == false).Count();
                                    // The same random key goes into the pushed payload and the
                                    // stored log row, so the two can be matched later.
                                    string uniqueKey = CommonFunction.RandomString(10);
                                    var notification = new CommentNotification()
                                    {
                                        badge = notificationCount,
                                        ReceiverId = postUser.UserId,
                                        UniqueKey = uniqueKey,
                                        alert = Commentor.UserName + " Commented on your post.",
                                        pushType = (int)PushType.comment,
                                        ProfileImage = Commentor.ProfileImage,
                                        UserName = Commentor.UserName,
                                        UserType = Commentor.UserType,
                                        UserId = Commentor.UserId,
                                        UserPostId = userPost.UserPostId,
                                        FileUrl = userPost.FileUrl,
                                        FileType = userPost.FileType.Value,
                                        CreatedDate = date
                                    };
                                    //1.Send Notify
                                    var msgString = new PushNotificationModel();
                                    var notificationJson = new NotificationJsonResponse<PushTypeTwo>();
                                    // Serialising the notification and reading it back as
                                    // PushTypeTwo copies every property whose JSON name matches;
                                    // UserPostId is then set explicitly on the result.
                                    var aps = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(notification));
                                    aps.UserPostId = userPost.UserPostId;
                                    notificationJson.aps = aps;
                                    msgString.message = JsonConvert.SerializeObject(notificationJson);
                                    // The alert is shortened only after the push message has been
                                    // serialised, so the push carries "name Commented on your
                                    // post." while the stored log JSON carries just "Commented on
                                    // your post.".
                                    notification.alert = "Commented on your post.";
                                    msgString.deviceKey = postUser.DeviceToken;
                                    msgString.deviceType = postUser.DeviceType;
                                    // The push goes out before the transaction commits, so a later
                                    // failure rolls back the comment and log row but cannot recall
                                    // a notification that was already sent.
                                    if (isNotify)
                                    {
                                        new PushNotificationRepository().sendPushNotification(msgString);
                                    }

                                    //2.inset Notification table for logs
                                    tblNotification tblNotification = new tblNotification();
                                    // The log row keeps the full notification JSON, including the
                                    // shortened alert, plus the unique key that was pushed.
                                    tblNotification.NotificationJson = JsonConvert.SerializeObject(notification);
                                    tblNotification.UserId = postUser.UserId;
                                    tblNotification.UniqueId = uniqueKey;
                                    tblNotification.NotificationType = (int)PushType.comment;
                                    tblNotification.senderId = Commentor.UserId;
                                    tblNotification.isRead = false;
                                    tblNotification.IsDeleted = false;
                                    tblNotification.CreatedDate = date;
                                    
                                    context.tblNotifications.Add(tblNotification);

                                    context.SaveChanges();

                                }
                            }

                            // Runs after the insert, inside the same transaction, so the procedure
                            // can see the uncommitted comment; it is given the post id and the
                            // commentId sent in the request, not the id just created.
                            var commentList = context.Database.SqlQuery<ResponseComment>("EXEC usp_GetNewComments @userPostId,@commentId",
                                new SqlParameter("@userPostId", request.UserPostId), new SqlParameter("@commentId", request.commentId)).ToList();
                            // An empty result leaves commentList at whatever the response type
                            // initialises it to.
                            if (commentList.Count > 0)
                            {
                                postResponse.commentList = commentList;
                            }
                        }
                        transaction.Commit();
                        return postResponse;

                    }
                    catch (Exception ex)
                    {
                        // The error is logged with the request before the rollback, then rethrown
                        // to the caller.
                        ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "postComment", request);
                        transaction.Rollback();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a reply under an existing comment and returns its id plus the rows from
        /// usp_GetNewCommentReplies. When the comment id is unknown, nothing is written and a
        /// response with default values is returned. Unlike posting a comment, no counter is
        /// changed and no notification is sent.
        /// </summary>
        public ResponseUserCommentReply commentReply(RequestCommentReply request)
        {
            var response = new ResponseUserCommentReply();
            using (var context = new GalnoVoContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {                    
                    try
                    {
						DateTime date = request.CreatedDate;
                        //check comment exists
                        tblPostComment comment = context.tblPostComments.Where(x => x.CommentId == request.commentId).FirstOrDefault();                        
                        // Only the parent comment's existence is checked; its deleted or active
                        // flags are not looked at.
                        if (comment != null)
                        {
                            tblPostCommentReply commentReply = new tblPostCommentReply();                            
                            commentReply.CommentId = request.commentId;
                            commentReply.ReplyText = request.CommentText;
                            commentReply.CreatedDate = date;
                            commentReply.UpdatedDate = date;
                            commentReply.UserId = request.CommentByUserId;
                            commentReply.IsActive = true;
                            commentReply.IsDeleted = false;
                            context.tblPostCommentReplies.Add(commentReply);

                            context.SaveChanges();

                            // The commit happens before the reply-list query, so the reply is
                            // already permanent when that query runs.
                            transaction.Commit();

                            // CommentReplyId is filled only after the commit; the catch block uses
                            // a non-zero value here to tell that the commit already happened.
                            response.CommentReplyId = commentReply.CommentReplyId;
                            // The procedure gets the parent comment id and the commentReplyId from
                            // the request, not the id of the reply just saved.
                            var replyList = context.Database.SqlQuery<ResponseCommentReplyList>("EXEC usp_GetNewCommentReplies @commentId,@commentReplyId",
                                new SqlParameter("@commentId", request.commentId), new SqlParameter("@commentReplyId", request.commentReplyId)).ToList();
                            if (replyList.Count > 0)
                            {
                                response.CommentReplyList = replyList;
                            }
                        }
                        
                        return response;

                    }
                    catch (Exception ex)
                    {
                        ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "commentReply", request);
                        // If the failure came after the commit (for example in the reply-list
                        // query), the id is already set and no rollback is attempted. A failure
                        // before the commit leaves the id at 0 and rolls back the insert.
                        if (response.CommentReplyId == 0)
                            transaction.Rollback();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one page of a post's comments from usp_GetPostComments, passing the requesting
        /// user's id along with the post id. No transaction is opened because nothing is written.
        /// </summary>
        public List<ResponseComment> commentList(RequestCommentList request)
        {
            using (var context = new GalnoVoContext())
            {
                try
                {
                    // The page size is the application-wide constant, so clients choose only the
                    // page number.
                    int pageSize = AppConstant.PageSize;
                    // A page number of 0 is treated as the first page, and the request object
                    // itself is changed to 1 so the logged request shows the value that was used.
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }
                    return context.Database.SqlQuery<ResponseComment>("EXEC usp_GetPostComments @UserId,@userPostId,@pageSize,@pageNo",
                                                new SqlParameter("@UserId", request.UserId), 
                                                new SqlParameter("@userPostId", request.UserPostId), 
                                                new SqlParameter("@pageSize", pageSize ), 
                                                new SqlParameter("@pageNo", request.pageNo)).ToList();
                }
                catch (Exception ex)
                {
                    ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "commentList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns one page of replies to a comment from usp_GetPostCommentReplies, with the same
        /// page-size constant and the same 0-becomes-1 page rule as commentList.
        /// </summary>
        public List<ResponseCommentReplyList> commentReplyList(RequestCommentReplyList request)
        {
            using (var context = new GalnoVoContext())
            {
                try
                {
                    int pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }
                    return context.Database.SqlQuery<ResponseCommentReplyList>("EXEC usp_GetPostCommentReplies @commentId,@pageSize,@pageNo",
                                                new SqlParameter("@commentId", request.commentId),
                                                new SqlParameter("@pageSize", pageSize),
                                                new SqlParameter("@pageNo", request.pageNo)).ToList();
                }
                catch (Exception ex)
                {
                    ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "commentReplyList", request);
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Soft-deletes a comment, lowers its post's CommentCount, and returns the number of
        /// active, undeleted comments left on the post. A missing or already deleted comment
        /// changes nothing, and isSuccess stays false.
        /// </summary>
        public CommonCommentResponse deleteComment(DeleteCommentRequest request)
        {
            var response = new CommonCommentResponse();
            using (var context = new GalnoVoContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        tblPostComment comment = context.tblPostComments.Where(x => x.CommentId == request.commentId).FirstOrDefault();
                        // Skipping comments already flagged as deleted stops a repeated delete
                        // from lowering the counter a second time.
                        if(comment!=null && comment.IsDeleted != true)
                        {
							// The row is kept and only flagged, so replies pointing at this
							// comment id stay in place.
							comment.IsActive = false;
							comment.IsDeleted = true;
                            //make entry in UserPost CommentCount -1
                            tblUserPost userPost = context.tblUserPosts.Where(x => x.UserPostId == comment.UserPostId).FirstOrDefault();
                            if(userPost!=null)
                            {
                                // The counter is never taken below zero; a post whose CommentCount
                                // is 0 or null is left unchanged.
                                if(userPost.CommentCount > 0)
                                {
                                    userPost.CommentCount = userPost.CommentCount - 1;
                                }
                            }
							
							context.SaveChanges();

                            // The count is read after SaveChanges and inside the same transaction,
                            // so it already excludes the comment just flagged. It is counted from
                            // the rows rather than taken from CommentCount, so the two values can
                            // differ.
                            response.totalCommentCount = context.tblPostComments.Where(x => x.UserPostId == comment.UserPostId && x.IsDeleted == false && x.IsActive == true).Count();
                            transaction.Commit();
                            response.isSuccess = true;

                        }

                        return response;
                    }
                    catch(Exception ex)
                    {
                        ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "deleteComment", request);
                        transaction.Rollback();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Soft-deletes a reply when the acting user, taken from request.UserId, either wrote the
        /// reply or owns the post the parent comment belongs to. In every other case nothing is
        /// saved, the transaction is left uncommitted, and isSuccess stays false.
        /// </summary>
        public CommonCommentResponse deleteCommentReply(ResponseUserCommentReply request)
        {
            var response = new CommonCommentResponse();
            using (var context = new GalnoVoContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        tblPostCommentReply commentReply = context.tblPostCommentReplies.Where(x => x.CommentReplyId == request.CommentReplyId).FirstOrDefault();
                        if (commentReply != null)
                        {
                            // The reply's author is allowed through first, without loading the
                            // comment or the post.
                            if (commentReply.UserId == request.UserId)
                            {
                                commentReply.IsDeleted = true;
								commentReply.IsActive = false;
                                context.SaveChanges();
                                transaction.Commit();
                                response.isSuccess = true;
                            }
                            else
                            {
                                //get comment id from reply
                                tblPostComment MainComment = context.tblPostComments.Where(x => x.CommentId == commentReply.CommentId).FirstOrDefault();
                                if (MainComment != null)
                                {
                                    tblUserPost userPost = context.tblUserPosts.Where(x => x.UserPostId == MainComment.UserPostId).FirstOrDefault();
                                    // For anyone other than the author, the reply is deleted only
                                    // when the post found through the parent comment belongs to
                                    // the acting user; a missing comment or post ends in a failed
                                    // response.
                                    if (userPost != null && userPost.UserId == request.UserId)
                                    {
                                        commentReply.IsDeleted = true;
										commentReply.IsActive = false;
                                        context.SaveChanges();
                                        transaction.Commit();
                                        response.isSuccess = true;
                                    }
                                }
                            }
                        }
                        // No reply or comment counter exists, so a reply delete changes only the
                        // reply's own flags.
                        return response;
                    }
                    catch (Exception ex)
                    {
                        ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "deleteCommentReply", request);
                        transaction.Rollback();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Records a like or unlike by one user on a post and keeps the post's LikeCount in step,
        /// returning the new total. A post with no attachment row is not handled: nothing is
        /// written and isSuccess stays false.
        /// </summary>
        public ResponseLikedComment LikeUserPost(RequestPostLike request)
        {
            var response = new ResponseLikedComment();
            using (var context = new GalnoVoContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
                    try
                    {

                        //1.get post
                        tblUserPost userPost = context.tblUserPosts.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();
                        // Only the first attachment row found is used; its URL and type feed the
                        // like notification in place of the post's own FileUrl and FileType.
                        tblUserPostAttachment postAttachment = context.tblUserPostAttachments.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();
                        if (userPost != null && postAttachment != null)
                        {
                            tblPostLike postLike = context.tblPostLikes.Where(x => x.UserPostId == request.UserPostId && x.likeBy == request.UserId).FirstOrDefault();
                            // An existing like row is toggled in place rather than a second row
                            // being added, so each user has at most one like row per post.
                            if (postLike != null)
                            {
                                if (!request.isLike)
                                {
                                    // Unliking lowers the count only when the row was liked and
                                    // the count is above 0. With LikeCount 5 and a liked row, an
                                    // unlike gives 4, and a second unlike leaves it at 4 because
                                    // the row is already unliked.
                                    if (userPost.LikeCount > 0)
                                    {
                                        if (postLike.isLiked.Value)
                                        {
                                            userPost.LikeCount = userPost.LikeCount - 1;
                                        }
                                    }
                                }
                                // Liking raises the count only when the row was not already liked,
                                // so repeated likes are counted once.
                                if (request.isLike)
                                {
                                    //like the post
                                    if (!postLike.isLiked.Value)
                                    {
                                        userPost.LikeCount = userPost.LikeCount + 1;
                                    }
                                }

                                // The row's flag is updated after the count checks, because those
                                // checks read the old flag value.
                                postLike.isLiked = request.isLike;
                            }
                            else
                            {
                                // No row exists yet, so a new one is added with the requested like
                                // state, which may be false.
                                tblPostLike like = new tblPostLike();
                                like.createdDate = request.CreatedDate;
                                like.updatedDate = request.CreatedDate;
                                like.isDelete = false;
                                like.isLiked = request.isLike;
                                like.UserPostId = request.UserPostId;
                                like.likeBy = request.UserId;
                                context.tblPostLikes.Add(like);
                                
                                // Notification only happens on this first-row path, and it runs
                                // whether the request is a like or an unlike; toggling an existing
                                // row never notifies.
                                if (userPost.UserId != request.UserId)
                                {
                                    //Get Notifications
                                    var liker = new CommonMethods().GetUser(request.UserId, 0);
                                    var postUser = new CommonMethods().GetUser(userPost.UserId.Value, request.UserId);
                                    // The check against postUser.UserId repeats the self-like test
                                    // above using the loaded user's id.
                                    if (liker != null && request.UserId != postUser.UserId)
                                    {
                                        bool isNotify = false;

                                        // LikeTagGroupId is compared through the LikeTagGroup
                                        // enum: Everyone always notifies, Friend notifies only
                                        // when IsFriend is set, and OFF sends nothing. The log row
                                        // is written in every case.
                                        if (postUser.LikeTagGroupId != (int)LikeTagGroup.OFF)
                                        {
                                            if(postUser.LikeTagGroupId == (int)LikeTagGroup.Everyone)
                                            {
                                                isNotify = true; 
                                            }
                                            else if (postUser.LikeTagGroupId == (int)LikeTagGroup.Friend && postUser.IsFriend)
                                            {
                                                isNotify = true;
                                            }
                                        }

                                        int notificationCount = context.tblNotifications.Where(x => x.UserId == postUser.UserId && x.isRead == false).Count();

                                        string uniqueKey = CommonFunction.RandomString(10);

                                        var notification = new CommentNotification()
                                        {
                                            badge = notificationCount,
                                            ReceiverId = postUser.UserId,
                                            UniqueKey = uniqueKey,
                                            alert = liker.UserName + " Liked your post.",
                                            pushType = (int)PushType.like,
                                            ProfileImage = liker.ProfileImage,
                                            UserName = liker.UserName,
                                            UserType = liker.UserType,
                                            UserId = liker.UserId,
                                            UserPostId = userPost.UserPostId,
                                            FileUrl = postAttachment.AttachmentUrl,
                                            FileType = postAttachment.AttachmentType.Value,
                                            CreatedDate = request.CreatedDate
                                        };

                                        //1.Send Notification
                                        var msgString = new PushNotificationModel();
                                        var notificationJson = new NotificationJsonResponse<PushTypeTwo>();
                                        var aps = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(notification));
                                        aps.UserPostId = userPost.UserPostId;
                                        notificationJson.aps = aps;
                                        msgString.message = JsonConvert.SerializeObject(notificationJson);
                                        msgString.deviceKey = postUser.DeviceToken;
                                        msgString.deviceType = postUser.DeviceType;
                                        if (isNotify)
                                        {
                                            new PushNotificationRepository().sendPushNotification(msgString);
                                        }

                                        //2.inset Notification table for logs
                                        tblNotification tblNotification = new tblNotification();
                                        // The alert is shortened after the push message was
                                        // serialised, so only the stored log JSON gets the short
                                        // text.
                                        notification.alert = "Liked your post.";
                                        tblNotification.NotificationJson = JsonConvert.SerializeObject(notification);
                                        tblNotification.UserId = postUser.UserId;
                                        tblNotification.NotificationType = (int)PushType.like;
                                        tblNotification.senderId = request.UserId;
                                        tblNotification.UniqueId = uniqueKey;
                                        tblNotification.isRead = false;
                                        tblNotification.IsDeleted = false;
                                        tblNotification.CreatedDate = request.CreatedDate;
                                        context.tblNotifications.Add(tblNotification);

                                        // This save also stores the new like row; the count change
                                        // below is stored by the final save.
                                        context.SaveChanges();
                                    }
                                }

                                // A new row adds to the count only when it is created as liked, so
                                // a first-ever unlike leaves LikeCount unchanged.
                                if (request.isLike)
                                {
                                    userPost.LikeCount = userPost.LikeCount + 1;
                                }

                            }
                            // The total is read from the tracked entity before saving, so it
                            // already includes this call's change.
                            response.totalLike = userPost.LikeCount.Value;
                            response.isSuccess = true;

                            // This save stores the toggled or new like row and the counter
                            // together; both are committed at once.
                            context.SaveChanges();
                            transaction.Commit();
                        }
                        return response;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();

                        ex.ErrorLog(ex.Message, "UserPostRepository.cs", "createUserPost", request);

                        throw ex;
                    }
                }
            }
        }

        //edit comment
        public ResponseUserPostComment UpdatePostedComment(RequestUserPostComment request)
        {
            // Edits the text of a comment, but only when the post id, comment id and author id in
            // the request all match one row, so only the author can change it. The new-comments
            // list is fetched even when no edit happened.
            var postResponse = new ResponseUserPostComment();
            using (var context = new GalnoVoContext())
            {
                using (DbContextTransaction transaction = context.Database.BeginTransaction())
                {
					DateTime date = request.CreatedDate;
                    try
                    {
                        tblPostComment comment = context.tblPostComments.Where(x => x.UserPostId == request.UserPostId && x.CommentId == request.commentId && x.CommentByUserId == request.CommentByUserId).FirstOrDefault();
                        if (comment != null)
                        {
                            // Sending the same text skips the save, and commentId in the response
                            // stays at its default value, which tells the caller nothing was
                            // changed.
                            if (comment.CommentText != request.CommentText)
                            {
                                //update comment record
                                comment.CommentText = request.CommentText;
                                comment.UpdatedDate = date;
                                context.SaveChanges();
                                postResponse.commentId = comment.CommentId;
                            }
                        }

                        // The list is built from the request's post and comment ids, whether or
                        // not the edit was applied.
                        var commentList = context.Database.SqlQuery<ResponseComment>("EXEC usp_GetNewComments @userPostId,@commentId",
                                new SqlParameter("@userPostId", request.UserPostId), new SqlParameter("@commentId", request.commentId)).ToList();
                        if (commentList.Count > 0)
                        {
                            postResponse.commentList = commentList;
                        }

                        // The commit covers at most the single text update made above.
                        transaction.Commit();

                        return postResponse;

                    }
                    catch (Exception ex)
                    {
                        ex.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "UpdatePostedpostComment", request);
                        transaction.Rollback();
                        throw ex;
                    }
                }
            }
        }
    }
}
