/*
 * Paints a scrolling log of journal records one fixed-height row each, with a docked scroll bar as
 * its only child control. AppendReccord and ClearMessages change the records, and they and every
 * resize call SetScrollBar to fit the scroll range to the record and row counts. OnPaint draws
 * from the scroll bar's value onward, so appending, the wheel and the bar itself only need to
 * change that value, which repaints. Icon images come from GetIcon once per kind and are cached
 * for all panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The trade journal: one row a record, with its icon, time, strategy name and message, the
    /// newest at the bottom. Appending a record scrolls to it.
    /// </summary>
    public class TraderJournalPanel : Control
    {
        private const int Border = 4;
        /// <summary>
        /// Shared by every panel and filled in OnPaint the first time each icon kind is drawn.
        /// </summary>
        private static readonly Dictionary<JournalIcons, Image> Icons = new Dictionary<JournalIcons, Image>();
        private readonly List<JournalRecord> records = new List<JournalRecord>();
        private readonly VScrollBar vScrollBar;

        public TraderJournalPanel()
        {
            // With Opaque set no background is drawn for the control, so OnPaint clears to
            // BackColor itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw,
                     true);

            vScrollBar = new VScrollBar {Parent = this, Dock = DockStyle.Right, TabStop = true, SmallChange = 1};
            // Any change of the first visible row, whatever its source, repaints the rows.
            vScrollBar.ValueChanged += (sender, e) => Invalidate();
            MouseWheel += TraderJournalPanel_MouseWheel;
        }

        /// <summary>
        /// Shows the strategy name before each message.
        /// </summary>
        public bool ShowStrategyName { get; set; }

        /// <summary>
        /// Shows the time of day only, without the date.
        /// </summary>
        public bool ShortDate { get; set; }

        private int RowHeight
        {
            // At least 16 pixels for the icon plus 2 of spacing; a 15-pixel font gives 18.
            get { return Math.Max(Font.Height, 16) + 2; }
        }

        private int VisibleRows
        {
            // Whole rows that fit inside the borders, never fewer than one: a client height of 188
            // with 18-pixel rows gives (188 - 8) / 18 = 10.
            get { return Math.Max((ClientSize.Height - 2 * Border) / RowHeight, 1); }
        }

        public void AppendReccord(JournalRecord record)
        {
            records.Add(record);
            SetScrollBar();
            // Puts the new record on the last visible row. With 50 records and 10 rows, Maximum is
            // 49 and LargeChange 10, so the value is 40 and records 40 to 49 show; with 3 records
            // the result -7 is raised to 0.
            vScrollBar.Value = Math.Max(vScrollBar.Maximum - vScrollBar.LargeChange + 1, 0);
            Invalidate();
        }

        public void ClearMessages()
        {
            records.Clear();
            SetScrollBar();
            Invalidate();
        }

        public void SelectVScrollBar()
        {
            vScrollBar.Select();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SetScrollBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int width = ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width : 0);
            int rowHeight = RowHeight;
            // A hidden bar means every record fits, so painting starts at the first.
            int first = vScrollBar.Visible ? vScrollBar.Value : 0;
            using (Brush brush = new SolidBrush(ForeColor))
            {
                // Counting to VisibleRows inclusive draws one more row, which the bottom edge may
                // cut off; the count check stops at the last record.
                for (int row = 0; row <= VisibleRows && first + row < records.Count; row++)
                {
                    JournalRecord record = records[first + row];
                    int y = Border + row * rowHeight;
                    Image icon;
                    if (!Icons.TryGetValue(record.Icon, out icon))
                        Icons[record.Icon] = icon = GetIcon(record.Icon);
                    // The 16-pixel icon is centred in the row; the text starts 20 pixels further
                    // in, leaving a 4-pixel gap after the icon.
                    g.DrawImage(icon, Border, y + (rowHeight - 16) / 2, 16, 16);
                    string text = record.Time.ToString(ShortDate ? "HH:mm:ss" : "yyyy-MM-dd HH:mm:ss") + "   " +
                                  (ShowStrategyName ? record.StrategyName + "   " : string.Empty) + record.Message;
                    g.DrawString(text, Font, brush, new RectangleF(Border + 20, y, width - Border - 20, rowHeight));
                }
            }
        }

        private void SetScrollBar()
        {
            int visibleRows = VisibleRows;
            // Hidden while every record fits. Maximum count - 1 with LargeChange set to the
            // visible rows makes count - visibleRows the last value the bar itself reaches.
            vScrollBar.Visible = records.Count > visibleRows;
            vScrollBar.Minimum = 0;
            vScrollBar.LargeChange = visibleRows;
            vScrollBar.Maximum = Math.Max(records.Count - 1, 0);
        }

        private void TraderJournalPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!vScrollBar.Visible) return;
            // Each wheel event moves three rows whatever its size; a positive delta lowers the
            // value, bringing older records into view.
            int value = vScrollBar.Value - Math.Sign(e.Delta) * 3;
            // Clamped to the same last-page value that AppendReccord uses, and never below 0.
            vScrollBar.Value = Math.Max(Math.Min(value, vScrollBar.Maximum - vScrollBar.LargeChange + 1), 0);
        }

        private static Image GetIcon(JournalIcons icon)
        {
            switch (icon)
            {
                case JournalIcons.System:
                    return Resources.journal_system;
                case JournalIcons.Warning:
                    return Resources.journal_warning;
                case JournalIcons.Error:
                // Error and Disconnected share one image; any kind not listed gets the information
                // icon.
                case JournalIcons.Disconnected:
                    return Resources.journal_error;
                case JournalIcons.Connected:
                    return Resources.journal_connected;
                case JournalIcons.Currency:
                    return Resources.journal_currency;
                case JournalIcons.Blocked:
                    return Resources.journal_blocked;
                case JournalIcons.Internet:
                    return Resources.internet;
                case JournalIcons.StartTrading:
                    return Resources.journal_start_trading;
                case JournalIcons.StopTrading:
                    return Resources.journal_stop_trading;
                case JournalIcons.OrderBuy:
                    return Resources.ord_buy;
                case JournalIcons.OrderSell:
                    return Resources.ord_sell;
                case JournalIcons.OrderClose:
                    return Resources.ord_close;
                case JournalIcons.Recalculate:
                    return Resources.recalculate;
                case JournalIcons.BarOpen:
                    return Resources.journal_bar_open;
                case JournalIcons.BarClose:
                    return Resources.journal_bar_close;
                case JournalIcons.PosBuy:
                    return Resources.pos_buy;
                case JournalIcons.PosSell:
                    return Resources.pos_sell;
                case JournalIcons.PosSquare:
                    return Resources.pos_square;
                case JournalIcons.Symbol:
                    return Resources.journal_tick;
                default:
                    return Resources.journal_information;
            }
        }
    }
}
