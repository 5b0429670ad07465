/*
 * Declares a single operation that files a report about a user from a ReportUserRequest.
 */
using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    public interface IReportUser
    {
        bool ReportToUser(ReportUserRequest request);
    }
}
