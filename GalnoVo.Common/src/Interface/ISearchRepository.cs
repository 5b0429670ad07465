/*
 * Declares user and post search. GetSearchUserPost takes its filters as separate arguments,
 * including a page number and the categories packed into one string, instead of a request object.
 */
using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    public interface ISearchRepository
    {
        

        List<ResponseSearchUser> searchuserList(RequestSearchUser request);

        List<ResponseDiscoverPost> SearchUserPost(RequestSearchDiscoverPostNew request);

        List<ResponseDiscoverPost> GetSearchUserPost(long userId, string Search, bool showFbUser, string CategoryList, int pageNo);
    }
}
