namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the ProfilesPage.
    /// </summary>
    public interface IProfilesPage
    {
        string[] ProfilesNames { set; }

        /// <summary>
        /// The setter selects the profile, and the getter reads the one chosen.
        /// </summary>
        string SelectedProfileName { get; set; }

        void SetCanDeleteSelectedProfile(bool status); // Visual controls can't be accessed by presenters and controller

        /// <summary>
        /// Returns true only if the user confirms the delete.
        /// </summary>
        bool ConfirmDelete(string name);

        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        string ProfileDescription { get; set; }
    }
}
