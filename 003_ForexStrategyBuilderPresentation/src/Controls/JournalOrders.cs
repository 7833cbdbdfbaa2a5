/*
 * Shows the orders of one bar in a grid. SetUpJournal takes that bar's orders from the statistics
 * buffer by SelectedBar and turns each order into one row.
 */
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The orders executed in the selected bar.
    /// </summary>
    public sealed class JournalOrders : JournalGrid
    {
        /// <summary>
        /// Header, cell type and format arrays run in parallel, one entry per column, in the same
        /// order as the row cells built in SetUpJournal.
        /// </summary>
        public JournalOrders()
            : base(new[] {"Order", "Direction", "Lots", "Price", "Position", "Note"},
                   new[] {typeof(int), typeof(string), typeof(double), typeof(double), typeof(int), typeof(string)},
                   new[] {"0", "@", "0.00", "0.00000", "0", "@"})
        {
        }

        public int SelectedBar { get; set; }

        public void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            // A missing buffer or a SelectedBar out of range, such as -1, leaves the table empty
            // rather than throwing.
            Order[] orders = statsBuffer != null && SelectedBar >= 0 && SelectedBar < statsBuffer.Session.Length
                                 ? statsBuffer.Session[SelectedBar].Orders.ToArray()
                                 : new Order[0];
            // Numbers stored from zero are shown from one, so order 0 appears as 1.
            FillTable(orders.Select(order => new object[]
                                                 {
                                                     order.OrdNumb + 1, order.OrdDir.ToString(), order.OrdLots,
                                                     Price(dataSet, order.OrdPrice), order.OrdPos + 1, order.OrdNote
                                                 }));
        }
    }
}
