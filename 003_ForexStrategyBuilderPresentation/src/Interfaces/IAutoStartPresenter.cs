/*
 * Presenter contract for the auto-start page: lifecycle callbacks plus populate, start,
 * save-script and auto-run toggle handlers.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IAutoStartPresenter
    {
        void SetView(IAutoStartPage autoStartPage, object pageDto);
        void View_Load();
        void View_Closing();
        void View_Enter();
        void View_Leave();
        void View_PopulateClicked();
        void View_StartClicked();
        void SaveScript();
        void AutoRunCheckedChanged(bool isAutoRun);
    }
}
