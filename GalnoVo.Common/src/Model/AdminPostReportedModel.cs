using System;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// One reported post from the reported-post procedures.
    /// </summary>
    public class AdminPostReportedModel
    {
        public long UserPostId { get; set; }
        public string Username { get; set; }
        public string PostCategory { get; set; }
        public DateTime PostDate { get; set; }
        public long ReportedCount { get; set; }
        public long Likes { get; set; }
        public long Comments { get; set; }
        public int FileType { get; set; }
    }

    /// <summary>
    /// Detail of one reported post. Category holds the post's category names joined with commas.
    /// UserId is int here, while post ids and the counts are long.
    /// </summary>
    public class PostReportedDetailModel
    {
        public string Username { get; set; }
        public int UserId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime PostDate { get; set; }
        public long ReportedCount { get; set; }
        public long Likes { get; set; }
        public long Comments { get; set; }
        public string Category { get; set; }
        public long UserPostId { get; set; }
        public int FileType { get; set; }
        public string FileUrl { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// Counts shown on the admin dashboard.
    /// </summary>
    public class ResponseDasboard
    {
        public int ReportedPostCount { get; set; }
        public int ReportedUserCount { get; set; }
    }
}
