using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Explorer Page
    /// </summary>
    public interface IExplorerPage
    {
        /// <summary>
        /// Updates the Journal panel
        /// </summary>
        /// <param name="dataSet">Bar data</param>
        /// <param name="statsBuffer">Statistics data</param>
        /// <param name="profile">Profile</param>
        void UpdateJournal(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile);

        /// <summary>
        /// Updates the Explorer panel
        /// </summary>
        /// <param name="dataSet">Bar data</param>
        /// <param name="statsBuffer">Statistics data</param>
        /// <param name="profile">Profile</param>
        /// <param name="bar">Bar</param>
        void UpdateExplorer(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile, int bar);

        /// <summary>
        /// Scrolls the Explorer to a bar
        /// </summary>
        /// <param name="bar">Bar number</param>
        void ScrollToBar(int bar);

        /// <summary>
        /// Sets the "Previous Ambiguous Bar" toolbar button enable state
        /// </summary>
        void SetPreviousAmbiguousEnable(bool value);

        /// <summary>
        /// Sets the "Next Ambiguous Bar" toolbar button enable state
        /// </summary>
        void SetNextAmbiguousEnable(bool value);

        /// <summary>
        /// Sets the "Previous Deal" toolbar button enable state
        /// </summary>
        void SetPreviousDealEnable(bool value);

        /// <summary>
        /// Sets the "Next Deal" toolbar button enable state
        /// </summary>
        void SetNextDealEnable(bool value);

        /// <summary>
        /// Gets the selected bar in the explorer
        /// </summary>
        int SelectedBar { get; }

        /// <summary>
        /// Making possible the Go To bar to navigate to the input number
        /// </summary>
        void ValidateGoButton(bool isOk);
    }
}
