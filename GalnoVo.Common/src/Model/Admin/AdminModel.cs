/*
 * Holds the request and response shapes for the admin screens on reported posts and reported
 * users, and for invitations. Every request derived from PagingRequest starts on page 1 with
 * AppConstant.PageSize rows. Each list response pairs a list with a TotalCount that starts at 0.
 * The row types also carry their own TotalCount, so a count can travel with each row.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GalnoVo.Common.Utilities;

namespace GalnoVo.Common.Model.Admin
{
    public class PagingRequest
    {
        /// <summary>
        /// Gives every derived request page 1 and the shared default size, so a caller that sets
        /// neither value still sends a usable page request.
        /// </summary>
        public PagingRequest()
        {
            PageNumber = 1;
            PageSize = AppConstant.PageSize;
        }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
    public class InviteRequest
    {
        public bool IsProfessional { get; set; }
        public List<InviteeDetail> InviteeList { get; set; }
    }
    public class InviteeDetail
    {
        public string Name { get; set; }
        public string EmailId { get; set; }
    }
    /// <summary>
    /// Pages through the reports for one item, which is identified by a long Id.
    /// </summary>
    public class ReportedByUserRequest: PagingRequest
    {
        public long Id { get; set; }
    }
    public class ReportedByUserModel
    {
        public string Username { get; set; }
        public string ReportText { get; set; }
        public int TotalCount { get; set; }
    }
    public class ReportedPostDetailRequest
    {
        public long PostId { get; set; }
    }
    /// <summary>
    /// PostDate is a DateTime here, while the list row ReportedPostList carries its date as a
    /// string.
    /// </summary>
    public class ReportedPostDetailResponse
    {
        public string Username { get; set; }
        public int UserId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime PostDate { get; set; }
        public int ReportedCount { get; set; }
        public int Likes { get; set; }
        public int Comments { get; set; }
        public string Category { get; set; }
        public long UserPostId { get; set; }
        public int FileType { get; set; }
        public string FileUrl { get; set; }
        public string ImageUrl { get; set; }
    }
    /// <summary>
    /// Adds nothing to PagingRequest, so it carries only the page number and the page size.
    /// </summary>
    public class ReportedPostRequest : PagingRequest
    {

    }
    public class ReportedPostResponse
    {
        /// <summary>
        /// Only TotalCount is set here; ReportedPostList stays null until it is assigned, so check
        /// it before iterating.
        /// </summary>
        public ReportedPostResponse()
        {
            TotalCount = 0;
        }
        public int TotalCount { get; set; }
        public List<ReportedPostList> ReportedPostList { get; set; }
    }
    public class ReportedPostList
    {
        public string Username { get; set; }
        public string PostCategory { get; set; }
        public string PostDate { get; set; }
        public long ReportedCount { get; set; }
        public long Likes { get; set; }
        public long Comments { get; set; }
        public long UserPostId { get; set; }
        public int FileType { get; set; }
        /// <summary>
        /// This per-row count is separate from the TotalCount on ReportedPostResponse.
        /// </summary>
        public int TotalCount { get; set; }
    }
    public class ReportedUserRequest : PagingRequest
    {
        /// <summary>
        /// SearchText starts as an empty string rather than null, so a request with no search text
        /// still holds a string.
        /// </summary>
        public ReportedUserRequest()
        {
            SearchText = string.Empty;
        }
        public string SearchText { get; set; }
    }
    public class ReportedUserResponse
    {
        /// <summary>
        /// Only TotalCount is set; the ReportedUserList list is not created here and stays null
        /// until assigned.
        /// </summary>
        public ReportedUserResponse()
        {
            TotalCount = 0;
        }
        public int TotalCount { get; set; }
        public List<ReportedUserList> ReportedUserList { get; set; }
    }
    public class ReportedUserList
    {
        public string Username { get; set; }
        public int ReportedCount { get; set; }
        public long ReportedToUserId { get; set; }
        public int TotalCount { get; set; }
    }
}
