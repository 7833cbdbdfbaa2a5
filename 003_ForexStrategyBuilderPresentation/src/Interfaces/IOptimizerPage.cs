/*
 * Defines the view for the Optimizer page. The presenter enables and disables the option panels,
 * side bar and buttons, pushes progress, counters, statistics, charts and parameter values, and
 * opens or closes the settings dialogs. Parameters travel both ways as OptimizerParam arrays:
 * GetOptimizerParams reads them, and UpdateOptimizerParamsValues writes the values back.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Optimizer page.
    /// </summary>
    public interface IOptimizerPage
    {
        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        string StrategyName { get; set; }

        /// <summary>
        /// Set-only, like StartStopError and IsReportChanges, so the page offers no way to read
        /// these values back.
        /// </summary>
        bool ResetEnabled { set; }

        bool CollectionNameEnabled { set; }

        string CollectionId { get; set; }

        void DisableOptionPanels();

        void EnableOptionPanels();

        void SetOptionsGroup(string text);

        void SetOptionParam(OptimizerParameterDto optimizerParameterDto);

        void DisableSideBar(BusyStatus busyStatus);

        void EnableSideBar();

        void DisableOptionsAndButtons();

        void EnableOptionsAndButtons();
        
        string StartStopError { set; }

        /// <summary>
        /// Readable and writable. SetOOSPercents takes no argument, and the presenter's
        /// OOSPercent_Changed receives the value going the other way.
        /// </summary>
        int OOSPercent { get; set; }

        void SelectAllOptions();

        void SelectNoneOptions();

        void SelectRandomOptions();

        void UpdateProgress(int progressPercent);

        void SetStartStopButton(StartStopStatus status);

        void SetOptimizerSettings(OptimizerSettings optimizerSettings);

        void CloseOptionsDialogs();

        /// <summary>
        /// Takes the data set together with an IStatsBuffer, not the InfoRecord rows used by the
        /// statistics methods.
        /// </summary>
        void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer);

        void UpdateInputParameters(InfoRecord[] infoRecords);

        void UpdateCalculations(int count);

        void UpdateStrategies(int count);

        void UpdateCollected(int count);

        void UpdateAccountStatistics(InfoRecord[] infoRecords);

        /// <summary>
        /// Takes a BalanceChartDto together with an IDataSet and an IProfile, the same shape as the
        /// balance part of IMultiMarketsPage.UpdateStats.
        /// </summary>
        void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile);

        void ShowSettingsDialog();

        OptimizerParam[] GetOptimizerParams();

        void UpdateOptimizerParamsValues(OptimizerParam[] optimizerParams);

        void ClearOptimizerParameters();

        void SetOOSPercents();

        /// <summary>
        /// SetStartStopButton sets the status that is shown, and this method only takes a bool for
        /// whether the button is enabled.
        /// </summary>
        void SetStartStopButtonEnable(bool status);
    }
}
