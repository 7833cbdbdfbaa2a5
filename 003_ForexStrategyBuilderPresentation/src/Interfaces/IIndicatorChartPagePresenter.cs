namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Indicator Chart Page Presenter
    /// </summary>
    public interface IIndicatorChartPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="chartPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IIndicatorChartPage chartPage, object pageDto);

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Initialise the form when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Saves the settings and pepares the forms for closing
        /// </summary>
        void View_Closing();
    }
}
