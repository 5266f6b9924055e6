// Stand-in for the analytics library's GAnalytics part: the common properties of its events.
namespace GAnalytics
{
    public class AmplitudeEventProperties
    {
        public string UserId { get; set; }
        public string AppVersion { get; set; }
        public string SessionId { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string City { get; set; }
        public string OsVersion { get; set; }
        public string Language { get; set; }
    }
}
