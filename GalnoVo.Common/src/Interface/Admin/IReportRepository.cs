using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Admin;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface.Admin
{
    /// <summary>
    /// Interface for admin reports
    /// </summary>
    public interface IReportRepository
    {
        /// <summary>
        /// Get all reported post list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ReportedPostResponse ReportedPostList(ReportedPostRequest request);

        /// <summary>
        /// Get all reported user list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ReportedUserResponse ReportedUserList(ReportedUserRequest request);

        /// <summary>
        /// Get post details
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        ReportedPostDetailResponse ReportedPostDetails(ReportedPostDetailRequest request);

        /// <summary>
        /// Post reported by users list
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ReportedByUserModel> PostReportedByUsersList(ReportedByUserRequest request);

        /// <summary>
        /// Hide post against repoted
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        bool HidePost(ReportedPostDetailRequest request);

        /// <summary>
        /// User Reported by Users List
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<ReportedByUserModel> UserReportedByUsersList(ReportedByUserRequest request);
    }
}
