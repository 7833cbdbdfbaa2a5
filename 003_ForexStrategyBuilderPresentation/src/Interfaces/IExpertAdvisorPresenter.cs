namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Expert Advisors Page Presenter
    /// </summary>
    public interface IExpertAdvisorPresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IExpertAdvisorPage expertAdvisorPage, object pageDto);

        /// <summary>
        /// Executes the loading event
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the form is closing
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
        /// Executes files searching for platforms
        /// </summary>
        void FindTerminals_Click();

        /// <summary>
        /// Executes an action when the export settings changed
        /// </summary>
        void ExportSettings_Changed();

        /// <summary>
        /// Executes adding a folder
        /// </summary>
        void AddFolder_Clicked();
    }
}
