/*
 * Draws a vertical column of equal-height rows, each a bold group label or a selectable tab, and
 * handles the mouse itself instead of using child controls. Row positions come from ItemHeight and
 * Padding.Top, and OnPaint and ItemIndexAt use the same arithmetic, so what is drawn and what is
 * hit agree. The mouse handlers update activeItem and hoverIndex and invalidate, and OnPaint reads
 * that state to choose each row's colours. The active tab is kept by name, not index, so it stays
 * correct as rows are appended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A vertical bar of tabs grouped under labels. Clicking a tab makes it active and raises
    /// ActiveTabChanged; setting ActiveItem raises nothing.
    /// </summary>
    public class SideTabBar : Control
    {
        /// <summary>
        /// Rows in display order; row i is drawn at Padding.Top + i * ItemHeight.
        /// </summary>
        private readonly List<SideBarItem> items = new List<SideBarItem>();
        private string activeItem;
        /// <summary>
        /// Row under the pointer, label rows included, or -1 when the pointer is over no row.
        /// </summary>
        private int hoverIndex = -1;

        public SideTabBar()
        {
            // The control paints every pixel itself with double buffering, and ResizeRedraw
            // repaints the whole bar on a resize so rows stretch to the new width.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            ActiveTabBackColor = SystemColors.Highlight;
            ActiveTabForeColor = SystemColors.HighlightText;
            HoverTabBackColor = SystemColors.ControlLight;
            HoverTabForeColor = SystemColors.ControlText;
            LabelForeColor = SystemColors.ControlText;
            PageBackColor = SystemColors.Control;
            DisabledForeColor = SystemColors.GrayText;
        }

        public event EventHandler<ActiveTabChangedEventArgs> ActiveTabChanged;

        public Color ActiveTabBackColor { get; set; }
        public Color ActiveTabForeColor { get; set; }
        public Color HoverTabBackColor { get; set; }
        public Color HoverTabForeColor { get; set; }
        public Color LabelForeColor { get; set; }
        public Color PageBackColor { get; set; }
        public Color DisabledForeColor { get; set; }

        /// <summary>
        /// Names of the tabs in display order; labels are left out.
        /// </summary>
        public string[] TabItems
        {
            get { return items.Where(item => !item.IsLabel).Select(item => item.Name).ToArray(); }
        }

        /// <summary>
        /// Name of the active tab, or null.
        /// </summary>
        public string ActiveItem
        {
            get { return activeItem; }
            set
            {
                // Any string is stored; a name that matches no tab leaves every tab unhighlighted.
                activeItem = value;
                Invalidate();
            }
        }

        public void AddTab(string name)
        {
            AddTab(name, name);
        }

        public void AddTab(string name, string text)
        {
            items.Add(new SideBarItem(name, text, false));
            Invalidate();
        }

        public void AddLabel(string name, string text)
        {
            items.Add(new SideBarItem(name, text, true));
            Invalidate();
        }

        public void ClearItems()
        {
            items.Clear();
            // Active and hover state are reset with the list, so no stale name or index points
            // past it.
            activeItem = null;
            hoverIndex = -1;
            Invalidate();
        }

        private int ItemHeight
        {
            // With a 15-pixel font each row is 25 pixels tall.
            get { return Font.Height + 10; }
        }

        private int ItemIndexAt(int y)
        {
            int index = (y - Padding.Top) / ItemHeight;
            // With Padding.Top 4 and rows of 25, y 30 gives 26 / 25 = 1, the second row. The y
            // check is needed because integer division truncates toward zero: y 2 would give (-2)
            // / 25 = 0 and hit the first row. Points below the last row give -1.
            return y >= Padding.Top && index < items.Count ? index : -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int index = ItemIndexAt(e.Y);
            // Right clicks, labels and the already active tab are ignored, so ActiveTabChanged
            // fires only when the active tab really changes.
            if (e.Button == MouseButtons.Left && index >= 0 && !items[index].IsLabel && items[index].Name != activeItem)
            {
                ActiveItem = items[index].Name;
                EventHandler<ActiveTabChangedEventArgs> handler = ActiveTabChanged;
                if (handler != null)
                    handler(this, new ActiveTabChangedEventArgs(activeItem));
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int index = ItemIndexAt(e.Y);
            // Repaints only when the pointer crosses into another row, not on every move.
            if (index != hoverIndex)
            {
                hoverIndex = index;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hoverIndex = -1;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);

            using (var labelFont = new Font(Font, FontStyle.Bold))
            {
                for (int i = 0; i < items.Count; i++)
                {
                    SideBarItem item = items[i];
                    var rectangle = new Rectangle(0, Padding.Top + i * ItemHeight, ClientSize.Width, ItemHeight);
                    Color foreColor = ForeColor;
                    // Branch order sets priority: a label never gets a fill, the active tab's fill
                    // wins over hover, and hover shows only while the control is enabled.
                    if (item.IsLabel)
                    {
                        foreColor = LabelForeColor;
                    }
                    else if (item.Name == activeItem)
                    {
                        using (var brush = new SolidBrush(ActiveTabBackColor))
                            g.FillRectangle(brush, rectangle);
                        foreColor = ActiveTabForeColor;
                    }
                    else if (i == hoverIndex && Enabled)
                    {
                        using (var brush = new SolidBrush(HoverTabBackColor))
                            g.FillRectangle(brush, rectangle);
                        foreColor = HoverTabForeColor;
                    }

                    // While disabled, every row but the active tab is greyed, labels included.
                    if (!Enabled && item.Name != activeItem)
                        foreColor = DisabledForeColor;

                    // Labels sit at a fixed 4-pixel indent while tabs use Padding.Left.
                    int indent = item.IsLabel ? 4 : Padding.Left;
                    var textRectangle = new Rectangle(indent, rectangle.Top, rectangle.Width - indent, rectangle.Height);
                    TextRenderer.DrawText(g, item.Text, item.IsLabel ? labelFont : Font, textRectangle, foreColor,
                                          TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }

            // A one-pixel line in the page colour down the right edge.
            using (var pen = new Pen(PageBackColor))
                g.DrawLine(pen, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height);
        }

        private sealed class SideBarItem
        {
            public SideBarItem(string name, string text, bool isLabel)
            {
                Name = name;
                Text = text;
                IsLabel = isLabel;
            }

            public string Name { get; private set; }
            public string Text { get; private set; }
            public bool IsLabel { get; private set; }
        }
    }
}
