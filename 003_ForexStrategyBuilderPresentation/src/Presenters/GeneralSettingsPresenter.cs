/*
 * Moves values between the general settings page and two stores: per-profile options held by the
 * profile manager, and application-wide settings. Loading, through SetView or
 * SelectedProfileChanged, fills the page with IsReportChanges off so the page's change reports are
 * suspended, then turns reporting back on. SettingsChanged copies page values back into the named
 * profile and the global settings. View_Closing is where this presenter calls the save methods for
 * profiles and settings.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// This class represents the GeneralSettings presenter
    /// </summary>
    public class GeneralSettingsPresenter : IGeneralSettingsPresenter
    {
        private readonly IProfileManager profileManager;
        private readonly ISettings settings;
        private readonly ISettingsManager settingsManager;
        private readonly IThemeManager themeManager;
        private IGeneralSettings generalSettings;

        public GeneralSettingsPresenter(IProfileManager profileManager, ISettings settings,
            ISettingsManager settingsManager, IThemeManager themeManager)
        {
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (settingsManager == null)
                throw new ArgumentNullException("settingsManager");
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            this.profileManager = profileManager;
            this.settings = settings;
            this.settingsManager = settingsManager;
            this.themeManager = themeManager;
        }

        /// <summary>
        /// Initializes the presenter with a view
        /// </summary>
        /// <param name="generalSettings"> A view to be managed by this presenter</param>
        /// <param name="pageDto">The name of selected profile</param>
        public void SetView(IGeneralSettings generalSettings, object pageDto)
        {
            string profileName = null;

            // The view is required; a null view throws ArgumentNullException.
            if (generalSettings == null)
                throw new ArgumentNullException("generalSettings");

            this.generalSettings = generalSettings;

            // Suspend changes recording
            this.generalSettings.IsReportChanges = false;

            // Fill the controls' content
            this.generalSettings.ProfilesNames = this.profileManager.ProfilesNames;

            // Without a DTO the profile manager's last used profile is shown; otherwise the DTO's
            // text names the profile.
            profileName = pageDto == null
                            ? this.profileManager.LastUsedProfileName
                            : pageDto.ToString();
            this.generalSettings.SelectedProfileName = profileName;

            // Set the controls
            this.generalSettings.IsReportChanges = false;
            // Loads the chosen profile's values and the global values while reporting is still
            // off.
            this.LoadProfileSettings(profileName);
            this.generalSettings.IsReportChanges = true;
        }

        public void View_Closing()
        {
            // Profiles are saved before settings.
            profileManager.SaveProfiles();
            settingsManager.SaveSettings();
        }

        /// <summary>
        /// Handles profile selected change event
        /// </summary>
        public void SelectedProfileChanged(string profileName)
        {
            // Switching profiles reloads the page with reporting suspended, so the loaded values
            // are not reported back as edits.
            this.generalSettings.IsReportChanges = false;
            this.LoadProfileSettings(profileName);
            this.generalSettings.IsReportChanges = true;
        }

        /// <summary>
        /// Handles profile setting to be changed
        /// </summary>
        public void SettingsChanged(string profileName)
        {
            IProfile profile = null;

            // Four profile-level options are copied onto the profile fetched by name, and that
            // object is passed to ChangeProfile. The remaining values go into the global settings
            // whichever profile is named.
            profile = profileManager.GetProfile(profileName);

            // Profile settings
            profile.Autoscan = this.generalSettings.Autoscan;
            profile.ShowLongShortBalanceOnAccountChart =
                this.generalSettings.ShowLongShortBalanceOnAccountChart;
            profile.ShowPriceChartOnAccountChart = this.generalSettings.ShowPriceChartOnAccountChart;
            profile.TradeUntilMarginCall = this.generalSettings.TradeUntilMarginCall;

            profileManager.ChangeProfile(profile);

            // General test settings
            this.settings.ThemeName = this.generalSettings.SelectedThemeName;
            this.settings.ShowToolTipPanelOverStrategySlot =
                this.generalSettings.ShowToolTipPanelOverStrategySlot;

            // Automatic updates settings
            this.settings.IsInstallUpdatesAutomatically = generalSettings.IsInstallUpdatesAutomatically;

            // Connection settings
            this.settings.ProxyType = this.generalSettings.ProxyType;
            this.settings.ProxyAddress = this.generalSettings.ProxyAddress;
            this.settings.ProxyUsername = this.generalSettings.ProxyUsername;
            this.settings.ProxyPassword = this.generalSettings.ProxyPassword;
        }

        /// <summary>
        /// Save settings about customer experience program
        /// </summary>
        public void CustomerExperienceProgramStateChanged()
        {
            // Only this one flag is written; no other page value is copied.
            this.settings.IsParticipateCustomerExperienceProgram =
                generalSettings.IsParticipateCustomerExperienceProgram;
        }

        /// <summary>
        /// Loads profile params
        /// </summary>
        private void LoadProfileSettings(string profileName)
        {
            IProfile profile = null;

            // The first four values come from the profile. Everything after them is read from the
            // global settings, so switching profiles changes only those four values on the page.
            profile = profileManager.GetProfile(profileName);

            // Profile settings
            this.generalSettings.Autoscan = profile.Autoscan;
            this.generalSettings.ShowLongShortBalanceOnAccountChart = profile.ShowLongShortBalanceOnAccountChart;
            this.generalSettings.ShowPriceChartOnAccountChart = profile.ShowPriceChartOnAccountChart;
            this.generalSettings.TradeUntilMarginCall = profile.TradeUntilMarginCall;

            // General test settings
            this.generalSettings.ThemeNames = this.themeManager.ThemeList;
            this.generalSettings.SelectedThemeName = settings.ThemeName;
            this.generalSettings.IsParticipateCustomerExperienceProgram =
                settings.IsParticipateCustomerExperienceProgram;
            this.generalSettings.ShowToolTipPanelOverStrategySlot = this.settings.ShowToolTipPanelOverStrategySlot;

            // Automatic updates settings
            this.generalSettings.IsInstallUpdatesAutomatically = this.settings.IsInstallUpdatesAutomatically;

            // Connection settings
            this.generalSettings.ProxyType = this.settings.ProxyType;
            this.generalSettings.ProxyAddress = this.settings.ProxyAddress;
            this.generalSettings.ProxyUsername = this.settings.ProxyUsername;
            this.generalSettings.ProxyPassword = this.settings.ProxyPassword;
        }
    }
}
