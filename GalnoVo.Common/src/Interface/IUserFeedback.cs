using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    /// User feedback
    /// </summary>
    public interface IUserFeedback
    {
        /// <summary>
        /// Save feedback
        /// </summary>
        bool SaveFeedback(FeedbackRequest request);
    }
}
