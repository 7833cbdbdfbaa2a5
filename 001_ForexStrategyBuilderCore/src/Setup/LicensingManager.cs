using System;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using LogicNP.CryptoLicensing;
using ns0;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Checks the user's licence through the licence library, with the program's proxy settings,
    /// keeps the settings' professional mode to its validity and hands the licence to the usage reporter.
    /// </summary>
    public class LicensingManager : ILicensingManager
    {
        private readonly IReporterService reporterService;
        private readonly ISettings settings;
        private readonly IWebService webService;
        private CryptoLicense license;

        public LicensingManager(IWebService webService, IReporterService reporterService, ISettings settings)
        {
            if (webService == null) throw new ArgumentNullException("webService");
            if (reporterService == null) throw new ArgumentNullException("reporterService");
            if (settings == null) throw new ArgumentNullException("settings");

            this.webService = webService;
            this.reporterService = reporterService;
            this.settings = settings;
        }

        public string LicenseInfo
        {
            get
            {
                if (!IsLicenseValid())
                    return "The program is not licensed.";
                return IsEvaluationLicense()
                    ? string.Format("Evaluation licence, {0} days remaining.", license.RemainingUsageDays)
                    : string.Format("Licensed, licence ID {0}.", license.ID);
            }
        }

        /// <summary>
        /// Loads the stored licence. It must run before the reporter starts, which reads it.
        /// </summary>
        public void ProceedLicensing()
        {
            license = new ProxyCryptoLicense(webService.GetWebProxy());
            license.Load();
            settings.IsProfessionalMode = IsLicenseValid();
            reporterService.License = license;
        }

        public bool IsLicenseValid()
        {
            return license != null && license.Status == LicenseStatus.Valid;
        }

        public bool IsEvaluationLicense()
        {
            return license != null && license.IsEvaluationLicense();
        }

        public string GetMachineCode()
        {
            return license.GetLocalMachineCodeAsString();
        }

        public string GetAllStatusExceptionsAsString()
        {
            return license.GetAllStatusExceptionsAsString();
        }

        /// <summary>
        /// Checks the code; the licence is kept only when it is valid.
        /// </summary>
        public bool SetLicenseCode(string code)
        {
            license.LicenseCode = code;
            settings.IsProfessionalMode = IsLicenseValid();
            return settings.IsProfessionalMode;
        }

        public void DeactivateLicense()
        {
            license.Remove();
            settings.IsProfessionalMode = IsLicenseValid();
        }

        public void FinishWork()
        {
            if (license != null)
                license.Dispose();
        }
    }
}
