/*
 * Trade status presenter that receives its view, reacts to the view's load, enter, leave and
 * closing, and exposes a DataTable.
 */
using System.Data;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITradeStatusPresenter
    {
        void SetView(ITradeStatusPage tradeStatusPage, object pageDto);
        void View_Closing();
        void View_Load();
        void View_Enter();
        void View_Leave();
        DataTable Table { get; }
    }
}
