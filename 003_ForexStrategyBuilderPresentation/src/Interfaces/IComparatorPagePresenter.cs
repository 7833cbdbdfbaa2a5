using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Comparator Page Presenter
    /// </summary>
    public interface IComparatorPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="comparatorPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IComparatorPage comparatorPage, object pageDto);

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
        /// Executes the Start/Stop button click
        /// </summary>
        /// <param name="status">Start/Stop status when the click is initiated</param>
        /// <param name="options"></param>
        void ControlStrip_StartStopClick(StartStopStatus status, ComparatorOptions options);

        /// <summary>
        /// Excecutrs an actions when the options changed
        /// </summary>
        /// <param name="options">Updated options</param>
        void OptionChanged(ComparatorOptions options);
    }
}
