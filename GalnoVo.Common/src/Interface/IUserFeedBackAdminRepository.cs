/*
 * Declares the admin handling of feedback. GetUserFeedBackById returns a UserFeedbackReplyRequest,
 * the same type that FeedbackReplyByAdmin accepts, so a fetched entry can be filled in and sent
 * back as the reply.
 */
using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    public interface IUserFeedBackAdminRepository
    {
        List<FeedbackResponse> GetFeedBackList(FeedbackIndexRequest request);
        UserFeedbackReplyRequest GetUserFeedBackById(FeedDetailRequest request);
        bool FeedbackReplyByAdmin(UserFeedbackReplyRequest request);
        bool DeleteFeedback(FeedDetailRequest request);
    }
}
