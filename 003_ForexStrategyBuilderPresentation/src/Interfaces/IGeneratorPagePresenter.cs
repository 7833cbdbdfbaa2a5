using System.ComponentModel;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Generator Page Presenter
    /// </summary>
    public interface IGeneratorPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="generatorPage"></param>
        /// <param name="pageDto"></param>
        /// <param name="synchronize"></param>
        void SetView(IGeneratorPage generatorPage, object pageDto, ISynchronizeInvoke synchronize);

        /// <summary>
        /// Executes actions when the form is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Executes actions when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Changes the strategy properties
        /// </summary>
        void StrategyLayout_PropertiesSlotClicked();

        /// <summary>
        /// Changes a slot parameters
        /// </summary>
        /// <param name="slotNumber">Slot number</param>
        void StrategyLayout_StrategySlotClicked(int slotNumber);

        /// <summary>
        /// Toggles locking of all indicators
        /// </summary>
        void BtnLockAll_Click();

        /// <summary>
        /// Toggles linking of all indicators
        /// </summary>
        void BtnLinkAll_Click();

        /// <summary>
        /// Toggles locking of all indicators
        /// </summary>
        void BtnUnlockAll_Click();

        /// <summary>
        /// Shows the panel with common settings 
        /// </summary>
        void BtnCommon_Clicked();

        /// <summary>
        /// Shows the panel with settings 
        /// </summary>
        void BtnSettings_Clicked();

        /// <summary>
        /// Shows the panel with the indicator options
        /// </summary>
        void BtnIndicators_Clicked();

        /// <summary>
        /// The common options have changed
        /// </summary>
        /// <param name="options">Common options</param>
        void CommonDialog_OptionChanged(GeneratorOptions options);

        /// <summary>
        /// Apply button is clicked
        /// </summary>
        /// <param name="options">Common options</param>
        void CommonDialog_AcceptClicked(GeneratorOptions options);

        /// <summary>
        /// Discard button is clicked
        /// </summary>
        void CommonDialog_ResetClicked();

        /// <summary>
        /// Cancel button is clicked
        /// </summary>
        void CommonDialog_CancelClicked();

        /// <summary>
        /// The settings have changed
        /// </summary>
        /// <param name="settings">Settings</param>
        void SettingsDialog_OptionChanged(GeneratorSettings settings);

        /// <summary>
        /// Apply button is clicked
        /// </summary>
        /// <param name="settings">Settings</param>
        void SettingsDialog_AcceptClicked(GeneratorSettings settings);

        /// <summary>
        /// Discard button is clicked
        /// </summary>
        void SettingsDialog_ResetClicked();

        /// <summary>
        /// Cancel button is clicked
        /// </summary>
        void SettingsDialog_CancelClicked();

        /// <summary>
        /// The indicators options have changed
        /// </summary>
        /// <param name="indicators">The indicators</param>
        void IndicatorsDialog_OptionChanged(IndicatorNamesBySlots indicators);

        /// <summary>
        /// Apply button is clicked
        /// </summary>
        /// <param name="indicators">The indicators</param>
        void IndicatorsDialog_AcceptClicked(IndicatorNamesBySlots indicators);

        /// <summary>
        /// Discard button is clicked
        /// </summary>
        void IndicatorsDialog_ResetClicked();

        /// <summary>
        /// Cancel button is clicked
        /// </summary>
        void IndicatorsDialog_CancelClicked();

        /// <summary>
        /// Starts/Stops the generator
        /// </summary>
        void ControlStrip_StartStopClick(Enums.StartStopStatus status);

        /// <summary>
        /// Resets the strategy
        /// </summary>
        void ResetStrategy_Clicked();

        /// <summary>
        /// Navigate to Acceptance citeria
        /// </summary>
        void NavigateToAcceptanceCriteria();

        /// <summary>
        /// Updates the dynamic inforamtion above the chart
        /// </summary>
        /// <param name="info">Dynamic info</param>
        void UpdateDynamicInfo(string info);

        /// <summary>
        /// Out of Sample percetage has changed
        /// </summary>
        /// <param name="oosPercent">New percentage value</param>
        void OOSPercent_Changed(int oosPercent);
    }
}
