/*
 * Entity for one logged error: message, class and method names, a JSON payload kept as text, and
 * the creation time.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblErrorLog
    {
        public long logId { get; set; }
        public string errorMessage { get; set; }
        public string className { get; set; }
        public string methodName { get; set; }
        public string jsonData { get; set; }
        public Nullable<System.DateTime> createdDate { get; set; }
    }
}
