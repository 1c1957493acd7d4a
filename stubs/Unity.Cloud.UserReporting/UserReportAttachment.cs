// Stand-in for Unity Cloud User Reporting's UserReportAttachment: a named file (name, file name, content type, bytes) attached to a report.
namespace Unity.Cloud.UserReporting
{
    public struct UserReportAttachment
    {
        public UserReportAttachment(string name, string fileName, string contentType, byte[] data)
        {
            Name = name;
            FileName = fileName;
            ContentType = contentType;
            Data = data;
        }

        public string Name { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public byte[] Data { get; set; }
    }
}
