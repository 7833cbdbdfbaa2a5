using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// This class contains structure information and the most important data
    /// which are contained in a strategy.
    /// </summary>
    public interface IStrategyHtmlOverview
    {
        /// <summary>
        /// Builds the text of the strategy overview from the stats buffer, environment records,
        /// account stats and the additional stats panel data.
        /// </summary>
        string FormatOverview(
            IStatsBuffer statsBuffer,
            InfoRecord[] environmentDto,
            InfoRecord[] accountStats,
            AdditionalStatsPanelDto additionalStatsDto);
    }
}
