/*
 * Strategy page presenter that receives its view through SetView, then is told of sub-page
 * changes, mode switches and page closing.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IStrategyPagePresenter
    {
        void SetView(IStrategyPage strategyPage);
        void SubPageChanged(string newPageName, object pageDto);
        void BuilderTraderModeChanged();
        void OnPageClosing();
    }
}
