/*
 * Shows the positions of one bar in a grid. SetUpJournal reads them from the statistics buffer at
 * SelectedBar and turns each position into a row: number, transaction, direction, lots, order,
 * price, and three money columns.
 */
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The positions of the selected bar.
    /// </summary>
    public sealed class JournalPositions : JournalGrid
    {
        /// <summary>
        /// The arrays give each column its header, cell type and format, and the last three use
        /// MoneyFormat. Their order must match the row cells built in SetUpJournal.
        /// </summary>
        public JournalPositions()
            : base(new[] {"Position", "Transaction", "Direction", "Lots", "Order", "Price", "Profit Loss", "Balance", "Equity"},
                   new[] {typeof(int), typeof(string), typeof(string), typeof(double), typeof(int), typeof(double),
                          typeof(double), typeof(double), typeof(double)},
                   new[] {"0", "@", "@", "0.00", "0", "0.00000", MoneyFormat, MoneyFormat, MoneyFormat})
        {
        }

        public int SelectedBar { get; set; }

        public void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            // A missing buffer or a SelectedBar outside the session's range leaves the table
            // empty.
            Position[] positions = statsBuffer != null && SelectedBar >= 0 && SelectedBar < statsBuffer.Session.Length
                                       ? statsBuffer.Session[SelectedBar].Positions.ToArray()
                                       : new Position[0];
            // Each money cell passes Money both the plain value and the Money-prefixed value of
            // the position. Position and order numbers are shown from one, so 0 appears as 1.
            FillTable(positions.Select(position => new object[]
                                                       {
                                                           position.PosNumb + 1, position.PosTransaction.ToString(),
                                                           position.PosDir.ToString(), position.PosLots, position.PosOrdNumb + 1,
                                                           Price(dataSet, position.PosPrice),
                                                           Money(position.PosProfitLoss, position.PosMoneyProfitLoss),
                                                           Money(position.Balance, position.MoneyBalance),
                                                           Money(position.Equity, position.MoneyEquity)
                                                       }));
        }
    }
}
