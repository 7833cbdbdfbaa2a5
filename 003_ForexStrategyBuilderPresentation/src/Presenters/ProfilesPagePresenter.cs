/*
 * Connects the profiles page to the profile manager. It fills the page with the profile names and
 * a starting selection, forwards add, delete, reorder and description edits to the manager, and
 * reloads the page's name list after adds and deletes. Whether the selected profile may be deleted
 * depends on both the manager and on whether the strategy holder reports the profile in use. That
 * answer is recomputed when the selection changes and when the holder raises ProfilesUsageChanged,
 * and View_Closing detaches that handler and saves the profiles.
 */
using System;

using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class ProfilesPagePresenter : IProfilesPagePresenter
    {
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private IProfilesPage profilesPage;

        #region Constructor

        /// <summary>
        /// Mandatory Constructor.
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"></exception>
        public ProfilesPagePresenter(IProfileManager profileManager, IStrategyHolder strategyHolder)
        {
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            this.profileManager = profileManager;
            this.strategyHolder = strategyHolder;
        }

        #endregion Constructor

        #region INeedsPageModel Members

        public void SetView(IProfilesPage profilesPage, object pageDto)
        {
            if (profilesPage == null)
                throw new ArgumentNullException("profilesPage");

            strategyHolder.ProfilesUsageChanged += owner_ProfilesUsageChanged;

            this.profilesPage = profilesPage;

            this.profilesPage.ProfilesNames = profileManager.ProfilesNames;
            // A non-null page DTO names the profile to select; otherwise the last used profile is
            // selected.
            this.profilesPage.SelectedProfileName = (pageDto != null) ? pageDto.ToString() : profileManager.LastUsedProfileName;
        }

        #endregion INeedsPageModel Members

        #region IProfilesPagePresenter Members

        /// <summary>
        /// Reorders the Profiles.
        /// </summary>
        /// <param name="profilesNames"></param>
        public void ProfilesReordered(string[] profilesNames)
        {
            profileManager.ProfilesReordered(profilesNames);
        }

        /// <summary>
        /// Gets if a new profile with such name can be created.
        /// </summary>
        public bool CanAddProfile(string profileName)
        {
            return profileManager.IsValidProfileName(profileName);
        }

        /// <summary>
        /// Adds new profile
        /// </summary>
        /// <param name="profileName">Name of the new profile</param>
        /// <param name="isCopySettings">The new profile settings are copy of the source settings</param>
        /// <param name="sourceProfile">The profile from which the settings will be copied</param>
        public void AddProfile(string profileName, bool isCopySettings, string sourceProfile)
        {
            // With isCopySettings the new profile is saved as a copy of sourceProfile; without it,
            // sourceProfile is ignored and a fresh profile is added.
            if (isCopySettings)
                profileManager.SaveAsProfile(sourceProfile, profileName);
            else
                profileManager.AddProfile(profileName);

            // The name list is reloaded before the new name is selected, so the selection refers
            // to an entry already in the list.
            profilesPage.ProfilesNames = profileManager.ProfilesNames;
            profilesPage.SelectedProfileName = profileName;
        }

        /// <summary>
        /// Deletes the selected profile
        /// </summary>
        public void DeleteProfile(string profileName)
        {
            // Nothing changes if the user declines. After a deletion only the name list is
            // reloaded, and no new selection is set here.
            if (!profilesPage.ConfirmDelete(profileName))
                return;
            profileManager.DeleteProfile(profileName);
            profilesPage.ProfilesNames = profileManager.ProfilesNames;
        }

        public void View_Closing()
        {
            strategyHolder.ProfilesUsageChanged -= owner_ProfilesUsageChanged;
            // Within this presenter, profiles are persisted only here, on closing.
            profileManager.SaveProfiles();
        }

        /// <summary>
        /// Selected profile has changed
        /// </summary>
        public void SelectedProfileChanged(string profileName)
        {
            // Check if the profile can be deleted
            bool isCanDeleteProfile = profileManager.CanDeleteProfile(profileName) &&
                                      !strategyHolder.IsProfile(profileName);
            // A profile is deletable only when the manager allows it and no strategy in the holder
            // uses it; owner_ProfilesUsageChanged applies the same rule.
            profilesPage.SetCanDeleteSelectedProfile(isCanDeleteProfile);

            // Profile Description
            IProfile profile = profileManager.GetProfile(profileName);
            // IsReportChanges is off only while the description is written, and a throw from that
            // setter leaves it off.
            profilesPage.IsReportChanges = false;
            profilesPage.ProfileDescription = profile.ProfileDescription;
            profilesPage.IsReportChanges = true;
        }

        /// <summary>
        /// One of the editable profile properties has changed
        /// </summary>
        public void ProfileChanged(string profileName)
        {
            // Only the description is copied from the page, and the updated profile object is
            // handed back to the manager to record the change.
            IProfile profile = profileManager.GetProfile(profileName);
            profile.ProfileDescription = profilesPage.ProfileDescription;
            profileManager.ChangeProfile(profile);
        }

        #endregion IProfilesPagePresenter Members

        #region Eventhandling Methods

        private void owner_ProfilesUsageChanged(object sender, EventArgs e)
        {
            // Recomputes deletability for the page's current selection when profile usage changes,
            // even though the selection itself has not changed.
            string selectedProfile = profilesPage.SelectedProfileName;
            bool isCanDeleteProfile = profileManager.CanDeleteProfile(selectedProfile) &&
                                      !strategyHolder.IsProfile(selectedProfile);
            profilesPage.SetCanDeleteSelectedProfile(isCanDeleteProfile);
        }

        #endregion Eventhandling Methods
    }
}
