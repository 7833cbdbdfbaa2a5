using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// The additional statistics of one backtest, with long, short and total values.
    /// </summary>
    public interface IAdditionalStatistics
    {
        void CalculateAdditionalStatistics();

        /// <summary> Valid after CalculateAdditionalStatistics. </summary>
        AdditionalStatsPanelDto GetAdditionalStatsPanelDto();
    }
}
