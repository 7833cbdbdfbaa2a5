/*
 * Fills the journal grid with one row for each bar, up to the smaller of the data's bar count and
 * the session count of the statistics. Each row joins that bar's prices with the last position of
 * its session, and the balance and equity. IsWarningRow reads the stored statistics while the base
 * grid formats cells, painting ambiguous bars. Rows are added in bar order from zero, so a row
 * index is also a bar index; SelectedBar, ScrollToBar and the selection handler all depend on
 * that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The journal of the Bar Explorer: one row a bar, with its prices, the position at its close,
    /// the balance and the equity; ambiguous bars are drawn in the warning colours.
    /// </summary>
    public sealed class JournalByBars : JournalGrid
    {
        /// <summary>
        /// Kept after SetUpJournal returns because IsWarningRow consults it each time a cell is
        /// formatted.
        /// </summary>
        private IStatsBuffer stats;
        /// <summary>
        /// Starts at -1, so the first selection, even of row 0, raises SelectedBarChange.
        /// </summary>
        private int selectedBar = -1;

        /// <summary>
        /// The three arrays line up by index as header, column type and Excel format for 16
        /// columns; Row must return its values in this same order. The money columns use
        /// MoneyFormat, which makes the base grid append the unit to their headers.
        /// </summary>
        public JournalByBars()
            : base(new[] {"Bar", "Date", "Open", "High", "Low", "Close", "Volume", "Transaction", "Direction",
                          "Lots", "Orders", "Price", "Profit Loss", "Balance", "Equity", "Backtest"},
                   new[] {typeof(int), typeof(DateTime), typeof(double), typeof(double), typeof(double), typeof(double),
                          typeof(int), typeof(string), typeof(string), typeof(double), typeof(int), typeof(double),
                          typeof(double), typeof(double), typeof(double), typeof(string)},
                   new[] {"0", "yyyy-mm-dd hh:mm", "0.00000", "0.00000", "0.00000", "0.00000", "0", "@", "@", "0.00",
                          "0", "0.00000", MoneyFormat, MoneyFormat, MoneyFormat, "@"})
        {
        }

        /// <summary>
        /// The bar of the current row.
        /// </summary>
        public int SelectedBar
        {
            // With no current row this returns 0, which cannot be told apart from the first bar.
            get { return CurrentRow != null ? CurrentRow.Index : 0; }
        }

        public event EventHandler SelectedBarChange;

        public void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            stats = statsBuffer;
            // Before the first back-test there is no data and no result: the table is empty.
            int bars = dataSet == null || statsBuffer == null ? 0 : Math.Min(dataSet.Bars, statsBuffer.Session.Length);
            // Example: 1000 bars of data and 998 sessions give 998 rows, for bars 0 to 997; with
            // no data or no statistics the table is cleared to empty.
            FillTable(Enumerable.Range(0, bars).Select(bar => Row(dataSet, bar)));
        }

        private object[] Row(IDataSet dataSet, int bar)
        {
            List<Position> positions = stats.Session[bar].Positions;
            // Only the last position of the bar is shown; it is null when the session holds none.
            Position position = positions.Count > 0 ? positions[positions.Count - 1] : null;
            // Bars before FirstBar show no position even when their session holds one.
            bool hasPosition = position != null && bar >= stats.FirstBar;
            // Empty numeric cells use DBNull.Value and empty text cells use string.Empty to suit
            // the typed columns; the cast to object lets the lots branch share a type with DBNull.
            // The bar number is shown from 1, so bar 0 reads 1.
            return new object[]
                       {
                           bar + 1, dataSet.Time[bar], Price(dataSet, dataSet.Open[bar]), Price(dataSet, dataSet.High[bar]),
                           Price(dataSet, dataSet.Low[bar]), Price(dataSet, dataSet.Close[bar]), dataSet.Volume[bar],
                           hasPosition ? stats.SummaryTrans(bar).ToString() : string.Empty,
                           hasPosition ? position.PosDir.ToString() : string.Empty,
                           hasPosition ? (object) position.PosLots : DBNull.Value,
                           stats.Session[bar].Orders.Count,
                           hasPosition ? Price(dataSet, position.PosPrice) : DBNull.Value,
                           hasPosition ? Money(position.PosProfitLoss, position.PosMoneyProfitLoss) : DBNull.Value,
                           Money(stats.Balance(bar), stats.MoneyBalance(bar)),
                           Money(stats.Equity(bar), stats.MoneyEquity(bar)),
                           stats.BackTestEval(bar) == BacktestEval.AMBIGUOUS_TRADE ? "Ambiguous" : string.Empty
                       };
        }

        public void ScrollToBar(int bar)
        {
            // A bar outside the rows, including any bar when the table is empty, is ignored.
            if (bar < 0 || bar >= RowCount)
                return;
            // Moving the current cell moves the selected row, which OnSelectionChanged then
            // compares with selectedBar.
            CurrentCell = Rows[bar].Cells[0];
            FirstDisplayedScrollingRowIndex = bar;
        }

        protected override bool IsWarningRow(int rowIndex)
        {
            // Header cells are formatted with row index -1, and formatting can happen before
            // SetUpJournal, so the index and the statistics are both checked first.
            return stats != null && rowIndex >= 0 && rowIndex < stats.Session.Length &&
                   stats.BackTestEval(rowIndex) == BacktestEval.AMBIGUOUS_TRADE;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            // Stops repeat events when the selection fires again for the row already recorded.
            if (CurrentRow == null || CurrentRow.Index == selectedBar)
                return;
            selectedBar = CurrentRow.Index;
            if (SelectedBarChange != null)
                SelectedBarChange(this, EventArgs.Empty);
        }
    }
}
