using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Strategy Journal Page Presenter
    /// </summary>
    public interface IJournalPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="journalPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IJournalPage journalPage, object pageDto);

        /// <summary>
        /// Exports the journal to txt file
        /// </summary>
        /// <param name="dto">Export to Excel dto</param>
        void ExportData(JournalExcelDto dto);

        /// <summary>
        /// Commands when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Executes actions when the page is closing
        /// </summary>
        void View_Closing();
    }
}
