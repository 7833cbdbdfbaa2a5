/*
 * Connects the account page view to the profile manager and the data source manager. It copies a
 * profile's account currency, initial account, leverage and info-in-currency flag into the view,
 * and writes the user's edits back to the profile. It also keeps the shown account exchange rate
 * in step with the selected data source, symbol and account currency. SetView must run before any
 * other handler, because every handler uses the stored view. Writes to the view are wrapped in
 * IsReportChanges false/true pairs. UpdateRates downloads rates in parallel through the currency
 * helper, stores the ones that succeeded and shows a summary box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class AccountPagePresenter : IAccountPagePresenter
    {
        private readonly ICurrencyHelper currencyHelper;
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IDialogService dialogService;
        private readonly ITranslationManager translationManager;
        private readonly IProfileManager profileManager;
        /// <summary>
        /// Set only while SetView fills the view. If SelectedProfileChanged or
        /// SelectedDataSourceChanged run while it is set, they skip the exchange rate lookup.
        /// </summary>
        private bool isInitializing = false;
        private IAccountPage accountPage;

        /// <summary>
        /// Every dependency is checked for null, so a missing service fails at construction rather
        /// than on the first event; tm is kept as translationManager.
        /// </summary>
        public AccountPagePresenter(IProfileManager profileManager, IDataSourceManager dataSourceManager,
            IDataHolder dataHolder, ICurrencyHelper currencyHelper, IDialogService dialogService,
            ITranslationManager tm)
        {
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");

            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (currencyHelper == null)
                throw new ArgumentNullException("currencyHelper");

            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            if (tm == null)
                throw new ArgumentNullException("tm");

            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.dataHolder = dataHolder;
            this.currencyHelper = currencyHelper;
            this.dialogService = dialogService;
            this.translationManager = tm;
        }

        /// <summary>
        /// Assign IAccountPage view to the presenter
        /// </summary>
        /// <param name="accountPage">IAccountPage view</param>
        public void SetView(IAccountPage accountPage, object pageDto)
        {
            // Unlike some other page presenters, a null view is rejected here, since every later
            // handler dereferences accountPage.
            if (accountPage == null)
                throw new ArgumentNullException("accountPage");

            this.accountPage = accountPage;
            isInitializing = true;
            this.accountPage.IsReportChanges = false;

            this.accountPage.ProfilesNames = profileManager.ProfilesNames;
            // The page DTO's string form names the profile when one is passed; a null DTO, or a
            // ToString that returns null, falls back to the last used profile.
            this.accountPage.SelectedProfileName = (pageDto != null ? pageDto.ToString() : null)
                ?? this.profileManager.LastUsedProfileName;
            this.accountPage.DataSourceNames = dataSourceManager.DataSourceNames;
            // The data source list is assigned before the selection, so the last used name can be
            // chosen from it.
            this.accountPage.SelectedDataSourceName = dataSourceManager.LastUsedDataSourceName;

            // Reporting is switched back on before isInitializing is cleared; both stay in their
            // initial state only for the duration of this method.
            this.accountPage.IsReportChanges = true;
            isInitializing = false;
        }

        /// <summary>
        /// Changes the Account Page when the selected profile changes.
        /// </summary>
        /// <param name="profileName"></param>
        public void SelectedProfileChanged(string profileName)
        {
            // All four account fields are written with reporting off, then reporting is restored
            // before the rate is refreshed.
            accountPage.IsReportChanges = false;

            IProfile profile = profileManager.GetProfile(profileName);
            accountPage.AccountCurrency = profile.AccountCurrency;
            accountPage.InitialAccount = profile.InitialAccount;
            accountPage.Leverage = profile.Leverage;
            accountPage.IsInfoInCurrency = profile.IsInfoInCurrency;

            accountPage.IsReportChanges = true;

            // During SetView the data source and symbol may not be chosen yet, so the rate lookup
            // is left out.
            if (isInitializing)
                return;

            // A new profile can bring a different account currency, which changes which exchange
            // rate applies.
            SetAccExch(accountPage.SelectedDataSourceName, accountPage.SelectedSymbol);
        }

        /// <summary>
        /// Changes the Profile when the Account Parameters change.
        /// </summary>
        /// <param name="profileName"></param>
        public void AccountChanged(string profileName)
        {
            // Reads the four values back from the view into the named profile and hands it to
            // ChangeProfile; the currency may have changed, so the rate is refreshed afterwards.
            IProfile profile = profileManager.GetProfile(profileName);
            profile.AccountCurrency = accountPage.AccountCurrency;
            profile.InitialAccount = accountPage.InitialAccount;
            profile.Leverage = accountPage.Leverage;
            profile.IsInfoInCurrency = accountPage.IsInfoInCurrency;

            profileManager.ChangeProfile(profile);

            SetAccExch(accountPage.SelectedDataSourceName, accountPage.SelectedSymbol);
        }

        /// <summary>
        /// Changes the Symbols list when the data source changes.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public void SelectedDataSourceChanged(string dataSourceName)
        {
            accountPage.IsReportChanges = false;
            // The symbol list is replaced with reporting off.
            accountPage.Symbols = dataSourceManager.GetSymbols(dataSourceName);
            accountPage.IsReportChanges = true;

            if (isInitializing)
                return;

            // Outside SetView, the rate is looked up for the new data source with whatever symbol
            // the view now has selected.
            SetAccExch(dataSourceName, accountPage.SelectedSymbol);
        }

        /// <summary>
        /// Changes the Account Exchange Rate when the data source and the symbol change.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="symbol">Instrument symbol</param>
        public void SelectedSymbolChanged(string dataSourceName, string symbol)
        {
            SetAccExch(dataSourceName, symbol);
        }

        /// <summary>
        /// Handles AccountExchangeRateChanged event
        /// </summary>
        /// <param name="dataSourceName">Data source</param>
        /// <param name="symbol">Symbol</param>
        public void AccountExchangeRateChanged(string dataSourceName, string symbol)
        {
            // A non-empty validation result is shown as the error and nothing is stored; an empty
            // result clears the error shown on the page.
            string accountCurrency = accountPage.AccountCurrency;
            double accountExchangeRate = accountPage.AccountExchangeRate;

            string result = dataSourceManager.ValidateAccountExchangeRate(dataSourceName, symbol, accountCurrency,
                accountExchangeRate);
            accountPage.AccountExchangeRateError = result;
            if (!string.IsNullOrEmpty(result))
                return;

            // After a valid rate is stored, the symbol's instrument properties are read again and
            // pushed to the data holder, so the held data uses the new rate.
            dataSourceManager.SetAccountExchangeRate(dataSourceName, symbol, accountCurrency, accountExchangeRate);

            // Update instrument properties in the Data Holder
            InstrumentProperties instrumentProperties = dataSourceManager.GetSymbol(dataSourceName, symbol);
            dataHolder.ChangeInstrumentProperties(dataSourceName, symbol, instrumentProperties);
        }

        /// <summary>
        /// Updates the rates
        /// </summary>
        public void UpdateRates(string accountCurrency)
        {
            // GetAccountRatesFromDS blocks until all downloads finish, so the button stays
            // disabled for the whole download.
            accountPage.SetUpdateRatesButtonEnabled(false);
            List<AccExch> accExchList = GetAccountRatesFromDS(accountCurrency);
            accountPage.SetUpdateRatesButtonEnabled(true);

            // Only entries whose download succeeded are stored, all under the currently selected
            // data source.
            accExchList.Where(d => d.Success).ToList().ForEach(d =>
                dataSourceManager.SetAccountExchangeRate(accountPage.SelectedDataSourceName, d.Symbol, d.Account, d.Rate));

            // Refreshes the displayed rate, which may have been among those just stored.
            SetAccExch(accountPage.SelectedDataSourceName, accountPage.SelectedSymbol);

            // Every entry carries the same account, so the stable OrderBy keeps symbol order;
            // failed downloads are listed too, each line ending in a newline.
            string sMessage = string.Concat(
                accExchList.OrderBy(d => d.Account).Select(d => d.Message + Environment.NewLine));

            dialogService.ShowInfoBox(sMessage, translationManager.T("Interface", "Account Exchange Rates"));
        }

        /// <summary>
        /// Saves the Profiles.
        /// </summary>
        public void View_Closing()
        {
            profileManager.SaveProfiles();
        }

        /// <summary>
        /// Sets the Account Exchange Rate
        /// </summary>
        /// <param name="dataSourceName">Data source</param>
        /// <param name="symbol">Symbol</param>
        private void SetAccExch(string dataSourceName, string symbol)
        {
            // Clears any earlier validation error, then fills rate, rate info and the enabled flag
            // from the data source manager's answer for the current account currency.
            accountPage.AccountExchangeRateError = string.Empty;
            string account = accountPage.AccountCurrency;
            AerInfo aerInfo = dataSourceManager.GetAccountExchangeRate(dataSourceName, symbol, account);
            accountPage.IsReportChanges = false;
            accountPage.AccountExchangeRate = aerInfo.Rate;
            accountPage.RateInfo = aerInfo.RateInfo;
            accountPage.IsRateEnabled = aerInfo.RateEnabled;
            accountPage.IsReportChanges = true;
        }

        /// <summary>
        /// Calculates the Cross rate
        /// </summary>
        /// <param name="account">Account currency</param>
        /// <returns>Account cross rates</returns>
        private List<AccExch> GetAccountRatesFromDS(string account)
        {
            // Builds one entry per symbol of the selected data source whose rate is enabled. The
            // AerInfo RateInfo becomes the couple to download.
            string dataSourceName = accountPage.SelectedDataSourceName;
            string[] symbols = dataSourceManager.GetSymbols(dataSourceName);

            List<AccExch> result = new List<AccExch>();
            symbols.ToList().ForEach(s =>
            {
                AerInfo aerInfo = dataSourceManager.GetAccountExchangeRate(dataSourceName, s, account);
                AccExch o = new AccExch(s, account, aerInfo.RateInfo);
                if (aerInfo.RateEnabled && !result.Contains(o))
                    result.Add(o);
            });

            // Parallel exchange rate downloading
            result.AsParallel().ForAll(UpdateAccExch);

            return result;
        }

        private void UpdateAccExch(AccExch o)
        {
            // Success and rate are recorded on the entry, along with a message for the summary;
            // the rate is left at zero on failure.
            OperationResult<double> downloadForexRateResult = currencyHelper.DownloadForexRate(o.Couple);
            o.Success = downloadForexRateResult.Success;
            if (downloadForexRateResult.Success)
            {
                o.Rate = downloadForexRateResult.Result;
                // Symbols containing JPY show three decimals, others five: a rate of 110.12345
                // prints as 110.123, and 1.234567 as 1.23457.
                string sFormat = o.Symbol.Contains("JPY") ? " {2:F3}" : " {2:F5}";
                o.Message = string.Format(
                    translationManager.T("General", "Account: {0}, Symbol: {1}, Rate:") + sFormat,
                    o.Account, o.Symbol, downloadForexRateResult.Result);
            }
            else
            {
                o.Message = string.Format(
                    translationManager.T("General", "Account: {0}, Symbol: {1}, Error: {2}"),
                    o.Account, o.Symbol, downloadForexRateResult.ErrorMessage);
            }
        }

        #region Account Exchange Rates

        /// <summary>
        /// Holds one symbol's download job. The symbol, account and couple are fixed at
        /// construction; rate, success and message are filled in later by UpdateAccExch.
        /// </summary>
        private sealed class AccExch
        {
            private readonly string symbol;
            private readonly string account;
            private readonly string sCouple;
            private double rate;
            private bool success;
            private string message;

            public AccExch(string symbol, string account, string couple)
            {
                this.symbol = symbol;
                this.account = account;
                this.sCouple = couple;
            }

            public string Symbol
            {
                get { return symbol; }
            }

            public string Account
            {
                get { return account; }
            }

            public string Couple
            {
                get { return sCouple; }
            }

            public double Rate
            {
                get { return rate; }
                set { rate = value; }
            }

            public bool Success
            {
                get { return success; }
                set { success = value; }
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }
        }

        #endregion Account Exchange Rates
    }
}
