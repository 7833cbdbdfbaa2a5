/*
 * Trade journal presenter, given its view by SetView and told when the view closes.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITradeJournalPeresenter
    {
        void SetView(ITradeJournalPage journalPage);
        void View_Closing();
    }
}
