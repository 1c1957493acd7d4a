// Stand-in for Unity Cloud User Reporting's UserReportingScript (with the project's CreateUserReport overload): keeps the created reports instead of sending them.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Cloud.UserReporting
{
    public class UserReportingScript : MonoBehaviour
    {
        /// <summary>Every report created, oldest first; nothing is sent to the Unity Cloud service.</summary>
        public List<UserReport> Reports = new List<UserReport>();

        public void CreateUserReport(List<UserReportAttachment> attachments, string summary)
        {
            Reports.Add(new UserReport(summary, attachments));
        }
    }
}
