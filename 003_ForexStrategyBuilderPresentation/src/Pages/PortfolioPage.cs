/*
 * A portfolio view that lists strategy names in a checklist, shows statistics in an info panel and
 * draws balance and equity lines on a chart, passing user actions to an IPortfolioPresenter. The
 * presenter pushes data in through SetStrategies, SetStats, SetChart, ClearChart and
 * SetStagnation, and each of these first moves itself onto the UI thread. ActivatePage applies the
 * theme, registers this page as the presenter's view and restores the saved list height.
 * IsReportChanges decides whether check and resize events on the list reach the presenter, so
 * while it is false, filling the list raises no SelectedStrategyChanged calls.
 */
namespace ForexStrategyBuilder.Presentation.Pages
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Presentation.Interfaces;

    /// <summary>
    /// Portfolio Page
    /// </summary>
    public partial class PortfolioPage : BasePage, IPortfolioPage
    {
        private readonly IPaintService ipaintService;
        private readonly IPortfolioPresenter iportfolioPresenter;

        /// <summary>
        /// Builds only the controls, leaving both service fields null, so SetTheme and ActivatePage
        /// need the other constructor.
        /// </summary>
        public PortfolioPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the checks and assignments run, and
        /// rejects a null presenter or paint service with ArgumentNullException.
        /// </summary>
        public PortfolioPage(IPortfolioPresenter presenter, IPaintService paintService)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            if (paintService == null)
            {
                throw new ArgumentNullException("paintService");
            }

            this.iportfolioPresenter = presenter;
            this.ipaintService = paintService;

            PageName = "Portfolio";
            RegionName = "RightRegion";
        }

        /// <summary>
        /// Indicates if changes in the System.Windows.Forms.ListBox are reported to the Portfolio class
        /// </summary>
        public bool IsReportChanges { private get; set; }

        /// <summary>
        /// Sets the strategy names
        /// </summary>
        /// <param name="names">An array of names</param>
        /// <param name="notSelected">Strategies that should not be selected</param>
        public void SetStrategies(string[] names, string[] notSelected)
        {
            // Uses the blocking Invoke, unlike the other setters, so a background caller resumes
            // only after the list has been rebuilt.
            if (this.checkedListBox.InvokeRequired)
            {
                this.checkedListBox.Invoke(new Action<string[], string[]>(this.SetStrategies), new object[] { names, notSelected });
                return;
            }

            // Clearing comes before the empty check, so an empty names array leaves an empty list;
            // names itself must not be null.
            this.checkedListBox.Items.Clear();

            if (!names.Any())
            {
                return;
            }

            // Each name is checked unless it appears in notSelected by exact, case-sensitive
            // match: names {A, B, C} with notSelected {B} gives A and C checked and B unchecked.
            // SetItemChecked raises ItemCheck, which reaches the presenter only when
            // IsReportChanges is true.
            names.ToList().ForEach(n =>
            {
                int index = checkedListBox.Items.Add(n);
                bool isChecked = notSelected.Contains(n) ? false : true;
                checkedListBox.SetItemChecked(index, isChecked);
            });
        }

        /// <summary>
        /// Sets the statistics info
        /// </summary>
        /// <param name="infoRecords">An array of info records</param>
        public void SetStats(InfoRecord[] infoRecords)
        {
            // BeginInvoke queues the update and returns at once, so the caller does not wait for
            // the panel to redraw.
            if (this.infoPanel.InvokeRequired)
            {
                this.infoPanel.BeginInvoke(new Action<InfoRecord[]>(this.SetStats), new object[] { infoRecords });
                return;
            }

            infoPanel.Update(Tm.TranslateInfoRecords(infoRecords));
        }

        /// <summary>
        /// Draws a chart line
        /// </summary>
        /// <param name="dto">Line chart DTO</param>
        public void SetChart(LineChartDto dto)
        {
            if (chart.InvokeRequired)
            {
                chart.BeginInvoke(new Action<LineChartDto>(this.SetChart), new object[] { dto });
                return;
            }

            try
            {
                // Null or empty input draws nothing. The series is keyed by dto.Text, so adding a
                // line whose name already exists throws, and the catch below logs it; ClearChart
                // removes old series between redraws.
                if (dto == null || dto.Line == null || dto.Line.Count == 0 || chart.Series == null)
                {
                    return;
                }

                // Turns the primary Y axis back on after ClearChart switched it off.
                chart.ChartAreas[0].AxisY.Enabled = AxisEnabled.True;
                chart.Series.Add(dto.Text);
                chart.Series[dto.Text].ChartType = SeriesChartType.FastLine;
                chart.Series[dto.Text].YAxisType = AxisType.Secondary;
                chart.Series[dto.Text].MarkerColor = Theme.ChartGrid;

                // Only the names "Balance" and "Equity" get theme colours; any other name keeps
                // the chart's default palette colour.
                if (dto.Text == "Balance")
                {
                    chart.Series[dto.Text].Color = Theme.ChartBalanceLine;
                }
                else if (dto.Text == "Equity")
                {
                    chart.Series[dto.Text].Color = Theme.ChartEquityLine;
                }

                // Draws a step line: before each point, a point one second earlier at the previous
                // value is added. For points (10:00, 100) and (11:00, 120) this gives (09:59:59,
                // 100), (10:00, 100), (10:59:59, 100), (11:00, 120), so the value holds flat and
                // then jumps. Seeding with the first value makes the first step flat.
                double firstLineY = dto.Line.Values.First();
                foreach (var point in dto.Line)
                {
                    chart.Series[dto.Text].Points.AddXY(point.Key.AddSeconds(-1), firstLineY);
                    chart.Series[dto.Text].Points.AddXY(point.Key, point.Value);
                    firstLineY = point.Value;
                }
            }
            catch (Exception exception)
            {
                // Drawing failures are written to the console and not rethrown, so the caller is
                // never told.
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Clears the chart
        /// </summary>
        public void ClearChart()
        {
            if (chart.InvokeRequired)
            {
                chart.BeginInvoke(new Action(this.ClearChart));
                return;
            }

            try
            {
                if (chart.Series == null)
                {
                    return;
                }

                // Removes every series, including the designer's Series1, plus all stagnation
                // strip lines, and hides the Y axis until the next SetChart.
                chart.Series.Clear();
                chart.ChartAreas[0].AxisX.StripLines.Clear();
                chart.ChartAreas[0].AxisY.Enabled = AxisEnabled.False;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Sets a stagnation
        /// </summary>
        public void SetStagnation(StagnationDto stagnation)
        {
            if (chart.InvokeRequired)
            {
                chart.BeginInvoke(new Action<StagnationDto>(this.SetStagnation), new object[] { stagnation });
                return;
            }

            // A null stagnation is ignored, and the chart is left unchanged.
            if (stagnation == null)
            {
                return;
            }

            try {
                StripLine stripLine = new StripLine();
                // Positions are in OLE Automation date units, the chart's scale for DateTime X
                // values, so the width is in days: a stagnation lasting 36 hours gives a width of
                // 1.5.
                stripLine.IntervalOffset = stagnation.StartTime.ToOADate();
                stripLine.StripWidth = stagnation.EndTime.ToOADate() - stagnation.StartTime.ToOADate();
                // An interval of 0 draws the strip once instead of repeating it along the axis.
                stripLine.Interval = 0;
                // Alpha 125 makes the band about half transparent, so the lines stay visible
                // through it.
                stripLine.BackColor = Color.FromArgb(125, Theme.InfoPanelBadBack);

                // Add the StripLine to the Chart
                chart.ChartAreas[0].AxisX.StripLines.Add(stripLine);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Sets the page theme
        /// </summary>
        protected override void SetTheme()
        {
            // The base theme is applied first, and the assignments below override it for this
            // page's controls.
            base.SetTheme();

            // Strategies
            checkedListBox.BackColor = Theme.PageBack;
            checkedListBox.ForeColor = Theme.PageFore;

            // Splitter
            splitter1.BackColor = ipaintService.GetIntermediateColor(Theme.PageBack, Theme.PageFore, 0.20);
            splitter1.PageColor = Theme.PageBack;

            // GroupSeparator
            groupSeparator1.ForeColor = Theme.SeparatorForeColor;
            groupSeparator2.ForeColor = Theme.SeparatorForeColor;
            groupSeparator3.ForeColor = Theme.SeparatorForeColor;

            chart.BackColor = Theme.PageBack;
            chart.ForeColor = Theme.PageFore;

            infoPanel.BackColor = Theme.PageBack;
            infoPanel.BackColorBad = Theme.InfoPanelBadBack;
            infoPanel.BackColorGood = Theme.InfoPanelGoodBack;
            infoPanel.BackColorInfo = Theme.InfoPanelNormalBack;
            infoPanel.BackColorVeryBad = Theme.InfoPanelVeryBadBack;
            infoPanel.BackColorVeryGood = Theme.InfoPanelVeryGoodBack;
            infoPanel.BackColorWarning = Theme.InfoPanelWarningBack;
            infoPanel.ForeColor = Theme.PageFore;
            infoPanel.ForeColorBad = Theme.InfoPanelBadFore;
            infoPanel.ForeColorGood = Theme.InfoPanelGoodFore;
            infoPanel.ForeColorInfo = Theme.InfoPanelNormalFore;
            infoPanel.ForeColorVeryBad = Theme.InfoPanelVeryBadFore;
            infoPanel.ForeColorVeryGood = Theme.InfoPanelVeryGoodFore;
            infoPanel.ForeColorWarning = Theme.InfoPanelWarningFore;

            chart.AntiAliasing = AntiAliasingStyles.Text;
            ChartArea chartArea = chart.ChartAreas[0];
            chartArea.BackColor = Theme.PageBack;
            chartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea.AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea.AxisY2.IntervalAutoMode = IntervalAutoMode.VariableCount;
            // With zero forced off, each axis scales to the range of the data rather than
            // stretching down to zero.
            chartArea.AxisX.IsStartedFromZero = false;
            chartArea.AxisY.IsStartedFromZero = false;
            chartArea.AxisY2.IsStartedFromZero = false;

            // AxisX
            chartArea.AxisX.LineColor = Theme.PageFore;
            chartArea.AxisX.LabelAutoFitMaxFontSize = 9;

            // AxisY
            chartArea.AxisY.Enabled = AxisEnabled.True;
            // Series plot on the secondary axis, so Y2 carries the grid and labels, while the
            // primary Y axis shows only its line.
            chartArea.AxisY.MajorGrid.Enabled = false;
            chartArea.AxisY.MajorTickMark.Enabled = false;
            chartArea.AxisY.LabelStyle.Enabled = false;
            chartArea.AxisY.LineColor = Theme.PageFore;

            // AxisY2
            chartArea.AxisY2.LineColor = Theme.ChartGrid;
            chartArea.AxisX.MajorGrid.LineColor = Theme.ChartGrid;
            chartArea.AxisY2.MajorGrid.LineColor = Theme.ChartGrid;
            chartArea.AxisX.MajorTickMark.LineColor = Theme.PageFore;
            chartArea.AxisY2.MajorTickMark.LineColor = Theme.PageFore;
            chartArea.AxisY2.LabelAutoFitMaxFontSize = 9;
        }

        /// <summary>
        /// Activates the page
        /// </summary>
        /// <param name="pageDto">Page Data Transfer Object for inter page communication</param>
        public override void ActivatePage(object pageDto)
        {
            // Order matters: the theme is set before the presenter gets the view, and the list
            // height is read back from the presenter afterwards.
            SetTheme();
            iportfolioPresenter.SetView(this);
            checkedListBox.Height = iportfolioPresenter.StrategyBoxHeight;
        }

        /// <summary>
        /// Performs actions when the page is on the closing event
        /// </summary>
        public override void OnClosing()
        {
            // Lets the presenter act before the page closes.
            iportfolioPresenter.View_Closing();
        }

        /// <summary>
        /// Event: Load
        /// </summary>
        private void PortfolioPage_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event: Resize
        /// </summary>
        private void PortfolioPage_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            // Chart height is the smaller of the page width and Height / 2.3: at 258 by 446, 446 /
            // 2.3 is about 193.9, which is less than 258, so the height is 193; at a width of 150
            // it would be 150. Suspending layout makes the docked controls reflow once.
            chart.Height = (Width < Height / 2.3) ? Width : (int)(Height / 2.3);
            ResumeLayout(true);
        }

        /// <summary>
        /// Event: Item check
        /// </summary>
        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's state changes, so the new state comes from
            // e.NewValue rather than from the list.
            if (!IsReportChanges)
            {
                return;
            }

            string selectedStrategy = checkedListBox.Items[e.Index].ToString();
            bool isSelected = (e.NewValue == CheckState.Checked);

            iportfolioPresenter.SelectedStrategyChanged(selectedStrategy, isSelected);
        }

        /// <summary>
        /// Event: Resize
        /// </summary>
        private void checkedListBox_Resize(object sender, EventArgs e)
        {
            // Heights of 30 or less are not saved, so a collapsed list does not overwrite the
            // remembered height.
            if (IsReportChanges && checkedListBox.Height > 30)
            {
                iportfolioPresenter.StrategyBoxHeight = checkedListBox.Height;
            }
        }

        /// <summary>
        /// Event: Clicked
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // The export is carried out by the presenter.
            iportfolioPresenter.ExportPortfolio();
        }

        /// <summary>
        /// Event: Clicked
        /// </summary>
        private void btnRecalculate_Click(object sender, EventArgs e)
        {
            // The recalculation is carried out by the presenter.
            iportfolioPresenter.RecalculatePortfolio();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only for an explicit dispose, and base disposal
            // runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
