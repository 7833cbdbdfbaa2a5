using ForexStrategyBuilder.Presentation.Components;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Connection Status Panel Presenter
    /// </summary>
    public interface IConnectionStatusPanelPresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(ConnectionStatusPanel connectionStatusPanel);

        /// <summary>
        /// Sets the strategy name
        /// </summary>
        /// <param name="strategyName"></param>
        void SetStrategyName(string strategyName);

        /// <summary>
        /// Closes the control
        /// </summary>
        void CloseControl();
    }
}
