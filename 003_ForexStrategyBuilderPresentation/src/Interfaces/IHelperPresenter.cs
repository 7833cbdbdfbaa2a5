using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Strategy Helper Page Presenter
    /// </summary>
    public interface IHelperPresenter
    {
        /// <summary>
        /// Starts managing the named strategy.
        /// </summary>
        void StartManage(string strategyName);
        /// <summary>
        /// Keeps the managed strategy's name in step after a rename, so later calls refer to the
        /// right strategy.
        /// </summary>
        void ManageStrategyRenamed(string strategyName);
        /// <summary>
        /// Passes on the busy state of the managed strategy.
        /// </summary>
        void SetStrategyBusyStatus(BusyStatus busyStatus);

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
        /// Commands executed when application is closing
        /// </summary>
        void View_Closing();
    }
}
