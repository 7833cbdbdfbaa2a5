namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Feed Page Presenter
    /// </summary>
    public interface IDataFeedPresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IDataFeedPage dataFeedPage, object pageDto);

        /// <summary>
        /// Loads data when the form is loaded
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the page is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Controls the Download button click
        /// </summary>
        void Download_Click();

        /// <summary>
        /// Controls the Data Source change
        /// </summary>
        /// <param name="selectedDataSourceName">Selected Data Source name</param>
        void SelectedDataSourceChanged(string selectedDataSourceName);

        /// <summary>
        /// Controls the TZ addition
        /// </summary>
        /// <param name="timeZoneName">The selected TZ zone</param>
        void TimeZoneChanged(string timeZoneName);

        /// <summary>
        /// Controls the check box change
        /// </summary>
        void IsChangeTimeZone_Changed();
    }
}
