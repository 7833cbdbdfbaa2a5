/*
 * Presenter contract for the balance chart page: binding, lifecycle callbacks and dynamic info
 * text updates.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IBalanceChartPagePresenter
    {
        void SetView(IBalanceChartPage balanceChartPage, object pageDto);
        void View_Load();
        void View_Leave();
        void View_Enter();
        void View_Closing();
        void UpdateDynamicInfo(string info);
    }
}
