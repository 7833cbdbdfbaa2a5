/*
 * Paints its own tab headers. OnDrawItem fills each header in the normal, hover or selected
 * colours, then draws its caption and an optional separator strip. OnMouseMove and OnMouseLeave
 * track the header under the mouse in hoverIndex and repaint when it changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A tab control whose tab headers are painted with the given normal, hover and selected
    /// colours, with a separator line between the headers and the pages.
    /// </summary>
    public class ModernTabControl : TabControl
    {
        /// <summary>
        /// Index of the header under the mouse, or -1 when there is none.
        /// </summary>
        private int hoverIndex = -1;

        public ModernTabControl()
        {
            // Owner drawing makes the control call OnDrawItem for each header; double buffering
            // limits flicker from the hover repaints.
            DrawMode = TabDrawMode.OwnerDrawFixed;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            TabNormalBackColor = SystemColors.Control;
            TabNormalForeColor = SystemColors.ControlText;
            TabHoverBackColor = SystemColors.ControlLight;
            TabHoverForeColor = SystemColors.ControlText;
            TabSelectedBackColor = SystemColors.Highlight;
            TabSelectedForeColor = SystemColors.HighlightText;
        }

        public Color TabNormalBackColor { get; set; }
        public Color TabNormalForeColor { get; set; }
        public Color TabHoverBackColor { get; set; }
        public Color TabHoverForeColor { get; set; }
        public Color TabSelectedBackColor { get; set; }
        public Color TabSelectedForeColor { get; set; }
        public Color SeparatorColor { get; set; }
        /// <summary>
        /// Zero, the default, draws no separator.
        /// </summary>
        public int SeparatorWidth { get; set; }

        /// <summary>
        /// Underlines the caption of the selected tab.
        /// </summary>
        public bool TextUnderline { get; set; }

        /// <summary>
        /// The caption painted on the tab header of the page with this index.
        /// </summary>
        protected virtual string GetTabCaption(int index)
        {
            // A subclass can override this to paint a caption other than the page's Text.
            return TabPages[index].Text;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = GetTabRect(e.Index);
            bool isSelected = e.Index == SelectedIndex;
            // The selected header keeps its selected colours even under the mouse.
            bool isHover = e.Index == hoverIndex && !isSelected;
            Color backColor = isSelected ? TabSelectedBackColor : isHover ? TabHoverBackColor : TabNormalBackColor;
            Color foreColor = isSelected ? TabSelectedForeColor : isHover ? TabHoverForeColor : TabNormalForeColor;

            using (var brush = new SolidBrush(backColor))
                g.FillRectangle(brush, bounds);

            // A font is built from the control's font at each draw, and only the selected caption
            // can be underlined.
            using (var font = new Font(Font, isSelected && TextUnderline ? FontStyle.Underline : FontStyle.Regular))
                TextRenderer.DrawText(g, GetTabCaption(e.Index), font, bounds, foreColor,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            if (SeparatorWidth > 0)
            {
                // For tabs aligned to the bottom the separator runs along the header's top;
                // otherwise it runs along the bottom. With bounds from 0 to 24 and SeparatorWidth
                // 2, it fills rows 22 and 23.
                int top = Alignment == TabAlignment.Bottom ? bounds.Top : bounds.Bottom - SeparatorWidth;
                using (var brush = new SolidBrush(SeparatorColor))
                    g.FillRectangle(brush, bounds.Left, top, bounds.Width, SeparatorWidth);
            }

            base.OnDrawItem(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int index = -1;
            // Checks every header, so the last one containing the point wins; -1 stays when none
            // does.
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location))
                    index = i;

            // Repaints only when the hovered header changes, not on every mouse move.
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
    }
}
