/*
 * Defines the intrabar statistics view that a presenter drives: it fills the loaded data list,
 * reads back the selected entry, and pushes statistics for each period, tick statistics and error
 * lines.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Intrabar Statistics Page
    /// </summary>
    public interface IIntrabarStatsPage
    {
        // Functions
        string GetSelectedData();
        void SetReleaseUnusedDataEnabled(bool value);
        void SetLoadedDataList(string[] dataIdList);
        void UpdateStatsPanel(IntrabarDataStats[] stats, DataPeriod[] intraBarsPeriods, IntrabarDataStats tickStats);
        void UpdateErrorsPanel(IEnumerable<string> errorsList);
    }
}
