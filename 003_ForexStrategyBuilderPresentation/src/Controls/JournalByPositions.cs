/*
 * Lists the positions of the back-test in position-number order, skipping HOLD transactions unless
 * ShowTransfers is set. Because of that filter a row index no longer equals a bar, so rowBars
 * records the bar of each row as it is added, and SelectedBar reads it. SetUpJournal stores the
 * data and statistics and calls RedrawJournal, which is called again after ShowTransfers changes.
 * SelectedBarChange fires only when the selected bar changes, not merely the row.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The journal of all positions of the back-test; without transfers it leaves out the
    /// positions that are only carried into a new bar.
    /// </summary>
    public sealed class JournalByPositions : JournalGrid, IJournalByPositions
    {
        private IDataSet data;
        private IStatsBuffer stats;
        /// <summary>
        /// Entry i is the bar of table row i; it must be filled in the same loop as the rows to
        /// stay aligned.
        /// </summary>
        private readonly List<int> rowBars = new List<int>();
        /// <summary>
        /// Starts at -1, so the first selection raises SelectedBarChange even for bar 0.
        /// </summary>
        private int selectedBar = -1;

        /// <summary>
        /// The 11 headers, types and formats line up by index with the values built in
        /// RedrawJournal.
        /// </summary>
        public JournalByPositions()
            : base(new[] {"Position", "Bar", "Date", "Transaction", "Direction", "Lots", "Order", "Price",
                          "Profit Loss", "Balance", "Equity"},
                   new[] {typeof(int), typeof(int), typeof(DateTime), typeof(string), typeof(string), typeof(double),
                          typeof(int), typeof(double), typeof(double), typeof(double), typeof(double)},
                   new[] {"0", "0", "yyyy-mm-dd hh:mm", "@", "@", "0.00", "0", "0.00000", MoneyFormat, MoneyFormat, MoneyFormat})
        {
            // The base grid uses Text as the export header and file name, here "Journal by
            // Positions.xlsx".
            Text = "Journal by Positions";
        }

        /// <summary>
        /// Setting it changes nothing shown until RedrawJournal runs again.
        /// </summary>
        public bool ShowTransfers { private get; set; }

        /// <summary>
        /// The bar of the position in the current row.
        /// </summary>
        public int SelectedBar
        {
            // Rows without an entry in rowBars, and no current row, give 0.
            get { return CurrentRow != null && CurrentRow.Index < rowBars.Count ? rowBars[CurrentRow.Index] : 0; }
        }

        public event EventHandler SelectedBarChange;

        public void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            data = dataSet;
            stats = statsBuffer;
            RedrawJournal();
        }

        /// <summary>
        /// Fills the rows again, after the data or the transfers option changed.
        /// </summary>
        public void RedrawJournal()
        {
            // Cleared before the null check, so with no data SelectedBar falls back to 0.
            rowBars.Clear();
            if (data == null || stats == null)
                return;
            var rows = new List<object[]>();
            for (int number = 0; number < stats.PositionsTotal; number++)
            {
                Position position = stats.PosFromNumb(number);
                if (!ShowTransfers && position.PosTransaction == Transaction.HOLD)
                    continue;
                // PosCoordinates is indexed by the same position number as PosFromNumb.
                int bar = stats.PosCoordinates[number].Bar;
                rowBars.Add(bar);
                // Position and bar numbers are shown from 1; a negative order number means no
                // order and leaves the cell empty, else order 0 shows as 1.
                rows.Add(new object[]
                             {
                                 position.PosNumb + 1, bar + 1, data.Time[bar], position.PosTransaction.ToString(),
                                 position.PosDir.ToString(), position.PosLots,
                                 position.PosOrdNumb >= 0 ? (object) (position.PosOrdNumb + 1) : DBNull.Value,
                                 Price(data, position.PosPrice), Money(position.PosProfitLoss, position.PosMoneyProfitLoss),
                                 Money(position.Balance, position.MoneyBalance), Money(position.Equity, position.MoneyEquity)
                             });
            }
            // FillTable clears the old rows before adding these.
            FillTable(rows);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            // Compares bars, not rows: moving between two positions of bar 120 raises no event.
            if (CurrentRow == null || SelectedBar == selectedBar)
                return;
            selectedBar = SelectedBar;
            if (SelectedBarChange != null)
                SelectedBarChange(this, EventArgs.Empty);
        }
    }
}
