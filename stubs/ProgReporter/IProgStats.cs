// Stand-in for the usage statistics reporter's interface (the reporter cannot be had here).
namespace ProgReporter
{
    public interface IProgStats
    {
        string AppLicenseId { get; set; }
        LicenseType AppLicenseType { get; set; }
        bool SendUsageStatistics { get; set; }
        void AppStart(string appId);
        void AppStop();
        void FeatureClick(int featureIndex);
        void SendEmail(string subject, string content);
    }
}
