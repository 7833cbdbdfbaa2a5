/*
 * A WinForms page that shows backtesting-method options on the left and a comparator chart on the
 * right, and passes user actions to an IComparatorPagePresenter. ActivatePage applies the theme,
 * scales the control strip once, then hands the page to the presenter with SetView. The Options
 * setter rebuilds the option strips and subscribes to their changes. Those changes reach the
 * presenter only while IsReportChanges is true, and a Start/Stop click sends its status with a
 * fresh options snapshot. Presenter callbacks that may arrive off the UI thread are re-posted with
 * BeginInvoke before they touch any control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class ComparatorPage : BasePage, IComparatorPage
    {
        /// <summary>
        /// Stays null when only the parameterless constructor runs; every event handler below calls
        /// it without a check.
        /// </summary>
        private readonly IComparatorPagePresenter _presenter;

        /// <summary>
        /// Builds the controls only; the presenter overload chains here through this() so the
        /// layout exists before the page name and region are set.
        /// </summary>
        public ComparatorPage() => InitializeComponent();

        public ComparatorPage(IComparatorPagePresenter presenter) : this()
        {
            // Rejects null up front so later handlers can use _presenter directly.
            _presenter = presenter ?? throw new ArgumentNullException(nameof(presenter));
            PageName = "Comparator";
            RegionName = "Strategy Page";
        }

        #region IComparatorPage Members

        /// <summary>
        /// Write-only; disabling the panel turns off every option strip it holds at once.
        /// </summary>
        public bool OptionsEnable
        {
            set => sfpMethods.Enabled = value;
        }
        /// <summary>
        /// Gate read by OptionStrip_OptionChanged: while false, edits made in the strips are not
        /// sent to the presenter.
        /// </summary>
        private bool _isReportChanges;

        public bool IsReportChanges
        {
            get => _isReportChanges;
            set => _isReportChanges = value;
        }

        /// <summary>
        /// The getter reads the live strips, so SetOptions must have run first; the strip fields
        /// are created only there.
        /// </summary>
        public ComparatorOptions Options
        {
            get => GetOptions();
            set => SetOptions(value);
        }

        /// <summary>
        /// If called from a worker thread, the call re-posts itself to the UI thread and returns at
        /// once, so the caller does not wait for the update. The setters below follow the same
        /// pattern.
        /// </summary>
        public void SetValidationErrorMessage(string message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetValidationErrorMessage), new object[] { message });
                return;
            }

            controlStrip.StartStopError = message;
        }

        public void SetStartStopButton(StartStopStatus status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<StartStopStatus>(SetStartStopButton), new object[] { status });
                return;
            }

            controlStrip.StartStopStatus = status;
        }

        public void SetStartStopButtonEnable(bool enabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetStartStopButtonEnable), enabled);
                return;
            }

            controlStrip.StartStopEnabled(enabled);
        }

        public void UpdateProgress(int progressPercent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateProgress), progressPercent);
                return;
            }

            controlStrip.UpdateProgress(progressPercent);
        }

        public void UpdateCalculations(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCalculations), count);
                return;
            }

            controlStrip.UpdateCalculations(count);
        }

        /// <summary>
        /// ContainerPage must implement IStrategyPage or the cast throws. The busy flag is set
        /// before the switch and side bar are disabled.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BusyStatus>(DisableSideBar), busyStatus);
                return;
            }

            IStrategyPage strategyPage = (IStrategyPage)ContainerPage;
            strategyPage.SetSideBarBusyFlag(busyStatus);
            strategyPage.SetBuilderTraderSwitchEnabled(false);
            strategyPage.SetSideBarEnabled(false);
        }

        /// <summary>
        /// Re-enables the switch and side bar that DisableSideBar turned off; the busy flag is not
        /// touched here.
        /// </summary>
        public void EnableSideBar()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(EnableSideBar));
                return;
            }

            IStrategyPage strategyPage = (IStrategyPage)ContainerPage;
            strategyPage.SetBuilderTraderSwitchEnabled(true);
            strategyPage.SetSideBarEnabled(true);
        }

        /// <summary>
        /// Checks the chart's own InvokeRequired. The mean-line flag is read from the checkbox at
        /// draw time, then the data is set, InitChart runs, and Invalidate forces a repaint with
        /// the new data.
        /// </summary>
        public void UpdateComparatorChart(IDataSet dataSet, ComparatorDto dto)
        {
            if (chart.InvokeRequired)
            {
                chart.BeginInvoke(new Action<IDataSet, ComparatorDto>(UpdateComparatorChart), dataSet, dto);
                return;
            }

            chart.IsMeanLine = _meanLineOption.OptionChecked;
            chart.SetChartData(dto, dataSet);
            chart.InitChart();

            chart.Invalidate();
        }

        #endregion

        /// <summary>
        /// Option strips are created anew by each SetOptions call and read back by GetOptions.
        /// </summary>
        private OptionStripCheckBoxColorIndex _meanLineOption;
        private OptionStripCheckBoxColorIndex _nearestOption;
        private OptionStripCheckBoxColorIndex _optimisticOption;
        private OptionStripCheckBoxColorIndex _pessimisticOption;
        private OptionStripCheckBoxColorIndex _randomOption;
        private OptionStripValue _randomTestsOption;
        private OptionStripCheckBoxColorIndex _shortestOption;

        /// <summary>
        /// Index mapping: 0 pessimistic, 1 shortest, 2 nearest, 3 optimistic, 4 random. It differs
        /// from the display order and must match SetOptions exactly, or a checkbox would map to the
        /// wrong method.
        /// </summary>
        private ComparatorOptions GetOptions()
        {
            var comparatorOptions = new ComparatorOptions();

            comparatorOptions.IsMethodCheck[0] = _pessimisticOption.OptionChecked;
            comparatorOptions.IsMethodCheck[3] = _optimisticOption.OptionChecked;
            comparatorOptions.IsMethodCheck[2] = _nearestOption.OptionChecked;
            comparatorOptions.IsMethodCheck[1] = _shortestOption.OptionChecked;
            comparatorOptions.IsMethodCheck[4] = _randomOption.OptionChecked;
            comparatorOptions.IsMeanBalanceCheck = _meanLineOption.OptionChecked;
            // The decimal spinner value is truncated to int; the spinner range keeps it between 2
            // and 50.
            comparatorOptions.RandomLines = (int)_randomTestsOption.Value.Value;

            return comparatorOptions;
        }

        /// <summary>
        /// Replaces all strips on each call. Each one takes its checked state from the same
        /// IsMethodCheck index GetOptions writes back, and its line colour from the theme.
        /// </summary>
        private void SetOptions(ComparatorOptions options)
        {
            _pessimisticOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Pessimistic method",
                OptionChecked = options.IsMethodCheck[0],
                ChartColor = Theme.ComparatorChartPessimisticLine
            };
            _optimisticOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Optimistic method",
                OptionChecked = options.IsMethodCheck[3],
                ChartColor = Theme.ComparatorChartOptimisticLine
            };
            _nearestOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Nearest method",
                OptionChecked = options.IsMethodCheck[2],
                ChartColor = Theme.ComparatorChartNearestLine
            };
            _shortestOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Shortest method",
                OptionChecked = options.IsMethodCheck[1],
                ChartColor = Theme.ComparatorChartShortestLine
            };
            _randomOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Random method",
                OptionChecked = options.IsMethodCheck[4],
                ChartColor = Theme.ComparatorChartRandomLine
            };
            _meanLineOption = new OptionStripCheckBoxColorIndex
            {
                OptionText = "Mean line",
                OptionChecked = options.IsMeanBalanceCheck,
                ChartColor = Theme.ComparatorChartBalanceLine
            };
            // Whole numbers from 2 to 50 in steps of 1; for example, RandomLines 10 shows as 10.
            _randomTestsOption = new OptionStripValue
            {
                OptionText = "Random method tests",
                OptionToolTip = "Number of tests",
                Value = new NudDto
                {
                    Minimum = 2,
                    Maximum = 50,
                    DecimalPlaces = 0,
                    Increment = 1m,
                    Value = options.RandomLines
                }
            };

            // Clearing first keeps repeated calls from stacking duplicate strips. SetControls and
            // SetControlsWidth run only after all seven strips are added.
            sfpMethods.ClearControls();
            sfpMethods.AddControl(_pessimisticOption);
            sfpMethods.AddControl(_optimisticOption);
            sfpMethods.AddControl(_nearestOption);
            sfpMethods.AddControl(_shortestOption);
            sfpMethods.AddControl(_randomOption);
            sfpMethods.AddControl(_meanLineOption);
            sfpMethods.AddControl(_randomTestsOption);
            sfpMethods.SetControls();
            sfpMethods.SetControlsWidth();

            // Panel children get tab indexes from 10 upward (10, 11, 12, …) and take the page
            // colours.
            int num = 10;
            foreach (Control flowPanel in sfpMethods.FlowPanelControls.OfType<Control>())
            {
                flowPanel.TabIndex = num++;
                flowPanel.ForeColor = Theme.PageFore;
                flowPanel.BackColor = Theme.PageBack;
            }

            // Only the newly built strips are subscribed, so any check or value change goes
            // through OptionStrip_OptionChanged.
            foreach (IOptionStrip optionStrip in sfpMethods.FlowPanelControls.OfType<IOptionStrip>())
            {
                optionStrip.OptionChanged += OptionStrip_OptionChanged;
            }
        }

        /// <summary>
        /// Sends the whole option set, not just the strip that changed.
        /// </summary>
        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
            {
                return;
            }

            _presenter.OptionChanged(GetOptions());
        }
        private IContainer components = null;
        /// <summary>
        /// Guards the one-time DPI height fix in ActivatePage; without it every activation would
        /// scale the already-scaled height again.
        /// </summary>
        private bool _isControlStripScaled;

        /// <summary>
        /// Runs the base theme first, then sets page-specific colours, including the chart's
        /// period, method, random-band and mean-line colours.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            groupSeparator1.BackColor = Theme.PageBack;
            groupSeparator1.ForeColor = Theme.SeparatorForeColor;
            groupSeparator2.BackColor = Theme.PageBack;
            groupSeparator2.ForeColor = Theme.SeparatorForeColor;

            sfpMethods.BackColor = Theme.PageBack;
            sfpMethods.ForeColor = Theme.PageFore;

            chart.BackColor = Theme.PageBack;
            chart.ForeColor = Theme.PageFore;
            chart.PeriodColor = Theme.PeriodColor;
            chart.MethodColor = Theme.MethodColor;
            chart.RandomBandsColor = Theme.ComparatorChartRandomBands;
            chart.MeanLineColor = Theme.ComparatorChartBalanceLine;

            controlStrip.BackColor = Theme.ControlStripBack;
            controlStrip.ForeColor = Theme.ControlStripFore;
        }

        /// <summary>
        /// The theme is applied before the presenter gets the view, so the controls already have
        /// their colours when SetView fills in the options. The strip height is scaled on the first
        /// activation only.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            if (!_isControlStripScaled)
            {
                controlStrip.Height = DpiHelper.FixHeight(controlStrip.Height);
                _isControlStripScaled = true;
            }

            _presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Load, Leave, Enter and closing are forwarded to the presenter unchanged.
        /// </summary>
        private void ComparatorPage_Load(object sender, EventArgs e) => _presenter.View_Load();

        private void ComparatorPage_Leave(object sender, EventArgs e) => _presenter.View_Leave();

        private void ComparatorPage_Enter(object sender, EventArgs e) => _presenter.View_Enter();

        public override void OnClosing() => _presenter.View_Closing();

        private void ComparatorPage_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pairs the clicked status with a snapshot of the current options.
        /// </summary>
        private void ControlStrip_StartStopClick(object sender, StartStopClickedEventArgs e)
        {
            _presenter.ControlStrip_StartStopClick(e.Status, GetOptions());
        }

        /// <summary>
        /// Disposes the designer components container when one exists, then the base page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer
        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;
        private ScrollFlowPanel sfpMethods;
        private ControlStrip controlStrip;
        private ComparatorChart chart;

        /// <summary>
        /// Layout: options panel at the left, chart to its right anchored on all sides so it grows
        /// with the page, control strip docked at the bottom. The colours set here are replaced by
        /// SetTheme on activation. This method also wires StartStopClick and the page's Load,
        /// Enter, Leave and Resize handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.sfpMethods = new ForexStrategyBuilder.Presentation.Controls.ScrollFlowPanel();
            this.controlStrip = new ForexStrategyBuilder.Presentation.Controls.ControlStrip();
            this.chart = new ForexStrategyBuilder.Presentation.Controls.ComparatorChart();
            this.SuspendLayout();
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator1.Location = new System.Drawing.Point(16, 16);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(292, 20);
            this.groupSeparator1.TabIndex = 1;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Backtesting Methods";
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator2.Location = new System.Drawing.Point(340, 16);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new System.Drawing.Size(316, 20);
            this.groupSeparator2.TabIndex = 1;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Comparator Chart";
            // 
            // sfpMethods
            // 
            this.sfpMethods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.sfpMethods.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sfpMethods.Location = new System.Drawing.Point(16, 42);
            this.sfpMethods.Name = "sfpMethods";
            this.sfpMethods.Size = new System.Drawing.Size(292, 245);
            this.sfpMethods.TabIndex = 6;
            // 
            // controlStrip
            // 
            this.controlStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.controlStrip.CollectedVisible = false;
            this.controlStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.controlStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.controlStrip.Location = new System.Drawing.Point(0, 307);
            this.controlStrip.Name = "controlStrip";
            this.controlStrip.ShownVisible = false;
            this.controlStrip.Size = new System.Drawing.Size(676, 30);
            this.controlStrip.StartBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(238)))), ((int)(((byte)(144)))));
            this.controlStrip.StartForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.StartStopStatus = ForexStrategyBuilder.Presentation.Enums.StartStopStatus.Stop;
            this.controlStrip.StopBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(69)))), ((int)(((byte)(0)))));
            this.controlStrip.StopForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.TabIndex = 7;
            this.controlStrip.StartStopClick += new System.EventHandler<ForexStrategyBuilder.Presentation.Events.StartStopClickedEventArgs>(this.ControlStrip_StartStopClick);
            // 
            // chart
            // 
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.chart.CrossColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(163)))), ((int)(((byte)(204)))));
            this.chart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.chart.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.chart.IsMeanLine = false;
            this.chart.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.chart.LabelForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.chart.Location = new System.Drawing.Point(340, 42);
            this.chart.MeanLineColor = System.Drawing.Color.Empty;
            this.chart.MethodColor = null;
            this.chart.Name = "chart";
            this.chart.PeriodColor = null;
            this.chart.RandomAreaColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(255)))), ((int)(((byte)(153)))));
            this.chart.RandomBandsColor = System.Drawing.Color.Empty;
            this.chart.Size = new System.Drawing.Size(316, 245);
            this.chart.TabIndex = 8;
            this.chart.Text = "chart";
            // 
            // ComparatorPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chart);
            this.Controls.Add(this.controlStrip);
            this.Controls.Add(this.sfpMethods);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Name = "ComparatorPage";
            this.Size = new System.Drawing.Size(676, 337);
            this.Load += new System.EventHandler(this.ComparatorPage_Load);
            this.Enter += new System.EventHandler(this.ComparatorPage_Enter);
            this.Leave += new System.EventHandler(this.ComparatorPage_Leave);
            this.Resize += new System.EventHandler(this.ComparatorPage_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
