namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Horizon Page Presenter
    /// </summary>
    public interface IDataHorizonPresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IDataHorizonPage dataHorizonPage);

        /// <summary>
        /// Executes actions when the page is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Controls the Data Source change
        /// </summary>
        /// <param name="dataSourceName">Selected Data Source</param>
        void SelectedDataSourceChanged(string dataSourceName);

        /// <summary>
        /// Controls a change in the page properties.
        /// </summary>
        /// <param name="dataSourceName">Selected Data Source</param>
        void ApplyChanges(string dataSourceName);
    }
}
