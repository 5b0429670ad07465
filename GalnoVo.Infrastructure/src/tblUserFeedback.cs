/*
 * Maps one feedback row: the user's message and image, plus the reply state, the replier and the
 * reply text. Every property but the key accepts null, so the class itself requires no reply data,
 * and it declares no navigation properties.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserFeedback
    {
        public long UserFeedbackId { get; set; }
        public Nullable<long> UserId { get; set; }
        /// <summary>
        /// The column names keep their spelling: FeebackMessage and FeedBackImage.
        /// </summary>
        public string FeebackMessage { get; set; }
        public string FeedBackImage { get; set; }
        public Nullable<bool> IsReplied { get; set; }
        public Nullable<long> RepliedByUserId { get; set; }
        public string RepliedMessage { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
