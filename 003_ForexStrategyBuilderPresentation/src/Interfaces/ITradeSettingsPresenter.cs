/*
 * Trade settings presenter that takes its view and page DTO, then handles setting changes and
 * closing.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITradeSettingsPresenter
    {
        void SetView(ITradeSettingsPage tradeSettingsPage, object pageDto);
        void View_Closing();
        void SettingsChanged();
    }
}
