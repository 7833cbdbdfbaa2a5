/*
 * Defines the presenter for the MultiTester page. SetView passes the IMultiTesterPage and pageDto,
 * and the remaining members are parameterless GUI handlers, except ControlStrip_StartStopClick,
 * which takes a StartStopStatus.
 */
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the MultiTester page.
    /// </summary>
    public interface IMultiTesterPresenter
    {
        void SetView(IMultiTesterPage multiTesterPage, object pageDto);

        void View_Load();

        void View_Closing();

        void View_Enter();

        void View_Leave();

        void BrowseStrategyFolder_Click();

        void ControlStrip_StartStopClick(StartStopStatus status);

        void SelectedDataSource_Changed();

        void OptionsChanged();
    }
}
