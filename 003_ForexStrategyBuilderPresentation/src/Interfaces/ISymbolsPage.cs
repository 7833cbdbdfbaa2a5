/*
 * Symbols page view whose data source and symbol lists are filled through write-only setters. The
 * selected symbol's instrument fields, such as lot sizing, digits, spread, swaps and commission
 * settings, are then read and written through this view. Validation problems come back as
 * per-field error strings. Adding or deleting symbols goes through enable-state setters, a delete
 * confirmation and a message box.
 */
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ISymbolsPage
    {

        /// <summary>
        /// Gets or sets a value indicating whether relevant changes are reported by the View to be handled by the Presenter.
        /// </summary>
        bool IsReportChanges { set; }

        bool IsBasePriceEnabled { set; }

        string[] DataSourceNames { set; }
        string[] SymbolsNames { set; }

        string SelectedDataSourceName { get; set; }
        string SelectedSymbol { get; set; }

        string SymbolName { get; set; }
        InstrumentType SymbolType { get; set; }
        string SymbolComment { get; set; }
        string SymbolBasePrice { get; set; }
        string BaseFileName { get; set; }
        int LotSize { get; set; }
        double MinLot { get; set; }
        double LotStep { get; set; }
        int Slippage { get; set; }
        int Digits { get; set; }
        double Spread { get; set; }
        double SwapLong { get; set; }
        double SwapShort { get; set; }
        double Commission { get; set; }

        /// <summary>
        /// Write-only in this contract, so the point value can be shown but cannot be read back as
        /// user input.
        /// </summary>
        double PointValue { set; }

        CommissionType SwapUnit { get; set; }
        CommissionType CommissionUnit { get; set; }
        CommissionScope CommissionScope { get; set; }
        CommissionTime CommissionTime { get; set; }

        string SymbolCommentError { set; }
        string SymbolDigitsError { set; }
        string SymbolBasePriceError { set; }
        string SymbolCommissionError { set; }
        string SymbolBaseFileNameError { set; }

        /// <summary>
        /// Reports a problem with the name typed for a new symbol, separately from the per-field
        /// error setters above.
        /// </summary>
        void SetNewSymbolNameError(string errorMessage);

        void SetAddSymbolEnableState(bool isEnabled);
        void SetDeleteSymbolEnableState(bool isEnabled);
        void ResetAddNewSymbol();

        bool ConfirmDelete(string name);
        void ShowMessage(string message);
    }
}
