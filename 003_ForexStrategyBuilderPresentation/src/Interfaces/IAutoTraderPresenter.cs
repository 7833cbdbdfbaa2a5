/*
 * Presenter contract for the auto trader page. Besides SetView and the View_* lifecycle calls, it
 * handles adding and closing connections, strategy zoom and description edits, and market and
 * account info requests. It also handles start/stop per connection id and navigation to the trader
 * settings and auto-start pages. The trade settings dialog's accept, cancel and reset buttons come
 * back here, and only accept carries the edited StrategyTradeSettings.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAutoTraderPresenter Interface.
    /// </summary>
    public interface IAutoTraderPresenter
    {
        void SetView(IAutoTraderPage autoTraderPage, object pageDto);

        void View_Closing();
        void View_Load();
        void View_Enter();
        void View_Leave();
        void ConnectionHelp_Click();
        void AddConnection();
        void ConnectionID_TextChanged(string text);
        void CloseConnection();
        void ActiveRecordChanged(int connectionId);
        void StrategyZoomInClicked();
        void StrategyZoomOutClicked();
        void StrategyDescriptionChanged(string strategyDescription);
        void RequestMarketInfo();
        void RequestAccountInfo();

        void StartStopTradeClicked(int connectionId);
        void NavigateTraderSettings();
        void NavigateAutoStartPage();

        void BtnSettings_Clicked();

        void StrategyTradeSettings_AcceptClicked(StrategyTradeSettings tradeSettings);
        void StrategyTradeSettings_CancelClicked();
        void StrategyTradeSettings_ResetClicked();
    }
}
