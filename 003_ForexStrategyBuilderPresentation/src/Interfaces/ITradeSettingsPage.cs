using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Trader settings view, edited through its presenter.
    /// </summary>
    public interface ITradeSettingsPage
    {
        /// <summary>
        /// Gets or sets a value indicating whether relevant changes are reported by the View to be handled by the Presenter.
        /// </summary>
        bool IsReportChanges { set; }

        LongTradeEntryPrice LongTradeLogicPrice { get; set; }
        /// <summary>
        /// How far ahead of the bar close the bar close logic acts.
        /// </summary>
        int BarCloseAdvance { get; set; }
        /// <summary>
        /// When true, the two slippage values below are not the ones in use.
        /// </summary>
        bool IsAutoSlippage { get; set; }
        int SlippageEntryOrders { get; set; }
        int SlippageExitOrders { get; set; }
        bool IsTradeJournalShowSystemMessages { get; set; }
        /// <summary>
        /// Number of records the journal keeps.
        /// </summary>
        int TradeJournalLength { get; set; }
    }
}
