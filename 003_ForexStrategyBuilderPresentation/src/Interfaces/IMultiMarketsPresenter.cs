/*
 * Defines the presenter for the MultiMarkets page. SetView gives it the IMultiMarketsPage and an
 * untyped pageDto, and the rest handle life-cycle, start and stop, and per-row events.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the MultiMarkets tester page.
    /// </summary>
    public interface IMultiMarketsPresenter
    {
        void SetView(IMultiMarketsPage multiMarketsPage, object pageDto);

        void View_Load();

        void View_Closing();

        void View_Enter();

        void View_Leave();

        void AddMarket_Clicked();

        void Option_Changed();

        /// <summary>
        /// Row events carry an int tag, as the page's per-row methods do. A data source change also
        /// passes the new DataId.
        /// </summary>
        void Option_DataSourceChanged(int tag, DataId dataId);

        void Option_OptionClosing(int tag);

        void ControlStrip_StartStopClick(StartStopStatus status);
    }
}
