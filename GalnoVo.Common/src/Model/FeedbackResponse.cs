using System;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// One feedback row from the feedback-list procedure. TotalCount is repeated on each row.
    /// </summary>
    public class FeedbackResponse
    {
        public long UserFeedbackId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string FeebackMessage { get; set; }
        public string FeedBackImage { get; set; }
        public bool IsReplied { get; set; }
        public DateTime CreatedDate { get; set; }
        public int TotalCount { get; set; }
    }
}
