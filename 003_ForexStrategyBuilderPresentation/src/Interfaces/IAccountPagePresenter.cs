/*
 * Presenter contract for the account page. After SetView, the view reports changes to the profile,
 * data source, symbol, exchange rate and account, and calls UpdateRates with an account currency.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAccountPagePresenter Interface.
    /// </summary>
    public interface IAccountPagePresenter
    {
        void SetView(IAccountPage accountPage, object pageDto);
        void View_Closing();
        void SelectedProfileChanged(string profileName);
        void AccountChanged(string profileName);
        void SelectedDataSourceChanged(string dataSourceName);
        void SelectedSymbolChanged(string dataSourceName, string symbol);
        void AccountExchangeRateChanged(string dataSourceName, string symbol);
        void UpdateRates(string accountCurrency);
    }
}
