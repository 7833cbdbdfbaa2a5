/*
 * Draws one bar of a back-test enlarged, with a header strip and a labelled line for each order
 * executed in that bar. SetUpJournal must supply the data set and the statistics buffer before
 * anything beyond the background is painted. SelectedBar chooses the bar, and TranslateHeaders
 * replaces the two header words. OnPaint reads the bar's prices from the data set and reads the
 * ambiguity flag, orders and positions from stats.Session[bar]. It scales the vertical axis to the
 * bar and its orders. IsClosing colours each order by whether the position it produced is closed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The selected bar of the Bar Explorer drawn large, with the prices of its orders and of the
    /// position at its close.
    /// </summary>
    public sealed class ExplorerChart : Control
    {
        /// <summary>
        /// Pixel margin used around the header text, above and below the chart area, and between
        /// the candle and the order labels.
        /// </summary>
        private const int Space = 5;

        private IDataSet data;
        private IStatsBuffer stats;
        /// <summary>
        /// These default words are shown until TranslateHeaders replaces them.
        /// </summary>
        private string barText = "Bar";
        private string ambiguousText = "Ambiguous";

        public ExplorerChart()
        {
            // Paints everything in OnPaint through a double buffer, which avoids flicker.
            // ResizeRedraw is needed because the price scale depends on the client height.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Zero-based index into both the data set and stats.Session, shown in the header as one
        /// higher. It is not validated or repainted on set, so the host must invalidate the
        /// control; an out-of-range value just leaves the control blank.
        /// </summary>
        public int SelectedBar { get; set; }

        public Color TableHeaderBack { get; set; }
        public Color TableHeaderFore { get; set; }
        public Color ColorBarWhite { get; set; }
        public Color ColorBarBlack { get; set; }
        public Color ColorChartGrid { get; set; }
        public Color ColorSignalRed { get; set; }
        public Color ColorTradeClose { get; set; }
        public Color ColorTradeLong { get; set; }
        public Color ColorTradeShort { get; set; }

        /// <summary>
        /// OnPaint draws only the background until both of these are non-null.
        /// </summary>
        public void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            data = dataSet;
            stats = statsBuffer;
        }

        public void TranslateHeaders(ITranslationManager tm)
        {
            barText = tm.T("Journal", "Bar");
            ambiguousText = tm.T("Journal", "Ambiguous");
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int headerHeight = Font.Height + 2;
            // The background is cleared before this guard, so a missing source or an out-of-range
            // bar leaves an empty control rather than a stale picture.
            if (data == null || stats == null || SelectedBar < 0 || SelectedBar >= data.Bars || SelectedBar >= stats.Session.Length)
                return;

            int bar = SelectedBar;
            // For example, 5 digits gives "F5", so a price prints as 1.23450.
            string format = "F" + data.Properties.Digits;
            string header = string.Format(CultureInfo.InvariantCulture, "{0} {1}  {2:yyyy-MM-dd HH:mm}  O {3}  H {4}  L {5}  C {6}",
                                          barText, bar + 1, data.Time[bar], data.Open[bar].ToString(format, CultureInfo.InvariantCulture),
                                          data.High[bar].ToString(format, CultureInfo.InvariantCulture),
                                          data.Low[bar].ToString(format, CultureInfo.InvariantCulture),
                                          data.Close[bar].ToString(format, CultureInfo.InvariantCulture));
            Session session = stats.Session[bar];
            if (session.BacktestEval == BacktestEval.AMBIGUOUS_TRADE)
                header += "  " + ambiguousText;
            using (var headerBack = new SolidBrush(TableHeaderBack))
            using (var headerFore = new SolidBrush(session.BacktestEval == BacktestEval.AMBIGUOUS_TRADE ? ColorSignalRed : TableHeaderFore))
            {
                g.FillRectangle(headerBack, 0, 0, ClientSize.Width, headerHeight);
                g.DrawString(header, Font, headerFore, Space, 1);
            }

            // The chart area runs from under the header down to Space pixels above the bottom;
            // below 10 pixels of height only the header is drawn.
            int top = headerHeight + Space;
            int bottom = ClientSize.Height - Space;
            if (bottom - top < 10)
                return;
            // The scale covers the bar's low and high plus every order price, so orders placed
            // outside the bar still fall inside the drawing.
            double min = data.Low[bar], max = data.High[bar];
            foreach (Order order in session.Orders)
            {
                min = Math.Min(min, order.OrdPrice);
                max = Math.Max(max, order.OrdPrice);
            }
            // A flat bar whose orders all sit at its price gives max equal to min; widening by one
            // Point avoids a division by zero in y.
            if (max <= min)
                max = min + data.Properties.Point;
            // Maps min to bottom and max to top. With top 25, bottom 195, min 1.1000 and max
            // 1.1020, the price 1.1010 gives 195 - 0.001*170/0.002 = 110.
            Func<double, float> y = price => (float) (bottom - (price - min) * (bottom - top) / (max - min));

            // The bar
            const int BarLeft = 40, BarWidth = 30;
            // A dashed line at the close price runs across the full width.
            using (var gridPen = new Pen(ColorChartGrid) {DashStyle = DashStyle.Dash})
                g.DrawLine(gridPen, 0, y(data.Close[bar]), ClientSize.Width, y(data.Close[bar]));
            g.DrawLine(new Pen(ForeColor), BarLeft + BarWidth / 2f, y(data.High[bar]), BarLeft + BarWidth / 2f, y(data.Low[bar]));
            // The body runs from the higher of open and close down to the lower one. It is at
            // least 1 pixel tall, so a bar with open equal to close still shows.
            float bodyTop = y(Math.Max(data.Open[bar], data.Close[bar]));
            float bodyHeight = Math.Max(y(Math.Min(data.Open[bar], data.Close[bar])) - bodyTop, 1);
            using (var body = new SolidBrush(data.Close[bar] >= data.Open[bar] ? ColorBarWhite : ColorBarBlack))
                g.FillRectangle(body, BarLeft, bodyTop, BarWidth, bodyHeight);
            g.DrawRectangle(new Pen(ForeColor), BarLeft, bodyTop, BarWidth, bodyHeight);

            // The orders
            float left = BarLeft + BarWidth + 2 * Space;
            using (var foreBrush = new SolidBrush(ForeColor))
                foreach (Order order in session.Orders)
                {
                    // An order whose position is closed gets ColorTradeClose whatever its
                    // direction; other orders are coloured by buy or sell.
                    Color color = IsClosing(session, order)
                                      ? ColorTradeClose
                                      : order.OrdDir == OrderDirection.Buy ? ColorTradeLong : ColorTradeShort;
                    using (var pen = new Pen(color, 2))
                        g.DrawLine(pen, BarLeft - Space, y(order.OrdPrice), left, y(order.OrdPrice));
                    // The label shows the order number plus one, the direction, the price and the
                    // note, vertically centred on the order's line.
                    g.DrawString(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", order.OrdNumb + 1, order.OrdDir,
                                               order.OrdPrice.ToString(format, CultureInfo.InvariantCulture), order.OrdNote),
                                 Font, foreBrush, left, y(order.OrdPrice) - Font.Height / 2f);
                }
        }

        /// <summary>
        /// Returns whether the first position made by this order is closed, and false when no
        /// position of the session carries the order's number.
        /// </summary>
        private static bool IsClosing(Session session, Order order)
        {
            foreach (Position position in session.Positions)
                if (position.PosOrdNumb == order.OrdNumb)
                    return position.PosDir == PosDirection.Closed;
            return false;
        }
    }
}
