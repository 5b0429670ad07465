using System.Configuration;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Values shared by the repositories and controllers.
    /// </summary>
    public static class AppConstant
    {
        /// <summary>
        /// Rows per page for every paged list.
        /// </summary>
        public const int PageSize = 10;

        /// <summary>
        /// Root address of the site, read from the SiteUrl app setting; links in mails start with
        /// it.
        /// </summary>
        public static string SiteUrl
        {
            get { return ConfigurationManager.AppSettings["SiteUrl"]; }
        }
    }
}
