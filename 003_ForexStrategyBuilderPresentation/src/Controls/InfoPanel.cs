/*
 * Shows a list of name/value records as two text columns, with each row colored by its flag,
 * inside a WinForms control that has its own scroll bars. Update copies the records into three
 * parallel arrays and measures the widest name and value. It then decides which scroll bars are
 * needed and asks for a repaint; null or empty input switches the control to a waiting message
 * instead. Paint draws rows into an off-screen bitmap, starting at the record index held by the
 * vertical bar, and gets column x positions from SetColumnsPositions. Resize, scroll and wheel
 * events recompute that layout and invalidate the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class InfoPanel : Control
    {
        /// <summary>
        /// Used only to derive the dashed separator color from BackColor.
        /// </summary>
        private readonly IPaintService paintService;
        private const float Border = 6f;
        private HScrollBar hScrollBar;
        private VScrollBar vScrollBar;

        /// <summary>
        /// flags, paramNames and paramValues are filled together by Update and always have the same
        /// length, indexed by record.
        /// </summary>
        private InfoRecordFlag[] flags;

        private string[] paramNames;
        private string[] paramValues;

        /// <summary>
        /// Client height minus the horizontal bar when that bar is shown; Paint draws rows only
        /// within this height.
        /// </summary>
        private float visibleHeight;
        private float maxNameWidth;
        private float maxValueWidth;
        /// <summary>
        /// nameX and valueX are the x positions of the two columns, recomputed by
        /// SetColumnsPositions before each paint and on every scroll.
        /// </summary>
        private float nameX;
        private float dataHeight;
        private float rowHeight;
        private float valueX;
        private float visibleWidth;

        private StringFormat stringFormat;
        private int rowsCount;
        /// <summary>
        /// Number of whole rows that fit in visibleHeight, capped at rowsCount; it sets how far the
        /// vertical bar may scroll.
        /// </summary>
        private int visibleRows;

        /// <summary>
        /// When true, Paint shows only the waiting message and ignores the record arrays.
        /// </summary>
        private bool isWaitingForData;

        public InfoPanel()
        {
            // Opaque with AllPaintingInWmPaint means no background erase happens, so
            // InfoPanel_Paint must cover the whole client area itself, which it does with Clear.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            paintService = new PaintService();
            // Must run before the handlers are attached and before any Update call, because Update
            // and the handlers use the scroll bars created there.
            InitializeParameters();

            Resize += InfoPanel_Resize;
            Paint += InfoPanel_Paint;
            MouseEnter += InfoPanel_MouseEnter;
            MouseUp += InfoPanel_MouseUp;
            MouseWheel += InfoPanel_MouseWheel;
        }

        [Category("Appearance"), Description("Back color of control."), DefaultValue("#F6F6F6")]
        public override Color BackColor { get; set; }

        [Description("Fore color of control."), Category("Appearance"), DefaultValue("#1E1E1E")]
        public override Color ForeColor { get; set; }

        [Category("Appearance"), Description("Bad record back color."), DefaultValue("#FFE6E6")]
        public Color BackColorBad { get; set; }

        [Description("Bad record fore color."), Category("Appearance"), DefaultValue("#060606")]
        public Color ForeColorBad { get; set; }

        [Description("Very bad record back color."), DefaultValue("#FFE6E6"), Category("Appearance")]
        public Color BackColorVeryBad { get; set; }

        [Category("Appearance"), Description("Very bad record fore color."), DefaultValue("#060606")]
        public Color ForeColorVeryBad { get; set; }

        [Category("Appearance"), Description("Good record back color."), DefaultValue("#FFE6E6")]
        public Color BackColorGood { get; set; }

        [Category("Appearance"), Description("Good record fore color."), DefaultValue("#060606")]
        public Color ForeColorGood { get; set; }

        [Description("Very good record back color."), DefaultValue("#FFE6E6"), Category("Appearance")]
        public Color BackColorVeryGood { get; set; }

        [DefaultValue("#060606"), Category("Appearance"), Description("Very good fore color.")]
        public Color ForeColorVeryGood { get; set; }

        [Category("Appearance"), Description("Warning record back color."), DefaultValue("#FFE6E6")]
        public Color BackColorWarning { get; set; }

        [DefaultValue("#060606"), Description("Warning record fore color."), Category("Appearance")]
        public Color ForeColorWarning { get; set; }

        [Category("Appearance"), Description("Info record back color."), DefaultValue("#00B8E6")]
        public Color BackColorInfo { get; set; }

        [DefaultValue("#FFFFFF"), Description("Info record fore color."), Category("Appearance")]
        public Color ForeColorInfo { get; set; }

        [Category("Appearance"), Description("Sets if scrollbars are enabled."), DefaultValue(true)]
        public bool EnableScrollbars { get; set; }

        [Description("Sets if scrollbars are enabled."), Category("Behavior"), DefaultValue(true)]
        public bool CatchFocusOnHover { get; set; }

        /// <summary>
        /// Copies each record's name, value plus unit, and flag, then refreshes the layout. Any
        /// exception is written to the console and swallowed, leaving the control as it was.
        /// </summary>
        public void Update(InfoRecord[] infoRecords)
        {
            try
            {
                if (infoRecords != null && infoRecords.Length > 0)
                {
                    isWaitingForData = false;
                    paramNames = new string[infoRecords.Length];
                    paramValues = new string[infoRecords.Length];
                    flags = new InfoRecordFlag[infoRecords.Length];
                    for (int i = 0; i < infoRecords.Length; i++)
                    {
                        InfoRecord infoRecord = infoRecords[i];
                        // The unit gets a leading space only when present; for example, value "12"
                        // and unit "pips" give "12 pips", while an empty unit leaves "12". Trim
                        // then also strips any outer spaces from the value itself.
                        string text = string.IsNullOrEmpty(infoRecord.Unit) ? string.Empty : (' ' + infoRecord.Unit);
                        paramNames[i] = infoRecord.Name;
                        paramValues[i] = (infoRecord.Value + text).Trim();
                        flags[i] = infoRecord.Flag;
                    }

                    // Dimensions must be measured before ArrangeScrollBars, because that method
                    // compares the client size with the measured widths and heights.
                    CalculateDimensions();
                    ArrangeScrollBars();
                    Invalidate();

                    return;
                }

                // Null or empty input shows the waiting message; the old arrays are kept but not
                // drawn.
                isWaitingForData = true;
                vScrollBar.Visible = false;
                hScrollBar.Visible = false;
                Invalidate();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Sets the default colors, the text format and the row height, and creates both scroll
        /// bars docked inside this control. rowHeight is taken once here from the current Font,
        /// with 4 pixels of padding.
        /// </summary>
        private void InitializeParameters()
        {
            EnableScrollbars = true;
            CatchFocusOnHover = true;
            BackColor = ColorTranslator.FromHtml("#F6F6F6");
            ForeColor = ColorTranslator.FromHtml("#1E1E1E");
            BackColorWarning = ColorTranslator.FromHtml("#F9D654");
            ForeColorWarning = ColorTranslator.FromHtml("#000000");
            BackColorBad = ColorTranslator.FromHtml("#F3D5BD");
            ForeColorBad = ColorTranslator.FromHtml("#000000");
            BackColorVeryBad = ColorTranslator.FromHtml("#E44D2E");
            ForeColorVeryBad = ColorTranslator.FromHtml("#000000");
            BackColorGood = ColorTranslator.FromHtml("#C7E1BA");
            ForeColorGood = ColorTranslator.FromHtml("#000000");
            BackColorVeryGood = ColorTranslator.FromHtml("#628B61");
            ForeColorVeryGood = ColorTranslator.FromHtml("#000000");
            BackColorInfo = ColorTranslator.FromHtml("#00B8E6");
            ForeColorInfo = ColorTranslator.FromHtml("#FFFFFF");
            stringFormat = new StringFormat
            {
                Trimming = StringTrimming.EllipsisCharacter
            };
            rowHeight = Font.Height + 4;
            hScrollBar = new HScrollBar
            {
                Parent = this,
                Dock = DockStyle.Bottom,
                Enabled = false,
                Visible = false,
                SmallChange = 10,
                LargeChange = 30
            };
            hScrollBar.Scroll += ScrollBar_Scroll;
            // The vertical bar counts records rather than pixels: SmallChange 1 moves one row, and
            // LargeChange 3 moves three rows.
            vScrollBar = new VScrollBar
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
            vScrollBar.Scroll += ScrollBar_Scroll;
        }

        /// <summary>
        /// Uses a temporary Graphics from CreateGraphics to measure every name and value in the
        /// current Font, keeping the widest of each. It returns early if Update has never stored
        /// data.
        /// </summary>
        private void CalculateDimensions()
        {
            if (paramNames == null)
            {
                return;
            }
            rowsCount = paramNames.Length;
            dataHeight = rowsCount * rowHeight;
            maxNameWidth = 0f;
            maxValueWidth = 0f;
            Graphics graphics = CreateGraphics();
            for (int i = 0; i < rowsCount; i++)
            {
                SizeF sizeF = graphics.MeasureString(paramNames[i], Font);
                float width = sizeF.Width;
                if (width > maxNameWidth)
                {
                    maxNameWidth = width;
                }
                sizeF = graphics.MeasureString(paramValues[i], Font);
                float width2 = sizeF.Width;
                if (width2 > maxValueWidth)
                {
                    maxValueWidth = width2;
                }
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Works out the visible area and which bars are needed, then sets the bar ranges and
        /// resets both bars to the start. With scrollbars off or no data, both bars are hidden and
        /// the full client area is used.
        /// </summary>
        private void ArrangeScrollBars()
        {
            visibleWidth = ClientSize.Width;
            visibleHeight = ClientSize.Height;
            if (EnableScrollbars && paramNames != null && paramNames.Length > 0)
            {
                // Content width is the widest name, a 6-pixel gap and the widest value; the check
                // allows 2 pixels of slack.
                bool isHScrollNeeded = visibleWidth < maxNameWidth + 6f + maxValueWidth - 2f;
                bool isVScrollNeeded = visibleHeight < dataHeight;
                // A shown bar takes space from the other direction, so needing one bar can cause
                // the other. For example, with a client height of 90, five rows of 17 (85 high)
                // and a 17-pixel horizontal bar, needing only the horizontal bar leaves 73 pixels,
                // so the vertical bar becomes needed too.
                if (isHScrollNeeded && !isVScrollNeeded)
                {
                    visibleHeight = ClientSize.Height - hScrollBar.Height;
                    isVScrollNeeded = (visibleHeight < dataHeight);
                }
                else if (isVScrollNeeded && !isHScrollNeeded)
                {
                    visibleWidth = ClientSize.Width - vScrollBar.Width;
                    isHScrollNeeded = (visibleWidth < maxNameWidth + 6f + maxValueWidth - 2f);
                }
                if (isHScrollNeeded)
                {
                    visibleHeight = ClientSize.Height - hScrollBar.Height;
                }
                if (isVScrollNeeded)
                {
                    visibleWidth = ClientSize.Width - vScrollBar.Width;
                }

                vScrollBar.Enabled = isVScrollNeeded;
                vScrollBar.Visible = isVScrollNeeded;
                hScrollBar.Enabled = isHScrollNeeded;
                hScrollBar.Visible = isHScrollNeeded;
                hScrollBar.Value = 0;

                if (isHScrollNeeded)
                {
                    int overflowWidth = (int) (maxNameWidth + 6f + maxValueWidth - visibleWidth);
                    // The user can only reach Maximum - LargeChange + 1, so this lets the scroll
                    // offset reach about overflowWidth - 1 pixels.
                    hScrollBar.Maximum = overflowWidth + hScrollBar.LargeChange - 2;
                }

                // For example, a visibleHeight of 100 with a rowHeight of 17 gives 5 rows, since
                // the truncation drops the partly visible sixth row.
                visibleRows = (int) Math.Min(visibleHeight / rowHeight, rowsCount);
                vScrollBar.Value = 0;
                // The user can reach Maximum - LargeChange + 1, so this lets the top row go up to
                // rowsCount - visibleRows. For example, with 10 rows and 5 visible, Maximum is 7
                // and the last reachable value is 5.
                vScrollBar.Maximum = rowsCount - visibleRows + vScrollBar.LargeChange - 1;
                return;
            }

            vScrollBar.Enabled = false;
            vScrollBar.Visible = false;
            hScrollBar.Enabled = false;
            hScrollBar.Visible = false;
        }

        /// <summary>
        /// When content is wider than the view, both columns shift left by the horizontal scroll
        /// offset and values start right after the widest name. Otherwise names sit at the left
        /// edge and values are pushed right; for example, a visibleWidth of 300 and a maxValueWidth
        /// of 80 give a valueX of 214.
        /// </summary>
        private void SetColumnsPositions()
        {
            if (visibleWidth < maxNameWidth + 6f + maxValueWidth)
            {
                nameX = -hScrollBar.Value;
                valueX = nameX + maxNameWidth;
                return;
            }

            nameX = 0f;
            valueX = visibleWidth - maxValueWidth - 6f;
        }

        private void InfoPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                // Layout is suspended so that showing, hiding and docking the scroll bars happens
                // in one pass before the repaint.
                SuspendLayout();
                ArrangeScrollBars();
                SetColumnsPositions();
                Invalidate();
                ResumeLayout(true);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        private void InfoPanel_Paint(object sender, PaintEventArgs e)
        {
            // Skips painting when minimized or collapsed, because a Bitmap cannot have zero width
            // or height.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return;
            }

            // Everything is drawn on this bitmap first, and then it is handed to
            // DibSection.DrawOnPaint together with the control's size.
            Bitmap bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(BackColor);
            if (isWaitingForData)
            {
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    graphics.DrawString("Waiting for data...", Font, brush, ClientRectangle);
                }
                DibSection.DrawOnPaint(e.Graphics, bitmap, Width, Height);
                graphics.Dispose();
                bitmap.Dispose();
                return;
            }
            SetColumnsPositions();
            Pen pen = new Pen(paintService.ShiftColor(BackColor, -30))
            {
                DashStyle = DashStyle.Dash,
                DashPattern = new[] {2f, 3f}
            };
            // Row i shows record i + vScrollBar.Value. The loop runs while the row's top is inside
            // visibleHeight, so a partly visible last row is still drawn, and it stops early when
            // records run out.
            for (int i = 0; i * rowHeight < visibleHeight; i++)
            {
                int record = i + vScrollBar.Value;
                if (record >= rowsCount)
                {
                    break;
                }
                float rowY = i * rowHeight;
                PointF point = new PointF(nameX, rowY);
                PointF point2 = new PointF(valueX, rowY);
                // The row rectangle spans the visible width at x 0, so its fill does not move with
                // horizontal scrolling.
                RectangleF rect = new RectangleF(0f, rowY, visibleWidth, rowHeight);
                Color color;
                Color color2;
                switch (flags[record])
                {
                    case InfoRecordFlag.Normal:
                        color = BackColor;
                        color2 = ForeColor;
                        break;
                    case InfoRecordFlag.Warning:
                        color = BackColorWarning;
                        color2 = ForeColorWarning;
                        break;
                    case InfoRecordFlag.Bad:
                        color = BackColorBad;
                        color2 = ForeColorBad;
                        break;
                    case InfoRecordFlag.VeryBad:
                        color = BackColorVeryBad;
                        color2 = ForeColorVeryBad;
                        break;
                    case InfoRecordFlag.Good:
                        color = BackColorGood;
                        color2 = ForeColorGood;
                        break;
                    case InfoRecordFlag.VeryGood:
                        color = BackColorVeryGood;
                        color2 = ForeColorVeryGood;
                        break;
                    case InfoRecordFlag.Info:
                        color = BackColorInfo;
                        color2 = ForeColorInfo;
                        break;
                    default:
                        color = BackColor;
                        color2 = ForeColor;
                        break;
                }
                // A flag whose value is zero gets no fill and keeps the background from Clear. Any
                // other flag fills the row, including values not listed above, which fall back to
                // BackColor.
                if (flags[record] != 0)
                {
                    using (Brush brush2 = new SolidBrush(color))
                    {
                        graphics.FillRectangle(brush2, rect);
                    }
                }

                using (Brush brush3 = new SolidBrush(color2))
                {
                    graphics.DrawString(paramNames[record], Font, brush3, point, stringFormat);
                    graphics.DrawString(paramValues[record], Font, brush3, point2, stringFormat);
                }
                // (i - 1) % 3 equals 1 for i = 2, 5, 8 and so on, which draws a dashed line under
                // every third visible row. The count starts at the top of the view, not at the
                // record index; for i = 0 the C# remainder is -1, so no line is drawn there.
                if ((i - 1) % 3 == 1)
                {
                    float left = rect.Left;
                    float right = rect.Right;
                    float bottom = rect.Bottom;
                    graphics.DrawLine(pen, left, bottom, right, bottom);
                }
            }
            DibSection.DrawOnPaint(e.Graphics, bitmap, Width, Height);
            pen.Dispose();
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// When CatchFocusOnHover is set, hovering gives focus to the vertical bar even if it is
        /// hidden. MouseUp does the same only while the bar is enabled.
        /// </summary>
        private void InfoPanel_MouseEnter(object sender, EventArgs e)
        {
            if (CatchFocusOnHover)
            {
                vScrollBar.Select();
            }
        }

        private void InfoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (vScrollBar.Enabled && CatchFocusOnHover)
            {
                vScrollBar.Select();
            }
        }

        /// <summary>
        /// Shared by both bars; the horizontal value changes nameX, while the vertical value is
        /// read directly by Paint.
        /// </summary>
        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            SetColumnsPositions();
            Invalidate();
        }

        /// <summary>
        /// Moves one SmallChange, which is one row, per wheel event: up for a positive Delta, down
        /// otherwise. It then clamps the result between Minimum and the largest value a user can
        /// reach. For example, with a Maximum of 7 and a LargeChange of 3, the value stops at 5.
        /// </summary>
        private void InfoPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!vScrollBar.Enabled)
            {
                return;
            }
            int step = vScrollBar.SmallChange * ((e.Delta > 0) ? -1 : 1);
            int value = vScrollBar.Value + step;
            if (value > vScrollBar.Maximum - vScrollBar.LargeChange + 1)
            {
                value = vScrollBar.Maximum - vScrollBar.LargeChange + 1;
            }
            if (value < vScrollBar.Minimum)
            {
                value = vScrollBar.Minimum;
            }
            // Setting Value in code does not raise Scroll, so the columns are repositioned and the
            // repaint is requested here.
            vScrollBar.Value = value;
            SetColumnsPositions();
            Invalidate();
        }
    }
}
