using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the Monte Carlo Simulator page.
    /// </summary>
    public interface IMonteCarloPresenter
    {
        void SetView(IMonteCarloPage monteCarloPage, object pageDto);

        /// <summary>
        /// The status says whether the click asks to start or to stop.
        /// </summary>
        void ControlStrip_StartStopClick(StartStopStatus status);

        void OptionChanged();

        /// <summary>
        /// Puts the settings back to their defaults and shows them on the page.
        /// </summary>
        void ResetSettings();

        void View_Load();

        void View_Closing();

        void View_Enter();

        void View_Leave();
    }
}
