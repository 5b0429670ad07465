using GalnoVo.Infrastructure;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

// ExtensionMethods sits in the root namespace GalnoVo because its callers live in both
// GalnoVo.Api.* and GalnoVo.Infrastructure.*, and not all of them import a shared namespace; every
// file of the product sees GalnoVo as an enclosing namespace.
namespace GalnoVo
{
    public static class ExtensionMethods
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        /// <summary>
        /// Writes one row to tblErrorLog with the message, the file and method it came from, and
        /// the data as JSON. Logging never throws: a failure to serialize or to save is swallowed.
        /// </summary>
        public static void ErrorLog(this string errorMessage, string className, string methodName, object data = null)
        {
            try
            {
                string jsonData = null;
                if (data != null)
                {
                    try
                    {
                        jsonData = JsonConvert.SerializeObject(data, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                    }
                    catch (Exception)
                    {
                        // Data that cannot be serialized is left out; the message is still saved.
                        jsonData = Convert.ToString(data);
                    }
                }

                using (var context = new GalnoVoContext())
                {
                    context.tblErrorLogs.Add(new tblErrorLog
                    {
                        errorMessage = errorMessage,
                        className = className,
                        methodName = methodName,
                        jsonData = jsonData,
                        createdDate = DateTime.UtcNow
                    });
                    context.SaveChanges();
                }
            }
            catch (Exception)
            {
                // The error log is the last resort, so there is nowhere left to report to.
            }
        }

        /// <summary>
        /// Logs the given message for an exception; the row is the same as the string form writes.
        /// </summary>
        public static void ErrorLog(this Exception exception, string errorMessage, string className, string methodName, object data = null)
        {
            ErrorLog(errorMessage, className, methodName, data);
        }

        /// <summary>
        /// True when the text has the form name@domain.tld with no spaces; null or empty is false.
        /// </summary>
        public static bool IsValidEmailAddress(this string email)
        {
            return !string.IsNullOrWhiteSpace(email) && EmailPattern.IsMatch(email.Trim());
        }
    }
}
