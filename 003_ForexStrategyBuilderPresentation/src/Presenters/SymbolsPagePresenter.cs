/*
 * Drives the symbol-editing page. The user picks a data source and symbol, sees that symbol's
 * instrument properties, edits them with validation, and adds, deletes or reorders symbols.
 * SetView must be called before any other member: it stores the view, chooses the initial source
 * and symbol, and subscribes to strategy-usage and symbol-list events. View_Closing removes those
 * handlers and saves the data sources. Whenever the presenter pushes values into the view, it sets
 * IsReportChanges to false before the writes and back to true after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class SymbolsPagePresenter : ISymbolsPagePresenter
    {
        #region Members

        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Null until SetView runs. Only ValidateNewSymbolParameters checks it for null; the other
        /// members dereference it directly.
        /// </summary>
        private ISymbolsPage symbolsPage;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Each dependency is checked separately, so the exception names the first null argument.
        /// The translation manager is reported under the parameter name "tm".
        /// </summary>
        public SymbolsPagePresenter(IDataSourceManager dataSourceManager, IDataHolder dataHolder,
            IStrategyHolder strategyHolder, ITranslationManager tm)
        {
            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (tm == null)
                throw new ArgumentNullException("tm");

            this.dataSourceManager = dataSourceManager;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.translationManager = tm;
        }

        #endregion Constructor

        #region ISymbolsPagePresenter interface

        /// <summary>
        /// The view is checked only after the locals are declared, and before any state changes. A
        /// null view therefore leaves the presenter untouched and unsubscribed.
        /// </summary>
        public void SetView(ISymbolsPage symbolsPage, object pageDto)
        {
            string selectedDataSource = null;
            string selectedSymbol = null;
            DataId id = null;

            if (symbolsPage == null)
                throw new ArgumentNullException("symbolsPage");

            this.symbolsPage = symbolsPage;

            // The default selection is the last used data source and the first symbol it lists.
            selectedDataSource = dataSourceManager.LastUsedDataSourceName;
            // Stays null if the last used data source has no symbols; a pageDto may still
            // supply one below.
            selectedSymbol = dataSourceManager.GetSymbols(selectedDataSource).FirstOrDefault();

            // A pageDto replaces both defaults. Its string form is parsed into a DataId, whose
            // Source and Symbol become the selection even if the default source had symbols.
            if (pageDto != null)
            {
                id = new DataId(pageDto.ToString());
                selectedDataSource = id.Source;
                selectedSymbol = id.Symbol;
            }

            // Initializing view
            this.symbolsPage.IsReportChanges = false;
            // The list of source names is assigned before the selected name, so the selection
            // points at an entry already present in the list.
            this.symbolsPage.DataSourceNames = this.dataSourceManager.DataSourceNames;
            this.symbolsPage.SelectedDataSourceName = selectedDataSource;
            this.symbolsPage.SelectedSymbol = selectedSymbol;
            this.symbolsPage.IsReportChanges = true;

            // Subscribe to events
            strategyHolder.SymbolUsageChanged += StrategyHolder_SymbolUsageChanged;
            strategyHolder.DataSourcesUsageChanged += StrategyHolder_DataSourcesUsageChanged;
            dataSourceManager.SymbolsListChanged += DataSourceManager_SymbolsListChanged;
        }

        public void View_Closing()
        {
            // Unsubscribe to the events
            strategyHolder.SymbolUsageChanged -= StrategyHolder_SymbolUsageChanged;
            strategyHolder.DataSourcesUsageChanged -= StrategyHolder_DataSourcesUsageChanged;
            dataSourceManager.SymbolsListChanged -= DataSourceManager_SymbolsListChanged;

            // Saving happens after the handlers are removed, so events raised while saving do not
            // reach this presenter.
            dataSourceManager.SaveDataSources();
        }

        /// <summary>
        /// Only the symbol list is refreshed here. Choosing a symbol is left to the view, which
        /// then calls SelectedSymbolChanged.
        /// </summary>
        public void SelectedDataSourceChanged(string dataSourceName)
        {
            symbolsPage.IsReportChanges = false;
            symbolsPage.SymbolsNames = dataSourceManager.GetSymbols(dataSourceName);
            symbolsPage.IsReportChanges = true;
        }

        /// <summary>
        /// Clears old error texts, loads the stored properties and copies every field into the
        /// view. The base price field is enabled only for non-Forex instruments. The delete button
        /// state is recomputed after reporting is turned back on.
        /// </summary>
        public void SelectedSymbolChanged(string dataSourceName, string symbol)
        {
            IDataSource dataSource = null;
            IInstrumentProperties symbolProperties = null;

            symbolsPage.IsReportChanges = false;

            ResetAllEditBoxErrors();
            dataSource = dataSourceManager.GetDataSource(dataSourceName);
            // Looks the symbol up under the name returned by the data source object, not under the
            // raw parameter.
            symbolProperties = dataSourceManager.GetSymbol(dataSource.DataSourceName, symbol);

            symbolsPage.SymbolName = symbolProperties.Symbol;
            symbolsPage.SymbolType = symbolProperties.InstrType;
            symbolsPage.SymbolComment = symbolProperties.Comment;
            symbolsPage.SymbolBasePrice = symbolProperties.PriceIn;
            symbolsPage.Digits = symbolProperties.Digits;
            symbolsPage.PointValue = symbolProperties.Point;
            symbolsPage.BaseFileName = symbolProperties.BaseFileName;
            symbolsPage.LotSize = symbolProperties.LotSize;
            symbolsPage.MinLot = symbolProperties.MinLot;
            symbolsPage.LotStep = symbolProperties.LotStep;
            symbolsPage.Slippage = symbolProperties.Slippage;
            symbolsPage.Spread = symbolProperties.Spread;
            symbolsPage.SwapLong = symbolProperties.SwapLong;
            symbolsPage.SwapShort = symbolProperties.SwapShort;
            symbolsPage.SwapUnit = symbolProperties.SwapType;
            symbolsPage.Commission = symbolProperties.Commission;
            symbolsPage.CommissionUnit = symbolProperties.CommissionType;
            symbolsPage.CommissionScope = symbolProperties.CommissionScope;
            symbolsPage.CommissionTime = symbolProperties.CommissionTime;
            symbolsPage.IsBasePriceEnabled = symbolProperties.InstrType != InstrumentType.Forex;

            symbolsPage.IsReportChanges = true;

            UpdateSymbolEditingState();
        }

        /// <summary>
        /// Validates in two stages and stops at the first error. The name format is checked against
        /// the instrument type, then existence in the view's selected data source. After each stage
        /// the error text is shown and Add is enabled only when that text is null or empty. For
        /// example, an empty symbol sets an empty error, disables Add and returns false without
        /// calling the manager. If the presenter has no view yet, the method returns false and does
        /// nothing else.
        /// </summary>
        public bool ValidateNewSymbolParameters(string symbol, InstrumentType type)
        {
            string error = null;

            if (symbolsPage == null)
                return false;

            if (string.IsNullOrEmpty(symbol))
            {
                symbolsPage.SetNewSymbolNameError(string.Empty);
                symbolsPage.SetAddSymbolEnableState(false);
                return false;
            }

            error = dataSourceManager.ValidateSymbolName(symbol, type);
            symbolsPage.SetNewSymbolNameError(error);
            symbolsPage.SetAddSymbolEnableState(string.IsNullOrEmpty(error));

            if (!string.IsNullOrEmpty(error))
                return false;

            error = dataSourceManager.ValidateIfSymbolExists(symbolsPage.SelectedDataSourceName, symbol);
            symbolsPage.SetNewSymbolNameError(error);
            symbolsPage.SetAddSymbolEnableState(string.IsNullOrEmpty(error));

            return string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// Validation checks existence in the view's selected source, while the add itself uses the
        /// dataSourceName argument. The symbol list is refreshed before the new symbol is selected,
        /// so the selection refers to an item already in the list.
        /// </summary>
        public void AddSymbol(string dataSourceName, string symbol, InstrumentType type)
        {
            if (!ValidateNewSymbolParameters(symbol, type))
                return;
            dataSourceManager.AddSymbol(dataSourceName, symbol, type);
            symbolsPage.ResetAddNewSymbol();
            symbolsPage.SymbolsNames = dataSourceManager.GetSymbols(dataSourceName);
            symbolsPage.SelectedSymbol = symbol;
        }

        /// <summary>
        /// Gathers every DataId used by every strategy and refuses deletion if any of them matches
        /// this source and symbol. Otherwise it asks the user to confirm with text such as "Src:
        /// ABC", deletes the symbol and reloads the list.
        /// </summary>
        public void DeleteSymbol(string dataSourceName, string symbol)
        {
            // Check if the symbol is not used in a strategy
            List<DataId> usageList = new List<DataId>();
            string[] strategies = strategyHolder.StrategyNames;
            foreach (string strategyName in strategies)
                foreach (DataId id in strategyHolder.StrategyUsedDataId(strategyName))
                    if (!usageList.Contains(id)) usageList.Add(id);

            if (usageList.Any(dataId => dataId.Source == dataSourceName && dataId.Symbol == symbol))
            {
                // The format string is translated first, then the symbol name is inserted into its
                // {0} placeholder.
                symbolsPage.ShowMessage(
                    string.Format(
                        translationManager.T("General", "Cannot delete {0}. It is currently used in a strategy."),
                        symbol));
                return;
            }

            string message = dataSourceName + ": " + symbol;
            if (!symbolsPage.ConfirmDelete(message)) return;
            dataSourceManager.DeleteSymbol(dataSourceName, symbol);
            symbolsPage.SymbolsNames = dataSourceManager.GetSymbols(dataSourceName);
        }

        /// <summary>
        /// Nothing is written unless all five validators pass. The symbol name and instrument type
        /// are never copied from the view; every other editable field is.
        /// </summary>
        public void InstrumentPropertiesChanged(string dataSourceName, string symbol)
        {
            if (!ValidateInstrumentPropertiesValues()) return;

            InstrumentProperties properties = dataSourceManager.GetSymbol(dataSourceName, symbol);

            properties.Comment = symbolsPage.SymbolComment;
            properties.Digits = symbolsPage.Digits;
            properties.PriceIn = symbolsPage.SymbolBasePrice;
            properties.BaseFileName = symbolsPage.BaseFileName;
            properties.LotSize = symbolsPage.LotSize;
            properties.MinLot = symbolsPage.MinLot;
            properties.LotStep = symbolsPage.LotStep;
            properties.Slippage = symbolsPage.Slippage;
            properties.Spread = symbolsPage.Spread;
            properties.SwapLong = symbolsPage.SwapLong;
            properties.SwapShort = symbolsPage.SwapShort;
            properties.SwapType = symbolsPage.SwapUnit;
            properties.Commission = symbolsPage.Commission;
            properties.CommissionType = symbolsPage.CommissionUnit;
            properties.CommissionTime = symbolsPage.CommissionTime;
            properties.CommissionScope = symbolsPage.CommissionScope;

            // Called after all fields are assigned and before the object is handed to either
            // store, so both receive the object as it stands after the call.
            properties.SetPrecision();

            // The same properties instance goes to both the data source manager and the data
            // holder.
            dataSourceManager.ChangeSymbol(dataSourceName, symbol, properties);
            dataHolder.ChangeInstrumentProperties(dataSourceName, symbol, properties);
            // The point value flows one way only: it is read back from the properties into the
            // view, never from the view into the properties.
            symbolsPage.PointValue = properties.Point;
        }

        public void ReorderSymbols(string dataSourceName, string[] symbols)
        {
            // Only forwards the new order. The view's list is not reassigned here.
            dataSourceManager.ReorderSymbols(dataSourceName, symbols);
        }

        #endregion ISymbolsPagePresenter interface

        #region Services to View

        /// <summary>
        /// Usage changes can make the selected symbol deletable or not, so the delete button state
        /// is recomputed.
        /// </summary>
        private void StrategyHolder_DataSourcesUsageChanged(object sender, EventArgs e)
        {
            UpdateSymbolEditingState();
        }

        private void StrategyHolder_SymbolUsageChanged(object sender, SymbolChangedEventArgs e)
        {
            UpdateSymbolEditingState();
        }

        private void DataSourceManager_SymbolsListChanged(object sender, DataSourceChangedEventArgs e)
        {
            // Changes to any source other than the one shown are ignored. For the shown source,
            // the list is reloaded with reporting off.
            if (symbolsPage.SelectedDataSourceName != e.DataSourceName) return;

            symbolsPage.IsReportChanges = false;
            symbolsPage.SymbolsNames = dataSourceManager.GetSymbols(e.DataSourceName);
            symbolsPage.IsReportChanges = true;
        }

        #endregion Services to View

        #region Auxiliary functions

        /// <summary>
        /// Asks the manager whether the view's current selection can be deleted, and enables or
        /// disables the delete button to match. DeleteSymbol still runs its own usage check.
        /// </summary>
        private void UpdateSymbolEditingState()
        {
            bool mayDelete = false;
            mayDelete = dataSourceManager.CanDeleteSymbol(symbolsPage.SelectedDataSourceName,
                                                          symbolsPage.SelectedSymbol);
            symbolsPage.SetDeleteSymbolEnableState(mayDelete);
        }

        /// <summary>
        /// Runs all five validators even after one fails, so every field shows its own error at the
        /// same time. The method returns true only when every message is null or empty. For
        /// example, a valid comment with an invalid digits value makes the list hold one non-empty
        /// entry, so it returns false.
        /// </summary>
        private bool ValidateInstrumentPropertiesValues()
        {
            string errorMessage = null;

            List<string> errorList = new List<string>();

            errorMessage = dataSourceManager.ValidateSymbolComment(symbolsPage.SymbolComment);
            symbolsPage.SymbolCommentError = errorMessage;
            errorList.Add(errorMessage);

            errorMessage = dataSourceManager.ValidateSymbolDigits(symbolsPage.SymbolType, symbolsPage.SymbolName,
                                                                  symbolsPage.Digits);
            symbolsPage.SymbolDigitsError = errorMessage;
            errorList.Add(errorMessage);

            errorMessage = dataSourceManager.ValidateSymbolBasePrice(symbolsPage.SymbolType, symbolsPage.SymbolName,
                                                                     symbolsPage.SymbolBasePrice);
            symbolsPage.SymbolBasePriceError = errorMessage;
            errorList.Add(errorMessage);

            errorMessage = dataSourceManager.ValidateSymbolCommission(symbolsPage.CommissionUnit, symbolsPage.CommissionScope);
            symbolsPage.SymbolCommissionError = errorMessage;
            errorList.Add(errorMessage);

            errorMessage = dataSourceManager.ValidateBaseFileName(symbolsPage.BaseFileName);
            symbolsPage.SymbolBaseFileNameError = errorMessage;
            errorList.Add(errorMessage);

            return errorList.All(string.IsNullOrEmpty);
        }

        /// <summary>
        /// Run before a newly selected symbol is loaded, so error texts from the previous symbol do
        /// not remain beside the new values.
        /// </summary>
        private void ResetAllEditBoxErrors()
        {
            symbolsPage.SymbolCommentError = string.Empty;
            symbolsPage.SymbolDigitsError = string.Empty;
            symbolsPage.SymbolBasePriceError = string.Empty;
            symbolsPage.SymbolCommissionError = string.Empty;
            symbolsPage.SymbolBaseFileNameError = string.Empty;
        }

        #endregion
    }
}
