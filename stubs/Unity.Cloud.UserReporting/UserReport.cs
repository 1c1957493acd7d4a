// Stand-in for Unity Cloud User Reporting's UserReport: the summary and attachments of one created report.
using System.Collections.Generic;

namespace Unity.Cloud.UserReporting
{
    public class UserReport
    {
        public UserReport(string summary, List<UserReportAttachment> attachments)
        {
            Summary = summary;
            Attachments = attachments == null ? new List<UserReportAttachment>() : new List<UserReportAttachment>(attachments);
        }

        public string Summary { get; set; }

        public List<UserReportAttachment> Attachments { get; set; }
    }
}
