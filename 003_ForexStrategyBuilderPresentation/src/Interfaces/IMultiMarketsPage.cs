/*
 * Defines the view for the MultiMarkets tester. Each market row is keyed by an int tag: AddMarket
 * creates a row from source and symbol lists, a DataId and a tag, and SetSymbols and RemoveMarket
 * address a row by that tag. GetMarkets returns the current selections as DataId values, and
 * statistics, charts and progress are pushed separately.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the page of the MultiMarkets tester.
    /// </summary>
    public interface IMultiMarketsPage
    {
        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        void SetOptionsEnabled(bool isEnabled);

        void UpdateProgress(int progressPercent);

        void SetValidationErrorMessage(string message);

        /// <summary>
        /// SetStartStopButton chooses the status the button shows, and SetStartStopButtonEnable
        /// only decides whether it can be clicked.
        /// </summary>
        void SetStartStopButton(StartStopStatus status);

        void SetStartStopButtonEnable(bool enabled);

        void UpdateCalculations(int calculations);

        void DisableSideBar(BusyStatus busyStatus);

        void EnableSideBar();

        void UpdateChart(LineChartDto dto);

        void ClearChart();

        void ClearStats();

        /// <summary>
        /// Takes the statistics rows and the balance chart data together with an IDataSet and an
        /// IProfile.
        /// </summary>
        void UpdateStats(InfoRecord[] infoRecords, BalanceChartDto dto, IDataSet dataSet, IProfile profile);

        void SetSymbols(int optionTag, string[] symbols);

        void AddMarket(string[] sources, string[] symbols, DataId dataId, int tag);

        void RemoveMarket(int optionTag);

        /// <summary>
        /// UpdateDataSources replaces the list of source names. UpdateSymbols addresses a source by
        /// its name rather than by a row tag.
        /// </summary>
        void UpdateDataSources(string[] dataSourceNames);

        void UpdateSymbols(string dataSourceName, string[] symbols);

        IEnumerable<DataId> GetMarkets();
    }
}
