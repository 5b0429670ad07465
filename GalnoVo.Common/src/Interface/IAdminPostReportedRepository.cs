/*
 * Declares the admin operations on reported posts, reported users and reported messages. It offers
 * list lookups returned as IQueryable, so callers can add filtering or paging operators. It also
 * offers detail lookups by id, hiding a post, and the dashboard counts.
 */
using System.Linq;
using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    public interface IAdminPostReportedRepository
    {
        IQueryable<AdminPostReportedModel> GetPostReportedList();
        PostReportedDetailModel GetPostReportedDetails(int PostId);
        bool HidePost(int PostId);
        IQueryable<AdminPostReportedModel> GetUserPostReportedList(int UserId);
        ResponseDasboard dashboardCounts();
        IQueryable<ReportedUserList> GetReportedUserList(ReportedUserSearch request);
        AdminUserModel GetUserDetails(int UserId);
        IQueryable<ReportedMessage> ReportedMessageList(int UserId);
    }
}
