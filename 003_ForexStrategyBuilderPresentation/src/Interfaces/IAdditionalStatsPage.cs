/*
 * View contract that shows additional statistics from a DTO, with a long/short display toggle.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IAdditionalStatsPage
    {
        bool IsShowLongShort { get; set; }
        void UpdateAdditionalStatsPanel(AdditionalStatsPanelDto additionalStatsPanelDto);
    }
}
