/*
 * Displays a scrollable table of statistics: a name column and a total value column, plus long and
 * short value columns when IsShowLongShort is set. Update stores the four string arrays and has
 * CalculateListDimensions measure the widest entry of each column. SetClientSize then decides
 * which scroll bars are needed and sets their ranges. OnPaint draws the visible rows into an
 * off-screen bitmap, starting at the vertical scroll value, with column offsets from
 * CalculatePositions shifted left by the horizontal scroll value. Resizing reruns SetClientSize
 * and CalculatePositions, and with no names supplied the panel shows a waiting message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class AdditionalStatsPanel : Control
    {
        /// <summary>
        /// Gap in pixels placed after a column; three of these gaps are counted in the total table
        /// width.
        /// </summary>
        private const float LEFT_OFFSET = 6F;

        #region Local variables

        private IContainer components;
        private HScrollBar hscrollBar;
        private VScrollBar vscrollBar;

        private StringFormat baseText;

        /// <summary>
        /// Drawable area left after subtracting any visible scroll bars; SetClientSize sets it and
        /// OnPaint uses it as the bitmap size.
        /// </summary>
        private int paintHeight;
        private int paintWidth;

        /// <summary>
        /// True when Update received no names and false once data is stored; OnPaint draws rows
        /// only while this is false and names exist.
        /// </summary>
        private bool hasData;
        private string[] valueLong;
        private float posLongValue;
        private float posName;
        private float posShortValue;
        private float posTotalValue;
        private string[] statName;
        private float statNameWidth;
        /// <summary>
        /// Row height in pixels, the font height plus 4; for example, a 15 px font gives 19 px
        /// rows.
        /// </summary>
        private float statPerHeight;
        private float statTotalHeight;
        private int statTotalCount;
        private string[] statValue;
        private float statValueLongWidth;
        private float statValueShortWidth;
        private float statValueTotalWidth;
        private string[] valueShort;
        /// <summary>
        /// Number of whole rows that fit in paintHeight, capped at the row count; it sets the
        /// vertical scroll range.
        /// </summary>
        private int visibleCount;
        private int statTotalWidth;

        private Color backColor;
        private Color foreColor;

        #endregion

        public AdditionalStatsPanel()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.Opaque |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer,
                     true);

            InitializeComponent();
            // Builds the text format, row height and both scroll bars before the Resize handler is
            // attached, because that handler reads the scroll bars.
            SetNewSize();
            Resize += AdditionalStatsPanel_Resize;
        }

        /// <summary>
        /// Back color of control.
        /// </summary>
        [Description("Back color of control.")]
        [Category("Appearance")]
        [DefaultValue("#F6F6F6")]
        public override Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Fore color of control.
        /// </summary>
        [Description("Fore color of control.")]
        [Category("Appearance")]
        [DefaultValue("#1E1E1E")]
        public override Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        [Category("Behaviour")]
        [DefaultValue("false")]
        [Description("Is shows full statistics")]
        public bool IsShowLongShort { get; set; }

        protected override void Dispose(bool disposing)
        {
            // Detaches the resize, scroll and mouse-up handlers before the base disposal.
            Resize -= AdditionalStatsPanel_Resize;
            hscrollBar.Scroll -= vscrollBar_Scroll;
            vscrollBar.Scroll -= vscrollBar_Scroll;
            MouseUp -= AdditionalStatsPanel_MouseUp;

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

            BackColor = ColorTranslator.FromHtml("#F6F6F6");
            ForeColor = ColorTranslator.FromHtml("#1E1E1E");
        }

        private void AdditionalStatsPanel_Resize(object sender, EventArgs e)
        {
            // Recomputes the paint area and scroll ranges for the new size, then the column
            // offsets, which depend on paintWidth, and then repaints.
            SuspendLayout();
            SetClientSize();
            CalculatePositions();
            Invalidate();
            ResumeLayout(true);
        }

        private void SetNewSize()
        {
            baseText = new StringFormat {Trimming = StringTrimming.EllipsisCharacter};
            statPerHeight = Font.Height + 4;

            // hscrollBar
            hscrollBar = new HScrollBar
                             {
                                 Parent = this,
                                 Dock = DockStyle.Bottom,
                                 Enabled = false,
                                 Visible = false,
                                 SmallChange = 10,
                                 LargeChange = 30
                             };
            // Both scroll bars share one handler, which recomputes the column offsets and repaints
            // the table area.
            hscrollBar.Scroll += vscrollBar_Scroll;

            // vscrollBar
            vscrollBar = new VScrollBar
                             {
                                 Parent = this,
                                 Dock = DockStyle.Right,
                                 TabStop = true,
                                 Enabled = false,
                                 Visible = false,
                                 SmallChange = 1,
                                 LargeChange = 3,
                                 Maximum = 20
                             };
            // The vertical scroll value is a row index: SmallChange moves one row and LargeChange
            // three, and SetClientSize replaces Maximum.
            vscrollBar.Scroll += vscrollBar_Scroll;

            MouseUp += AdditionalStatsPanel_MouseUp;
            MouseWheel += AdditionalStatsPanel_MouseWheel;
        }

        private void AdditionalStatsPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!vscrollBar.Enabled)
                return;

            // Each wheel notch moves one SmallChange, and a positive delta (wheel up) scrolls
            // toward the first row.
            int smallchange = vscrollBar.SmallChange*(e.Delta > 0 ? -1 : 1);
            int newValue = vscrollBar.Value + smallchange;

            // Clamps to the highest value the bar itself can reach, Maximum - LargeChange + 1;
            // with 30 rows, 10 visible and LargeChange 3, Maximum is 22 and the limit is 20, so
            // the last view shows rows 20 to 29.
            if (newValue > vscrollBar.Maximum - vscrollBar.LargeChange + 1)
                newValue = vscrollBar.Maximum - vscrollBar.LargeChange + 1;
            if (newValue < vscrollBar.Minimum)
                newValue = vscrollBar.Minimum;

            vscrollBar.Value = newValue;
            Invalidate();
        }

        public void Update(AdditionalStatsPanelDto statsDto)
        {
            // A null DTO or a null name array leaves the stored arrays unchanged and sets hasData,
            // which makes OnPaint show the waiting text.
            if (statsDto?.AdditionalStatsParamName == null)
            {
                hasData = true;
                Invalidate();
                return;
            }

            hasData = false;

            // The value arrays are read with the same row index as the names, so each must have at
            // least as many entries as statName; valueLong and valueShort are read only when
            // IsShowLongShort is set.
            statName = statsDto.AdditionalStatsParamName;
            statValue = statsDto.AdditionalStatsValueTotal;
            valueLong = statsDto.AdditionalStatsValueLong;
            valueShort = statsDto.AdditionalStatsValueShort;

            // Measuring must come first, because SetClientSize compares the client size with the
            // measured table width and height.
            CalculateListDimensions();
            SetClientSize();

            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A zero-sized paint area would make the Bitmap constructor throw, so nothing is
            // drawn.
            if (paintWidth == 0 || paintHeight == 0)
                return;

            var dBmp = new Bitmap(paintWidth, paintHeight);
            var g = Graphics.FromImage(dBmp);
            g.Clear(BackColor);

            if (!hasData && statName != null)
            {
                // Offsets are recomputed on every paint so that they follow the current horizontal
                // scroll value.
                CalculatePositions();

                var brush = new SolidBrush(ForeColor);

                // Draws rows until the next row would start below the paint area, so the last row
                // may be partly cut off; the row index is offset by the vertical scroll value and
                // stops at the last entry.
                for (int i = 0; i*statPerHeight < paintHeight; i++)
                {
                    if (i + vscrollBar.Value >= statTotalCount)
                        break;

                    float y = i*statPerHeight;
                    var leftName = new PointF(posName, y);
                    var centerValue = new PointF(posTotalValue, y);
                    var rightName = new PointF(posLongValue, y);
                    var lefValue = new PointF(posShortValue, y);

                    g.DrawString(statName[i + vscrollBar.Value], Font, brush, leftName, baseText);
                    g.DrawString(statValue[i + vscrollBar.Value], Font, brush, centerValue, baseText);
                    if (IsShowLongShort)
                    {
                        g.DrawString(valueLong[i + vscrollBar.Value], Font, brush, rightName, baseText);
                        g.DrawString(valueShort[i + vscrollBar.Value], Font, brush, lefValue, baseText);
                    }
                }

                brush.Dispose();
                // The finished bitmap is passed to DibSection.DrawOnPaint with the paint size, and
                // then the bitmap and its Graphics are disposed.
                DibSection.DrawOnPaint(e.Graphics, dBmp, paintWidth, paintHeight);
                g.Dispose();
                dBmp.Dispose();
                return;
            }

            using (var brush = new SolidBrush(ForeColor))
            {
                g.DrawString("Waiting for data...", Font, brush, ClientRectangle);
            }

            DibSection.DrawOnPaint(e.Graphics, dBmp, paintWidth, paintHeight);
            g.Dispose();
            dBmp.Dispose();
        }

        private void CalculateListDimensions()
        {
            // Height of the whole table is the row count times the row height.
            statTotalCount = statName.Length;
            statTotalHeight = statTotalCount*statPerHeight;

            // Width data
            statNameWidth = 0;
            statValueTotalWidth = 0;
            statValueLongWidth = 0;
            statValueShortWidth = 0;

            // A Graphics from the control measures text in the control's Font; the long and short
            // widths stay 0 unless IsShowLongShort is set, so hidden columns take no width.
            Graphics g = CreateGraphics();

            for (int i = 0; i < statTotalCount; i++)
            {
                // Calculate control width
                SizeF size = g.MeasureString(statName[i], Font);
                float width = size.Width;
                if (width > statNameWidth)
                    statNameWidth = width;

                size = g.MeasureString(statValue[i], Font);
                width = size.Width;
                if (width > statValueTotalWidth)
                    statValueTotalWidth = width;

                if (IsShowLongShort)
                {
                    size = g.MeasureString(valueLong[i], Font);
                    width = size.Width;
                    if (width > statValueLongWidth)
                        statValueLongWidth = width;

                    size = g.MeasureString(valueShort[i], Font);
                    width = size.Width;
                    if (width > statValueShortWidth)
                        statValueShortWidth = width;
                }
            }
            g.Dispose();
            // Total width is the four column widths plus three gaps; for example, names at 120 and
            // totals at 60 with no long or short columns give 120 + 60 + 18 = 198.
            statTotalWidth = (int) (statNameWidth + statValueTotalWidth + statValueLongWidth + statValueShortWidth +
                                    3*LEFT_OFFSET);
        }

        private void SetClientSize()
        {
            paintWidth = ClientSize.Width;
            paintHeight = ClientSize.Height;

            // A 2-pixel tolerance keeps the horizontal bar hidden when the table overflows by only
            // a pixel or two.
            bool hscroolNed = paintWidth < statTotalWidth - 2;
            bool vscrollNed = paintHeight < statTotalHeight;

            // All commbinations
            if (hscroolNed && !vscrollNed)
            {
                //          false     true
                // false    none      vscroll
                // true     hscroll - hscroll and vscroll
                paintHeight = ClientSize.Height - hscrollBar.Height;
                // Showing one bar shrinks the area in the other direction, so the need for the
                // other bar is checked again against the reduced size.
                vscrollNed = paintHeight < statTotalHeight;
            }
            else if (vscrollNed && !hscroolNed)
            {
                //          false     true
                // false    none      vscroll
                // true     hscroll - hscroll and vscroll
                paintWidth = ClientSize.Width - vscrollBar.Width;
                hscroolNed = paintWidth < statTotalWidth - 2;
            }

            // Each needed bar takes its thickness from the paint area.
            if (hscroolNed)
                paintHeight = ClientSize.Height - hscrollBar.Height;

            if (vscrollNed)
                paintWidth = ClientSize.Width - vscrollBar.Width;

            vscrollBar.Enabled = vscrollNed;
            vscrollBar.Visible = vscrollNed;

            hscrollBar.Enabled = hscroolNed;
            hscrollBar.Visible = hscroolNed;
            hscrollBar.Value = 0;

            if (hscroolNed)
            {
                // The reachable value, Maximum - LargeChange + 1, becomes hmax - 1; for example, a
                // 400 px table in a 300 px area gives hmax 100, Maximum 128 and a last offset of
                // 99 px.
                int hmax = statTotalWidth - paintWidth;
                hscrollBar.Maximum = hmax + hscrollBar.LargeChange - 2;
            }

            // Integer truncation counts only whole rows; for example, 200 px with 19 px rows gives
            // 10.
            visibleCount = (int) Math.Min(paintHeight/statPerHeight, statTotalCount);

            vscrollBar.Value = 0;
            // Resets to the first row and sets Maximum so that the highest reachable value is
            // statTotalCount - visibleCount, the first row of the last full page.
            vscrollBar.Maximum = statTotalCount - visibleCount + vscrollBar.LargeChange - 1;
        }

        private void CalculatePositions()
        {
            // The name column starts at minus the horizontal scroll value only while the table is
            // wider than the paint area; each later column starts after the previous column's
            // widest text plus one gap.
            posName = paintWidth < statTotalWidth ? -hscrollBar.Value : 0;
            posTotalValue = posName + statNameWidth + LEFT_OFFSET;
            posLongValue = posTotalValue + statValueTotalWidth + LEFT_OFFSET;
            posShortValue = posLongValue + statValueLongWidth + LEFT_OFFSET;
        }

        private void vscrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            CalculatePositions();
            // Invalidates only the area not covered by visible scroll bars.
            int hscrollBarHeight = hscrollBar.Visible ? hscrollBar.Height : 0;
            int vscrollBarWidth = vscrollBar.Visible ? vscrollBar.Width : 0;

            var invalidateRect = new Rectangle(0, 0, Width - vscrollBarWidth, Height - hscrollBarHeight);
            Invalidate(invalidateRect);
        }

        private void AdditionalStatsPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Gives focus to the vertical scroll bar after every mouse-up over the panel.
            vscrollBar.Select();
        }
    }
}
