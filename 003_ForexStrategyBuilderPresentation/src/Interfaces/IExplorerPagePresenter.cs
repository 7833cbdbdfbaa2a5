using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Explorer Page Presenter
    /// </summary>
    public interface IExplorerPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IExplorerPage explorerPage, object pageDto);

        /// <summary>
        /// Commands when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Commands executed when form is closing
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
        /// Exports the data to txt file
        /// </summary>
        void ExportData(JournalExcelDto dto);

        /// <summary>
        /// Changes the selected bar
        /// </summary>
        void SelectedBarChange(int selectedBar);

        /// <summary>
        /// Navigates to the previous ambiguous bar
        /// </summary>
        void GoToPrevAmbiguous(int selectedBar);

        /// <summary>
        /// Navigates to the next ambiguous bar
        /// </summary>
        void GoToNextAmbiguous(int selectedBar);

        /// <summary>
        /// Navigates to the previous deal
        /// </summary>
        void GoToPrevDeal(int selectedBar);

        /// <summary>
        /// Navigates to the next deal
        /// </summary>
        void GoToNextDeal(int selectedBar);

        /// <summary>
        /// Makes possible to navigate by the Go To bar to the entered bar
        /// </summary>
        void ValidateBarNumber(string text);

        /// <summary>
        /// Navigates to the input bar
        /// </summary>
        void GoToBar(string text);
    }
}
