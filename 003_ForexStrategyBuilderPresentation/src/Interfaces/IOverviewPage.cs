namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Methods used by the OverviewPagePresenter to link to the OverviewPage.
    /// </summary>
    public interface IOverviewPage
    {
        /// <summary>
        /// The text is HTML, which the page shows as it is.
        /// </summary>
        void UpdateOverview(string htmlOverview);

        void NavigateToFile(string filePath);
    }
}
