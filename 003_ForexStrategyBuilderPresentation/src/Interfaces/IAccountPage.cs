/*
 * View contract for account settings. The presenter fills the profile, data source and symbol
 * lists through write-only setters. It reads and writes currency, initial account, leverage and
 * exchange rate, and shows rate errors and rate info as text.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAccountPage Interface.
    /// </summary>
    public interface IAccountPage
    {
        bool IsReportChanges { set; }
        bool IsInfoInCurrency { get; set; }
        bool IsRateEnabled { set; }

        double AccountExchangeRate { get; set; }
        int InitialAccount { get; set; }
        int Leverage { get; set; }

        string AccountCurrency { get; set; }
        string AccountExchangeRateError { set; }
        string SelectedProfileName { get; set; }
        string SelectedDataSourceName { get; set; }
        string SelectedSymbol { get; set; }
        string RateInfo { set; }

        string[] ProfilesNames { set; }
        string[] DataSourceNames { set; }
        string[] Symbols { set; }
        void SetUpdateRatesButtonEnabled(bool enabled);
    }
}
