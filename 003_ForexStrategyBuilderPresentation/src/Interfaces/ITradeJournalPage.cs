/*
 * Trade journal view that appends journal records, clears them and selects its vertical scroll
 * bar.
 */
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITradeJournalPage
    {
        void AppendReccord(JournalRecord record);

        void ClearMessages();

        void SelectVScrollBar();
    }
}
