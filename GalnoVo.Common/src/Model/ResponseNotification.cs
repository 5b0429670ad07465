using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response Model of Notification
    /// </summary>
    public class ResponseNotification
    {
        /// <summary>
        /// RowNo
        /// </summary>
        public long rowNo { get; set;}
       

        /// <summary>
        /// Primary key of notification
        /// </summary>
        public long pkId { get; set; }
        /// <summary>
        /// Notification Type
        /// </summary>
        public int NotificationType { get; set; }
        /// <summary>
        /// Notification details
        /// </summary>
        public ResponseNotificationModel notification { get; set; }
        /// <summary>
        /// Get and set Notification JSON
        /// </summary>
        public string NotificationJson { get; set; }
        /// <summary>
        /// Created Date
        /// </summary>
        public string CreatedDate { get; set; }
      
        /// <summary>
        /// Is Deleted or not
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// IsRead Or Not
        /// </summary>
        public bool isRead { get; set; }

        /// <summary>
        /// Is professional
        /// </summary>
        public bool IsProfessional { get; set; }
        /// <summary>
        /// isFollow
        /// </summary>
        public bool IsFollow { get; set; }
        /// <summary>
        /// Friend Request Status
        /// </summary>
        public int RequestStatus { get; set; }
        /// <summary>
        /// User Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// FollowByUserId
        /// </summary>
        public long FollowByUserId { get; set; }
        /// <summary>
        /// Constructor of Class
        /// </summary>
        public ResponseNotification()
        {
            // rowNo is the position in a paged result and is 0 until the query fills it.
            this.rowNo = 0;
            this.pkId = 0;           
            this.NotificationType = 0;
            // NotificationJson holds the raw payload, while notification holds its parsed form;
            // the constructor gives both empty values but does not keep them in step.
            this.NotificationJson = string.Empty;
            this.CreatedDate = string.Empty;           
            this.isRead = false;
            this.IsDeleted = false;
            this.IsProfessional = false;
            this.IsFollow = false;
            // notification is never null after construction, so callers can read its members
            // directly. RequestStatus, UserId and FollowByUserId are not set and default to 0.
            this.notification = new ResponseNotificationModel();
        }
    }
}
