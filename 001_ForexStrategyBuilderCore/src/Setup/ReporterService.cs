/*
 * Feeds usage statistics to a ProgReporter IProgStats object and keeps the user's opt-in choice
 * for them in the current user's registry. The constructor subscribes to strategy busy, saved and
 * email-request events from the event aggregator. Busy and saved events become feature counts, and
 * email requests are passed straight on. ManageStarted loads the opt-in flag into settings,
 * reports the license type and ID and starts the session. ManageStop detaches the busy and saved
 * handlers, writes the flag back and stops the session.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using System;
    using System.Globalization;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.RedLine;
    using LogicNP.CryptoLicensing;
    using Microsoft.Win32;
    using ProgReporter;

    public class ReporterService : IReporterService
    {
        /// <summary>
        /// Must be assigned before ManageStarted runs, because that method and GetLicenseType read
        /// it directly.
        /// </summary>
        private CryptoLicense license;

        private readonly IEventAggregator eventAggregator;

        private readonly IProgStats progStats;

        private readonly ISettings settings;

        private readonly bool isEnabled = true;

        public ReporterService(IEventAggregator eventAggregator, ISettings settings, IProgStats progStats)
        {
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (settings == null) throw new ArgumentNullException("settings");
            if (progStats == null) throw new ArgumentNullException("progStats");

            this.eventAggregator = eventAggregator;
            this.settings = settings;
            this.progStats = progStats;

            eventAggregator.StrategyBusyChanged += OnStrategyBusyChanged;
            eventAggregator.StrategySaved += this.OnStrategySaved;
            eventAggregator.SendEmailRequested += OnSendEmailRequested;
        }

        public void ManageStarted()
        {
            long iD;
            try
            {
                if (!this.isEnabled)
                {
                    return;
                }
                // The stored choice goes into settings first, so that same value is handed on as
                // SendUsageStatistics before AppStart.
                this.settings.IsParticipateCustomerExperienceProgram = this.LoadUserExperience();
                this.progStats.AppLicenseType = this.GetLicenseType();
                IProgStats stats = this.progStats;
                // The ID is formatted with the invariant culture, so the reported text does not
                // depend on the user's locale.
                iD = License.ID;
                stats.AppLicenseId = iD.ToString(CultureInfo.InvariantCulture);
                this.progStats.SendUsageStatistics = this.settings.IsParticipateCustomerExperienceProgram;
                this.progStats.AppStart(Configuration.ProgReporterAppId);
            }
            catch
            {
                throw;
            }
        }

        public void ManageStop()
        {
            try
            {
                if (!this.isEnabled)
                {
                    return;
                }
                this.eventAggregator.StrategyBusyChanged -= OnStrategyBusyChanged;
                this.eventAggregator.StrategySaved -= this.OnStrategySaved;
                // The value saved is whatever settings hold at shutdown, so a choice changed
                // during the session is what the next LoadUserExperience reads.
                this.SaveUserExperience(this.settings.IsParticipateCustomerExperienceProgram);
                this.progStats.AppStop();
            }
            catch
            {
                throw;
            }
        }

        public CryptoLicense License
        {
            private get
            {
                try
                {
                    return this.license;
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.license = value;
                }
                catch
                {
                    throw;
                }
            }
        }

        private ProgReporter.LicenseType GetLicenseType()
        {
            ProgReporter.LicenseType type;
            try
            {
                if (this.License.IsEvaluationLicense())
                {
                    // Expired evaluations map to EvaluationExpired. Otherwise 100 or more
                    // remaining usage days count as Unlicensed and fewer as Evaluation, so 30 days
                    // left gives Evaluation and 120 gives Unlicensed. Other licenses are Licensed
                    // only when their status is Valid.
                    type = this.License.IsEvaluationExpired() ? ProgReporter.LicenseType.EvaluationExpired : ((this.License.RemainingUsageDays >= 100) ? ProgReporter.LicenseType.Unlicensed : ProgReporter.LicenseType.Evaluation);
                }
                else
                {
                    type = (this.License.Status == LicenseStatus.Valid) ? ProgReporter.LicenseType.Licensed : ProgReporter.LicenseType.Unlicensed;
                }
                return type;
            }
            catch
            {
                throw;
            }
        }

        private void OnStrategySaved(object sender, StrategyNameEventArgs e)
        {
            try
            {
                if (!this.isEnabled)
                {
                    return;
                }
                // Each tracked action reports a fixed feature index: a save uses 3, and the busy
                // handler below uses 0 to 2.
                this.progStats.FeatureClick(3);
            }
            catch
            {
                throw;
            }
        }

        private void OnStrategyBusyChanged(object sender, StrategyBusyEventArgs e)
        {
            BusyStatus busyStatus;
            try
            {
                if (!this.isEnabled)
                {
                    return;
                }
                busyStatus = e.BusyStatus;
                // Only Generating, Optimizing and Analyzing are counted; any other BusyStatus
                // leaves the switch without reporting anything.
                switch (busyStatus)
                {
                    case BusyStatus.Generating:
                        this.progStats.FeatureClick(0);
                        return;

                    case BusyStatus.Optimizing:
                        this.progStats.FeatureClick(1);
                        return;

                    case BusyStatus.Analyzing:
                        this.progStats.FeatureClick(2);
                        return;
                }
            }
            catch
            {
                throw;
            }
        }

        private void OnSendEmailRequested(object sender, SendEmailEventArgs e)
        {
            try
            {
                // Unlike the other handlers, this one has no isEnabled check.
                this.progStats.SendEmail(e.Subject, e.Content);
            }
            catch
            {
                throw;
            }
        }

        private void SaveUserExperience(bool isParticipating)
        {
            RegistryKey key;
            try
            {
                try
                {
                    // CreateSubKey opens the key or creates it when missing. A registry failure is
                    // written to the console and swallowed, so shutdown goes on without saving the
                    // flag.
                    using ((key = Registry.CurrentUser.CreateSubKey(Configuration.RegistryBaseKey)))
                    {
                        if (key != null)
                        {
                            // Stored as the text "True" or "False", which bool.Parse in
                            // LoadUserExperience reads back.
                            key.SetValue("UserExperience", isParticipating.ToString());
                        }
                    }
                }
                catch (Exception exception1)
                {
                    Console.WriteLine(exception1);
                }
            }
            catch
            {
                throw;
            }
        }

        private bool LoadUserExperience()
        {
            RegistryKey key;
            object value;
            bool isParticipating;
            try
            {
                using ((key = Registry.CurrentUser.OpenSubKey(Configuration.RegistryBaseKey, false)))
                {
                    // With no key, or no value under it, participation defaults to true. A stored
                    // value that is not a string or does not parse as a boolean throws instead.
                    if (key == null)
                    {
                        return true;
                    }
                    value = key.GetValue("UserExperience");
                    isParticipating = (value == null) || bool.Parse((string)value);
                }
                return isParticipating;
            }
            catch
            {
                throw;
            }
        }
    }
}
