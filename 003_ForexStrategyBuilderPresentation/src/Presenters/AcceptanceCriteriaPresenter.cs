using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Presenter for the acceptance criteria page. It keeps the criteria of the selected profile in
    /// the profile manager in step with what the page shows.
    /// </summary>
    public class AcceptanceCriteriaPresenter : IAcceptanceCriteriaPresenter
    {
        private readonly IProfileManager profileManager;
        private bool isInitializing = false;
        private IAcceptanceCriteriaPage criteriaPage;

        public AcceptanceCriteriaPresenter(IProfileManager profileManager)
        {
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");

            this.profileManager = profileManager;
        }

        /// <summary>
        /// Assign IAcceptanceCriteriaPage view to the presenter
        /// </summary>
        /// <param name="criteriaPage">IAcceptanceCriteriaPage view</param>
        public void SetView(IAcceptanceCriteriaPage criteriaPage, object pageDto)
        {
            this.criteriaPage = criteriaPage;

            // The flag and IsReportChanges are both turned off while the page is filled in.
            // Setting the profile list and selected name would otherwise call back into the
            // handlers and write criteria to a profile before the page is ready.
            isInitializing = true;
            this.criteriaPage.IsReportChanges = false;

            this.criteriaPage.ProfilesNames = this.profileManager.ProfilesNames;
            // A non-null page DTO gives the profile to open, by its ToString value. Otherwise the
            // last used profile is opened.
            this.criteriaPage.SelectedProfileName = pageDto != null
                ? pageDto.ToString()
                : this.profileManager.LastUsedProfileName;

            this.criteriaPage.IsReportChanges = true;
            isInitializing = false;
        }

        /// <summary>
        /// Handles Load Event of the IAcceptanceCriteriaPage view
        /// </summary>
        public void View_Load()
        {
        }

        /// <summary>
        /// Handles Closing event of the IAcceptanceCriteriaPage view
        /// </summary>
        public void View_Closing()
        {
            // Edits go to the profile manager as they happen and are only written out here, when
            // the page closes.
            profileManager.SaveProfiles();
        }

        /// <summary>
        /// Handles Enter event of the IAcceptanceCriteriaPage view
        /// </summary>
        public void View_Enter()
        {
        }

        /// <summary>
        /// Handles Leave event of the IAcceptanceCriteriaPage view
        /// </summary>
        public void View_Leave()
        {
        }

        /// <summary>
        /// Changes the Acceptance Criteria Page when the selected profile changes.
        /// </summary>
        /// <param name="profileName"></param>
        public void SelectedProfileChanged(string profileName)
        {
            criteriaPage.IsReportChanges = false;

            IProfile profile = profileManager.GetProfile(profileName);
            // The page gets a clone, so what the user edits on the page is not the object held by
            // the profile until a change is reported back.
            criteriaPage.SetAcceptanceCriteria(profile.AcceptanceCriteria.GetClone());

            criteriaPage.IsReportChanges = true;
        }

        /// <summary>
        /// Handles a change in the Acceptance Criteria
        /// </summary>
        /// <param name="criteria">Changed Acceptance Criteria</param>
        public void AcceptanceCriteria_OptionChanged(AcceptanceCriteria criteria)
        {
            // Changes raised while SetView fills the page are ignored.
            if (isInitializing)
                return;

            string profileName = criteriaPage.SelectedProfileName;
            IProfile profile = profileManager.GetProfile(profileName);

            profile.AcceptanceCriteria = criteria;
            profileManager.ChangeProfile(profile);
        }

        public void ResetCriteria()
        {
            criteriaPage.IsReportChanges = false;

            string profileName = criteriaPage.SelectedProfileName;
            // A fresh AcceptanceCriteria is the reset value. The profile keeps that instance and
            // the page gets a clone of it.
            AcceptanceCriteria criteria = new AcceptanceCriteria();
            IProfile profile = profileManager.GetProfile(profileName);

            profile.AcceptanceCriteria = criteria;
            criteriaPage.SetAcceptanceCriteria(criteria.GetClone());

            profileManager.ChangeProfile(profile);
            criteriaPage.IsReportChanges = true;
        }
    }
}
