// Stand-in for the usage statistics reporter, which cannot be had here. It sends nothing and
// opens no network connection.
namespace ProgReporter
{
    public class ProgStats : IProgStats
    {
        public string AppLicenseId { get; set; }
        public LicenseType AppLicenseType { get; set; }
        public bool SendUsageStatistics { get; set; }

        public void AppStart(string appId)
        {
        }

        public void AppStop()
        {
        }

        public void FeatureClick(int featureIndex)
        {
        }

        public void SendEmail(string subject, string content)
        {
        }
    }
}
