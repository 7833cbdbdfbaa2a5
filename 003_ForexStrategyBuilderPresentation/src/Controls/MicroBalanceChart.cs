/*
 * Draws a small line chart of balance and equity series, with a dashed horizontal grid, value
 * labels and a marked net-balance level. InitChart turns the integer data and the current client
 * size into shared layout fields and point arrays. GetImage reads only those fields to render a
 * bitmap, and OnPaint copies that bitmap to the screen. Setting BalanceData, EquityData or
 * NetBalance recomputes nothing, so InitChart must run after the data changes, as OnResize does,
 * before a paint can show them. Colors are read at draw time, except for the text brush and grid
 * pen, which are built once in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class MicroBalanceChart : Control
    {
        #region Fields

        // Data
        const int MinBalance = 5;
        /// <summary>
        /// Built once from ForeColor in the constructor, so later ForeColor changes do not reach
        /// the grid label text.
        /// </summary>
        readonly Brush textBrush;
        /// <summary>
        /// Built once from GridColor in the constructor with a 4-on, 2-off dash, so later GridColor
        /// changes do not affect it.
        /// </summary>
        readonly Pen gridPen;
        /// <summary>
        /// Screen coordinates of BalanceData, one per bar, filled by InitChart.
        /// </summary>
        PointF[] balancePoints;
        /// <summary>
        /// Number of grid intervals between the bottom and the top of the value axis; the grid
        /// draws this many lines plus one.
        /// </summary>
        int gridVerticalLines;
        /// <summary>
        /// Unrounded value spacing per grid interval, at least 10; used only to derive intStep.
        /// </summary>
        float step;
        bool showBalanceLabels;
        PointF[] equityPoints;
        /// <summary>
        /// Value spacing between grid lines: step rounded up to a multiple of 10.
        /// </summary>
        int intStep;
        /// <summary>
        /// Left X of the plot area, in pixels.
        /// </summary>
        int gridVerticalStartline;
        /// <summary>
        /// Right X of the plot area; grid labels are drawn starting here.
        /// </summary>
        int graphWidth;
        /// <summary>
        /// Value at the bottom of the axis: the smallest balance or equity value, minus one,
        /// floored to a multiple of 10.
        /// </summary>
        int balanceStartEquity;
        /// <summary>
        /// Pixel width kept for labels at the right; zero when labels are hidden.
        /// </summary>
        int balanceTabWidth;
        /// <summary>
        /// Y pixel of the bottom edge of the plot, where balanceStartEquity is drawn.
        /// </summary>
        int gridWidth;
        /// <summary>
        /// Largest balance or equity value plus one; the value range runs from balanceStartEquity
        /// up to this.
        /// </summary>
        int netbalanceSroke;
        /// <summary>
        /// Horizontal pixels per bar.
        /// </summary>
        float realStep;
        /// <summary>
        /// Y pixel of NetBalance, where the cross line and its label are drawn.
        /// </summary>
        float netBalanceY;
        /// <summary>
        /// Vertical pixels per unit of value.
        /// </summary>
        float verticalStep;
        /// <summary>
        /// Y pixel of the top edge of the plot.
        /// </summary>
        int topSpace;
        int[] balanceData;
        int[] equityData;
        int netBalance;

        // Appearance
        Color backColor;
        Color foreColor;
        Color gridColor;
        Color crossColor;
        Color equityLineColor;
        Color balanceLineColor;
        Color labelBackColor;
        Color labelForeColor;

        IContainer components;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MicroBalanceChart()
        {
            // Opaque together with UserPaint and AllPaintingInWmPaint means the background is
            // never erased; GetImage clears the whole bitmap with BackColor instead.
            const ControlStyles Style = ControlStyles.UserPaint // Panel will Paint its background in OnPaint().
                | ControlStyles.Opaque
                | ControlStyles.AllPaintingInWmPaint // Don't waste time erasing the background
                | ControlStyles.OptimizedDoubleBuffer; // Level 1 double buffering - works automatically
            SetStyle(Style, true);

            // Creates the component container that Dispose releases.
            InitializeComponent();

            // Appearance
            BackColor = ColorTranslator.FromHtml("#F6F6F6");
            ForeColor = ColorTranslator.FromHtml("#1E1E1E");
            GridColor = ColorTranslator.FromHtml("#CCCCCC");
            CrossColor = ColorTranslator.FromHtml("#99A3CC");
            EquityLineColor = ColorTranslator.FromHtml("#E1821E");
            BalanceLineColor = ColorTranslator.FromHtml("#666699");
            LabelBackColor = ColorTranslator.FromHtml("#FFFFFF");
            LabelForeColor = ColorTranslator.FromHtml("#1E1E1E");

            // Data
            textBrush = new SolidBrush(ForeColor);
            gridPen = new Pen(GridColor) { DashStyle = DashStyle.Dash, DashPattern = new[] { 4f, 2f } };
        }

        #endregion Constructors

        #region Indicator Data

        /// <summary>
        /// Sets or gets the data of Balance.
        /// </summary>
        public int[] BalanceData
        {
            get { return balanceData; }
            set { balanceData = value; }
        }

        /// <summary>
        /// Sets or gets the data of Equity.
        /// </summary>
        public int[] EquityData
        {
            get { return equityData; }
            set { equityData = value; }
        }

        /// <summary>
        /// Sets or gets the data of NetBalance.
        /// </summary>
        public int NetBalance
        {
            get { return netBalance; }
            set { netBalance = value; }
        }

        #endregion Indicator Data

        #region Appearance

        /// <summary>
        /// Back color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Back color of control.")]
        [DefaultValue("#F6F6F6")]
        public override Color BackColor
        {
            // Keeps the color in this class's own field, which GetImage reads; the setter does not
            // pass the value to the base control.
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Fore color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Fore color of control.")]
        [DefaultValue("#1E1E1E")]
        public override Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// Grid color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Grid color of control.")]
        [DefaultValue("#CCCCCC")]
        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        /// <summary>
        /// Cross color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Cross color of control.")]
        [DefaultValue("#99A3CC")]
        public Color CrossColor
        {
            get { return crossColor; }
            set { crossColor = value; }
        }

        [Category("Appearance")]
        [Description("Equity line color of control.")]
        [DefaultValue("#E1821E")]
        public Color EquityLineColor
        {
            get { return equityLineColor; }
            set { equityLineColor = value; }
        }

        [Category("Appearance")]
        [Description("Balance line color of control.")]
        [DefaultValue("#666699")]
        public Color BalanceLineColor
        {
            get { return balanceLineColor; }
            set { balanceLineColor = value; }
        }

        /// <summary>
        /// Label back color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Label back color of control.")]
        [DefaultValue("#FFFFFF")]
        public Color LabelBackColor
        {
            get { return labelBackColor; }
            set { labelBackColor = value; }
        }

        /// <summary>
        /// Label fore color of control.
        /// </summary>
        [Category("Appearance")]
        [Description("Label fore color of control.")]
        [DefaultValue("#1E1E1E")]
        public Color LabelForeColor
        {
            get { return labelForeColor; }
            set { labelForeColor = value; }
        }

        #endregion Appearance

        #region Drawing

        /// <summary>
        /// Initiates the chart.
        /// </summary>
        public void InitChart()
        {
            // With no balance data nothing is computed and the earlier layout fields stay as they
            // were; GetImage checks the same condition and draws only the background.
            if (BalanceData == null || BalanceData.Length == 0)
                return;

            // Gets data boundaries
            balanceStartEquity = int.MaxValue; // Minimum Equity
            netbalanceSroke = int.MinValue;    // Maximum Balance
            int length = BalanceData.Length;
            // EquityData must hold at least as many entries as BalanceData, because both arrays
            // are indexed by the same bar number.
            for (int barNr = 0; barNr < length; barNr++)
            {
                if (balanceStartEquity > BalanceData[barNr])
                    balanceStartEquity = BalanceData[barNr];
                if (balanceStartEquity > EquityData[barNr])
                    balanceStartEquity = EquityData[barNr];

                if (netbalanceSroke < BalanceData[barNr])
                    netbalanceSroke = BalanceData[barNr];
                if (netbalanceSroke < EquityData[barNr])
                    netbalanceSroke = EquityData[barNr];
            }
            // Widening by one on each side and flooring the bottom keeps the range at least 2, so
            // the later divisions never see zero. Example: a minimum of 1003 and a maximum of 1250
            // give a bottom of 1002, floored to 1000, and a top of 1251; a minimum of -5 becomes
            // -6, floored to -10.
            balanceStartEquity--;
            balanceStartEquity = (int)(Math.Floor(balanceStartEquity / 10f) * 10);
            netbalanceSroke++;

            // Calculates graph properties
            showBalanceLabels = ClientSize.Width >= 150;
            if (showBalanceLabels)
            {
                // A temporary Graphics is used only to measure the wider of the two bound labels;
                // the reserved width is at least 30 pixels.
                Graphics gr = CreateGraphics();
                float textWidth1 = gr.MeasureString(balanceStartEquity.ToString(CultureInfo.InvariantCulture), Font).Width;
                float textWidth2 = gr.MeasureString(netbalanceSroke.ToString(CultureInfo.InvariantCulture), Font).Width;
                gr.Dispose();

                balanceTabWidth = (int)Math.Max(textWidth1, textWidth2);
                balanceTabWidth = Math.Max(balanceTabWidth, 30);
            }
            else
                balanceTabWidth = 0;

            topSpace = 11;
            // The bottom edge sits 11 pixels above the client height, which leaves room below the
            // axis line.
            gridWidth = ClientSize.Height - 10 - 1;
            gridVerticalStartline = 5;
            graphWidth = ClientSize.Width - 5 - balanceTabWidth;
            // Spreads the bars over the plot width less 10 pixels, so the last point falls before
            // graphWidth - 5.
            realStep = (graphWidth - 10f) / length;

            const int RealVerticalLines = 20;
            // First estimates how many intervals of about 20 pixels fit. It then rounds the value
            // step up to a multiple of 10 and recounts the intervals so the top of the grid covers
            // netbalanceSroke. Example: a height of 100 gives gridWidth 89, 78 plot pixels and 3
            // intervals; a range of 1000 to 1251 gives step 83.7, intStep 90, 3 intervals and a
            // verticalStep of 78/270, about 0.289 pixels per unit.
            gridVerticalLines = (int)Math.Max((gridWidth - topSpace) / (double)RealVerticalLines, 1);
            step = Math.Max((1f * (netbalanceSroke - balanceStartEquity)) / gridVerticalLines, 10);
            const int StepCoeff = 10;
            intStep = (int)Math.Ceiling(step / StepCoeff) * StepCoeff;
            gridVerticalLines = (int)Math.Ceiling(1f * (netbalanceSroke - balanceStartEquity) / intStep);
            // Scales so that the top grid value, balanceStartEquity + gridVerticalLines * intStep,
            // lands exactly on topSpace.
            verticalStep = (gridWidth - topSpace) / ((float)gridVerticalLines * intStep);

            // Converts values to coordinates
            balancePoints = new PointF[length];
            equityPoints = new PointF[length];
            for (int barNr = 0; barNr < length; barNr++)
            {
                int i = barNr;
                balancePoints[i].X = gridVerticalStartline + i * realStep;
                equityPoints[i].X = gridVerticalStartline + i * realStep;
                // Y grows downward, so larger values subtract more from the bottom edge;
                // balanceStartEquity maps to gridWidth.
                balancePoints[i].Y = gridWidth - (BalanceData[barNr] - balanceStartEquity) * verticalStep;
                equityPoints[i].Y = gridWidth - (EquityData[barNr] - balanceStartEquity) * verticalStep;
            }

            // NetBalance is not part of the min/max scan, so its Y can fall outside the plot area.
            netBalanceY = gridWidth - (NetBalance - balanceStartEquity) * verticalStep;
        }

        /// <summary>
        /// Gets the image of the chart.
        /// </summary>
        public Bitmap GetImage(int width, int height)
        {
            // Drawing uses the layout fields from the last InitChart call, which were computed for
            // ClientSize; width and height only set the bitmap size.
            Bitmap bmpChart = new Bitmap(width, height);

            Graphics g = Graphics.FromImage(bmpChart);
            g.Clear(BackColor);

            if (BalanceData == null || BalanceData.Length == 0)
            {
                g.Dispose();
                return bmpChart;
            }

            // Draws the grid
            for (int i = balanceStartEquity; i <= balanceStartEquity + gridVerticalLines * intStep; i += intStep)
            {
                // Steps from the bottom of the axis to its top in intStep units and draws
                // gridVerticalLines + 1 dashed lines. Each line gets a label at the right,
                // centered vertically on the line.
                int yCoord = (int)(gridWidth - (i - balanceStartEquity) * verticalStep);
                if (showBalanceLabels)
                    g.DrawString(i.ToString(CultureInfo.InvariantCulture), Font, textBrush, graphWidth, yCoord - (Font.Height / 2) - 1);
                g.DrawLine(gridPen, gridVerticalStartline, yCoord, graphWidth, yCoord);
            }

            // DrawLines needs at least two points, so a single bar draws no line. Equity is drawn
            // first, so the balance line lies on top of it.
            if (equityPoints.Length > 1)
            {
                using (Pen coloredPen = new Pen(EquityLineColor))
                    g.DrawLines(coloredPen, equityPoints);
            }

            if (balancePoints.Length > 1)
            {
                using (Pen coloredPen = new Pen(BalanceLineColor))
                    g.DrawLines(coloredPen, balancePoints);
            }

            // Draws the border
            g.DrawLine(new Pen(ForeColor), gridVerticalStartline - 1, topSpace - 5, gridVerticalStartline - 1, gridWidth + 1);
            g.DrawLine(new Pen(ForeColor), gridVerticalStartline - 1, gridWidth + 1, graphWidth, gridWidth + 1);

            // A horizontal cross line at the NetBalance level, ending 4 pixels short of
            // graphWidth.
            g.DrawLine(new Pen(CrossColor), gridVerticalStartline, netBalanceY, graphWidth - 5 + 1, netBalanceY);
            if (showBalanceLabels)
            {
                // The label box starts just right of the cross line's end and is centered
                // vertically on netBalanceY. It is as tall as the font plus one and as wide as the
                // label column plus 5.
                var labelSize = new Size(balanceTabWidth + 5, Font.Height + 1);
                var textPoint = new Point(graphWidth - 5 + 2, (int)(netBalanceY - (Font.Height / 2.0) - 1.0));
                var rectangle = new Rectangle(textPoint, labelSize);
                using (Brush backBrush = new SolidBrush(LabelBackColor))
                    g.FillRectangle(backBrush, rectangle);

                using (Pen foreLabelPen = new Pen(CrossColor))
                    g.DrawRectangle(foreLabelPen, rectangle);

                using (Brush foreLabelBrush = new SolidBrush(LabelForeColor))
                    g.DrawString(NetBalance.ToString(CultureInfo.InvariantCulture), Font, foreLabelBrush, rectangle);
            }

            g.Dispose();
            return bmpChart;
        }

        #endregion Drawing

        #region EventHandlers

        /// <summary>
        /// Layout depends on ClientSize, so every resize recomputes it before the repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            InitChart();
            Invalidate();
        }

        /// <summary>
        /// Zero size is skipped because a Bitmap cannot have a zero dimension. Otherwise each paint
        /// renders a full chart bitmap and passes it, with the control size, to
        /// DibSection.DrawOnPaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Don't allow the control to have zero size
            if (Width == 0 || Height == 0) return;

            // Creates the image
            using (Bitmap bmpChart = GetImage(Width, Height))
                DibSection.DrawOnPaint(e.Graphics, bmpChart, Width, Height);
        }

        #endregion EventHandlers

        #region Component

        /// <summary>
        /// Releases the component container created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion Component
    }
}
