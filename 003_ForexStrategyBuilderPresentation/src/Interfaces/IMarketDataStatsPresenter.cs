using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the market data statistics panel.
    /// </summary>
    public interface IMarketDataStatsPresenter
    {
        void SetView(IMarketDataStatsPanel statsPanel);

        void SetStrategyName(string name);

        /// <summary>
        /// Called when the selection changes, so the presenter can load the stats for that market.
        /// </summary>
        void SelectedIdChanged(DataId dataId);

        /// <summary>
        /// Exports the data of the given market.
        /// </summary>
        void ExportDataClicked(DataId dataId);

        void CloseControl();
    }
}
