/*
 * Defines the presenter for the Optimizer page. SetView passes the IOptimizerPage and pageDto,
 * then life-cycle, start and stop, option-row, selection and settings-dialog events arrive as
 * handler calls.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Optimizer page presenter.
    /// </summary>
    public interface IOptimizerPagePresenter
    {
        void SetView(IOptimizerPage optimizerPage, object pageDto);

        void View_Load();

        void View_Enter();

        void View_Leave();

        void View_Closing();

        void ResetStrategy_Clicked();

        void ControlStrip_StartStopClick(StartStopStatus status);

        /// <summary>
        /// The only member here that returns a value. It takes an int delta and an IOptimizerOption
        /// and hands back an IOptimizerOption.
        /// </summary>
        IOptimizerOption SetOptionMinMaxValues(int delta, IOptimizerOption option);

        /// <summary>
        /// OptionChanged and AcceptClicked pass the dialog's OptimizerSettings. Reset and Cancel
        /// pass nothing.
        /// </summary>
        void SettingsDialog_OptionChanged(OptimizerSettings settings);

        void SettingsDialog_AcceptClicked(OptimizerSettings settings);

        void SettingsDialog_ResetClicked();

        void SettingsDialog_CancelClicked();

        void NavigateToAcceptanceCriteria();

        void BtnSettings_Clicked();

        void OptimizerOption_OptionChanged();

        /// <summary>
        /// Receives an OptimizerSelectParams value for the kind of selection requested.
        /// </summary>
        void SelectOptions_Click(OptimizerSelectParams status);

        void UpdateDynamicInfo(string info);

        void OOSPercent_Changed(int oosPercent);
    }
}
