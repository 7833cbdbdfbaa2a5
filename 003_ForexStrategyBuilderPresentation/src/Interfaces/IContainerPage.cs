using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Container Page
    /// </summary>
    public interface IContainerPage
    {
        /// <summary>
        /// Gets or sets the currently visible Content
        /// </summary>
        object Content { get; set; }

        /// <summary>
        /// Gets the Side Bar Item list
        /// </summary>
        string[] SideBarItems { get; }

        /// <summary>
        /// Gets or sets the name of the subpage
        /// </summary>
        string SubPageName { get; set; }

        /// <summary>
        /// Sets whether the side bar is enabled
        /// </summary>
        void SetSideBarEnabled(bool value);

        /// <summary>
        /// Sets a flag that the page is busy
        /// </summary>
        void SetSideBarBusyFlag(BusyStatus busyStatus);

        /// <summary>
        /// Sets the active page
        /// </summary>
        /// <param name="knownPageName">Page name</param>
        /// <param name="pageDto">Page settings</param>
        void SetActivePage(string knownPageName, object pageDto);
    }
}
