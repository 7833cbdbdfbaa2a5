using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the market chart page.
    /// </summary>
    public interface IMarketChartPresenter
    {
        void SetView(IMarketChartPage marketChartPage, object pageDto);

        void View_Closing();

        void View_Load();

        void View_Enter();

        void View_Leave();

        /// <summary>
        /// Called with the changed chart settings so that the presenter can store them.
        /// </summary>
        void ChartSettingsChanged(ChartSettings chartSettings);
    }
}
