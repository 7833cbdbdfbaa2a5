/*
 * Acts as the Monte Carlo view: on the left, a "Simulations" tab of check boxes and an "Options"
 * tab of numeric settings; on the right, a line chart and a table; along the bottom, a control
 * strip with start/stop, progress and a count. The presenter given to the constructor drives the
 * page. ActivatePage hands the page over through SetView, and the presenter then fills both lists
 * with SetTestsThreadSafe and SetOptionsThreadSafe and reads them back with GetTestsSettings and
 * GetOptionSettings. It pushes results through UpdateChart, UpdateDataGrid and the progress calls.
 * Most public members first move themselves onto the UI thread, so the presenter can call them
 * from a worker thread. User actions return to the presenter as start/stop clicks, reset clicks
 * and check box changes, the last only while IsReportChanges is true.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Utilis;
namespace ForexStrategyBuilder.Presentation.Pages
{
    public class MonteCarloPage : BasePage, IMonteCarloPage
    {
        #region Fields
        /// <summary>
        /// Assigned only by the constructor that takes a presenter. ActivatePage, the reset button,
        /// the check box handler, the lifecycle handlers and the start/stop handler all forward to
        /// it.
        /// </summary>
        private readonly IMonteCarloPresenter _monteCarloPresenter;
        /// <summary>
        /// These option strips are recreated on every SetOptions call, and GetOptionSettings reads
        /// whichever instances were built last. SetOptions must therefore run before that getter is
        /// used.
        /// </summary>
        private OptionStripValue changedBarsPercentValue;
        private OptionStripValue closePositionsProbabilityValue;
        private OptionStripValue dataMaxChangeAtrValue;
        private OptionStripValue indParamsChangeProbabilityValue;
        private OptionStripValue indParamsMaxChangeValue;
        private OptionStripValue numberOfTestsValue;
        /// <summary>
        /// These check boxes are recreated on every SetTests call. GetTestsSettings and OnClosing
        /// read the latest set.
        /// </summary>
        private OptionStripCheckBox randomizeFirstBarCheckBox;
        private OptionStripCheckBox randomizeHistoryDataCheckBox;
        private OptionStripCheckBox randomizeIndicatorParametersCheckBox;
        private OptionStripCheckBox randomizeSlippageCheckBox;
        private OptionStripCheckBox randomizeSpreadCheckBox;
        private OptionStripCheckBox randomlyClosePositionsCheckBox;
        private OptionStripButton resetButton;
        private OptionStripValue skipEntriesProbabilityValue;
        private OptionStripValue skipExitsProbabilityValue;
        private OptionStripCheckBox skipPositionEntriesCheckBox;
        private OptionStripCheckBox skipPositionExitsCheckBox;
        private OptionStripMinMax slippageRangeMinMax;
        private OptionStripMinMax spreadRangeMinMax;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ControlStrip controlStrip;
        private ModernTabControl tcOptions;
        private TabPage tabTests;
        private TabPage tabOptions;
        private ModernTabControl tcOutput;
        private TabPage tabChart;
        private TabPage tabStats;
        private ScrollFlowPanel sfpTests;
        private ScrollFlowPanel sfpSettings;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private DataGridView dgwStats;
        #endregion Fields
        #region Ctor
        /// <summary>
        /// Builds the control tree only and leaves the presenter unassigned.
        /// </summary>
        public MonteCarloPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chaining to this() builds every control before the presenter is stored. A null presenter
        /// throws at once instead of failing later in an event handler.
        /// </summary>
        public MonteCarloPage(IMonteCarloPresenter presenter) : this()
        {
            if (presenter == null) throw new ArgumentNullException("presenter");
            _monteCarloPresenter = presenter;
            PageName = "Monte Carlo";
            RegionName = "Strategy Page";
        }
        #endregion Ctor
        /// <summary>
        /// Readable only inside the class. Defaults to false, and while false, check box changes
        /// are not passed on to the presenter.
        /// </summary>
        public bool IsReportChanges { private get; set; }
        #region IMonteCarloPage Members
        /// <summary>
        /// Off the UI thread, BeginInvoke queues this same method with the same settings and
        /// returns at once, so the rebuild happens later and asynchronously. On the UI thread it
        /// runs SetTests directly. The other void members below follow the same pattern.
        /// </summary>
        public void SetTestsThreadSafe(MonteCarloSettings settings)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<MonteCarloSettings>(SetTestsThreadSafe), new object[] { settings });
                return;
            }
            SetTests(settings);
        }
        public void SetOptionsThreadSafe(MonteCarloSettings settings)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<MonteCarloSettings>(SetOptionsThreadSafe), new object[] { settings });
                return;
            }
            SetOptions(settings);
        }
        /// <summary>
        /// Enables or disables every control in both panels that implements IOptionStrip. Other
        /// controls in the panels are left as they are.
        /// </summary>
        public void SetOptionsEnabled(bool isEnabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetOptionsEnabled), new object[] { isEnabled });
                return;
            }
            foreach (IOptionStrip c in sfpTests.FlowPanelControls.OfType<IOptionStrip>())
                c.Enabled = isEnabled;

            foreach (IOptionStrip c in sfpSettings.FlowPanelControls.OfType<IOptionStrip>())
                c.Enabled = isEnabled;
        }
        public void UpdateProgress(int progressPercent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateProgress), new object[] { progressPercent });
                return;
            }
            controlStrip.UpdateProgress(progressPercent);
        }
        /// <summary>
        /// The message is shown through the control strip's StartStopError property.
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
        public void UpdateCalculations(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCalculations), new object[] { count });
                return;
            }
            controlStrip.UpdateCalculations(count);
        }
        /// <summary>
        /// ContainerPage must implement IStrategyPage: the as cast yields null otherwise, and the
        /// next call throws NullReferenceException. This sets the busy flag and disables both the
        /// builder/trader switch and the side bar.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BusyStatus>(DisableSideBar), new object[] { busyStatus });
                return;
            }

            var strategyPage = ContainerPage as IStrategyPage;
            strategyPage.SetSideBarBusyFlag(busyStatus);
            strategyPage.SetBuilderTraderSwitchEnabled(false);
            strategyPage.SetSideBarEnabled(false);
        }
        /// <summary>
        /// Re-enables the switch and the side bar. It does not touch the busy flag set by
        /// DisableSideBar.
        /// </summary>
        public void EnableSideBar()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(EnableSideBar));
                return;
            }
            var strategyPage = ContainerPage as IStrategyPage;
            strategyPage.SetBuilderTraderSwitchEnabled(true);
            strategyPage.SetSideBarEnabled(true);
        }
        /// <summary>
        /// Uses the blocking Invoke instead of BeginInvoke because the caller needs the return
        /// value. A worker thread waits here until the UI thread has built the object. Only the
        /// eight check box flags are filled; every other property keeps its MonteCarloSettings
        /// default.
        /// </summary>
        public MonteCarloSettings GetTestsSettings()
        {
            if (InvokeRequired)
                return (MonteCarloSettings)Invoke(new Func<MonteCarloSettings>(GetTestsSettings));

            return new MonteCarloSettings
            {
                RandomizeFirstBar = randomizeFirstBarCheckBox.OptionChecked,
                RandomizeHistoryData = randomizeHistoryDataCheckBox.OptionChecked,
                RandomizeIndicatorParameters = randomizeIndicatorParametersCheckBox.OptionChecked,
                RandomizeSlippage = randomizeSlippageCheckBox.OptionChecked,
                RandomizeSpread = randomizeSpreadCheckBox.OptionChecked,
                RandomlyClosePositions = randomlyClosePositionsCheckBox.OptionChecked,
                SkipPositionEntries = skipPositionEntriesCheckBox.OptionChecked,
                SkipPositionExits = skipPositionExitsCheckBox.OptionChecked
            };
        }
        /// <summary>
        /// Each value comes from the decimal inside the strip's NudDto, cast to int, which drops
        /// any fraction (12.7 becomes 12). Only the numeric options are filled here; the check box
        /// flags keep their defaults.
        /// </summary>
        public MonteCarloSettings GetOptionSettings()
        {
            if (InvokeRequired)
                return (MonteCarloSettings)Invoke(new Func<MonteCarloSettings>(GetOptionSettings));

            return new MonteCarloSettings
            {
                NumberOfTests = (int)numberOfTestsValue.Value.Value,
                ChangedBarsPercent = (int)changedBarsPercentValue.Value.Value,
                DataMaxChangeAtrPercent = (int)dataMaxChangeAtrValue.Value.Value,
                SkipEntriesProbability = (int)skipEntriesProbabilityValue.Value.Value,
                SkipExitsProbability = (int)skipExitsProbabilityValue.Value.Value,
                ClosePositionsProbability = (int)closePositionsProbabilityValue.Value.Value,
                IndParamsChangeProbability = (int)indParamsChangeProbabilityValue.Value.Value,
                IndParamsMaxChangePercent = (int)indParamsMaxChangeValue.Value.Value,
                SpreadMin = (int)spreadRangeMinMax.MinValue.Value,
                SpreadMax = (int)spreadRangeMinMax.MaxValue.Value,
                SlippageMin = (int)slippageRangeMinMax.MinValue.Value,
                SlippageMax = (int)slippageRangeMinMax.MaxValue.Value
            };
        }
        /// <summary>
        /// True as soon as one check box in the tests panel is checked. An empty panel, or one with
        /// nothing checked, gives false. Like the getters, this blocks through Invoke when called
        /// off the UI thread.
        /// </summary>
        public bool AreAnyTestsChecked()
        {
            if (InvokeRequired)
                return (bool)Invoke(new Func<bool>(AreAnyTestsChecked));

            return sfpTests.FlowPanelControls.OfType<OptionStripCheckBox>().Any(optionStripCheckBox => optionStripCheckBox.OptionChecked);
        }
        #endregion IMonteCarloPage Members
        #region Tests flow methods
        /// <summary>
        /// Builds a new strip for every option, each with a fixed input range, and seeds it from
        /// the given settings. It then clears the settings panel, adds the strips with group
        /// separators in display order, and applies tab order and colours. Display order comes from
        /// the AddControl sequence below, not from the order in which the strips are created.
        /// </summary>
        private void SetOptions(MonteCarloSettings monteCarloSettings)
        {
            // Market variation
            numberOfTestsValue = new OptionStripValue
            {
                OptionText = "Number of tests",
                Value = new NudDto { Minimum = 1m, Maximum = 200m, Value = monteCarloSettings.NumberOfTests },
                NudWidth = 60
            };

            // Number of tests is limited to 1 to 200. This and the data change percent take 1 to
            // 100.
            changedBarsPercentValue = new OptionStripValue
            {
                OptionText = "Number of changed bars %",
                Value = new NudDto { Minimum = 1m, Maximum = 100m, Value = monteCarloSettings.ChangedBarsPercent },
                NudWidth = 60
            };

            dataMaxChangeAtrValue = new OptionStripValue
            {
                OptionText = "Data range change ATR %",
                Value = new NudDto { Minimum = 1m, Maximum = 100m, Value = monteCarloSettings.DataMaxChangeAtrPercent },
                NudWidth = 60
            };

            // The spread bounds each take 0 to 10000 points, while the slippage bounds further
            // down take 0 to 100. Both edit min and max separately.
            spreadRangeMinMax = new OptionStripMinMax
            {
                OptionText = "Spread range in points",
                MinValue = new NudDto { Minimum = 0m, Maximum = 10000m, Value = monteCarloSettings.SpreadMin },
                MaxValue = new NudDto { Minimum = 0m, Maximum = 10000m, Value = monteCarloSettings.SpreadMax }
            };

            // Execution problems
            skipEntriesProbabilityValue = new OptionStripValue
            {
                OptionText = "Skip entry probability %",
                Value = new NudDto { Minimum = 1m, Maximum = 50m, Value = monteCarloSettings.SkipEntriesProbability },
                NudWidth = 60
            };

            skipExitsProbabilityValue = new OptionStripValue
            {
                OptionText = "Skip exit probability %",
                Value = new NudDto { Minimum = 1m, Maximum = 50m, Value = monteCarloSettings.SkipExitsProbability },
                NudWidth = 60
            };

            closePositionsProbabilityValue = new OptionStripValue
            {
                OptionText = "Close position probability %",
                Value = new NudDto { Minimum = 1m, Maximum = 50m, Value = monteCarloSettings.ClosePositionsProbability },
                NudWidth = 60
            };

            // Strategy variation
            indParamsChangeProbabilityValue = new OptionStripValue
            {
                OptionText = "Ind param change probability %",
                Value = new NudDto { Minimum = 1m, Maximum = 50m, Value = monteCarloSettings.IndParamsChangeProbability },
                NudWidth = 60
            };

            slippageRangeMinMax = new OptionStripMinMax
            {
                OptionText = "Slippage range in points",
                MinValue = new NudDto { Minimum = 0m, Maximum = 100m, Value = monteCarloSettings.SlippageMin },
                MaxValue = new NudDto { Minimum = 0m, Maximum = 100m, Value = monteCarloSettings.SlippageMax }
            };

            indParamsMaxChangeValue = new OptionStripValue
            {
                OptionText = "Ind param max change %",
                Value = new NudDto { Minimum = 1m, Maximum = 50m, Value = monteCarloSettings.IndParamsMaxChangePercent },
                NudWidth = 60
            };

            // Additional
            resetButton = new OptionStripButton
            {
                OptionText = "Reset settings and tests",
                ButtonText = "Reset",
                ButtonWidth = 60
            };
            // A new button and a new subscription are made on every call. OnClosing unsubscribes
            // only the button held in resetButton at that time.
            resetButton.ButtonClicked += ResetButton_ButtonClicked;

            // Clearing first keeps repeated calls, such as after a reset, from stacking duplicate
            // strips in the panel.
            sfpSettings.ClearControls();

            // Market variation
            sfpSettings.AddControl(numberOfTestsValue);
            sfpSettings.AddControl(new GroupSeparator { Text = "Market variation" });
            sfpSettings.AddControl(changedBarsPercentValue);
            sfpSettings.AddControl(dataMaxChangeAtrValue);
            sfpSettings.AddControl(spreadRangeMinMax);

            // Execution problems
            sfpSettings.AddControl(new GroupSeparator { Text = "Execution problems" });
            sfpSettings.AddControl(skipEntriesProbabilityValue);
            sfpSettings.AddControl(skipExitsProbabilityValue);
            sfpSettings.AddControl(closePositionsProbabilityValue);
            // Slippage is shown under "Execution problems", even though it is created beside the
            // strategy variation strips.
            sfpSettings.AddControl(slippageRangeMinMax);

            // Strategy variation
            sfpSettings.AddControl(new GroupSeparator { Text = "Strategy variation" });
            sfpSettings.AddControl(indParamsChangeProbabilityValue);
            sfpSettings.AddControl(indParamsMaxChangeValue);

            // Additional
            sfpSettings.AddControl(new GroupSeparator { Text = "Additional" });
            sfpSettings.AddControl(resetButton);

            // Runs only after every AddControl call, and then widths are applied to the finished
            // list.
            sfpSettings.SetControls();

            sfpSettings.SetControlsWidth();

            // Set colors
            controlStrip.BackColor = Theme.ControlStripBack;
            controlStrip.ForeColor = Theme.ControlStripFore;

            // Tab indexes start at 10 and go up by one in panel order, separators included. Number
            // of tests gets 10, the first separator 11, and so on.
            var tabIndex = 10;
            foreach (var c in sfpSettings.FlowPanelControls.OfType<Control>())
            {
                c.TabIndex = tabIndex++;
                c.ForeColor = Theme.PageFore;
                c.BackColor = Theme.PageBack;
            }
            // Runs after the general loop, so separators end up with the separator foreground
            // instead of the PageFore set just above.
            foreach (var c in sfpSettings.FlowPanelControls.OfType<GroupSeparator>())
            {
                c.ForeColor = Theme.SeparatorForeColor;
                c.BackColor = Theme.PageBack;
            }
        }
        private void ResetButton_ButtonClicked(object sender, EventArgs e)
        {
            _monteCarloPresenter.ResetSettings();
        }
        /// <summary>
        /// Builds eight check boxes from the settings, clears the tests panel, and adds them under
        /// three group separators. It then applies colours, tab order and the change handler.
        /// </summary>
        private void SetTests(MonteCarloSettings monteCarloSettings)
        {
            randomizeHistoryDataCheckBox = new OptionStripCheckBox { OptionText = "Randomize history data", OptionChecked = monteCarloSettings.RandomizeHistoryData };
            randomizeSpreadCheckBox = new OptionStripCheckBox { OptionText = "Randomize spread", OptionChecked = monteCarloSettings.RandomizeSpread };
            skipPositionEntriesCheckBox = new OptionStripCheckBox { OptionText = "Randomly skip position entries", OptionChecked = monteCarloSettings.SkipPositionEntries };
            skipPositionExitsCheckBox = new OptionStripCheckBox { OptionText = "Randomly skip position exits", OptionChecked = monteCarloSettings.SkipPositionExits };
            randomlyClosePositionsCheckBox = new OptionStripCheckBox { OptionText = "Randomly close positions", OptionChecked = monteCarloSettings.RandomlyClosePositions };
            randomizeSlippageCheckBox = new OptionStripCheckBox { OptionText = "Randomize slippage", OptionChecked = monteCarloSettings.RandomizeSlippage };

            randomizeIndicatorParametersCheckBox = new OptionStripCheckBox { OptionText = "Randomize indicator parameters", OptionChecked = monteCarloSettings.RandomizeIndicatorParameters };
            randomizeFirstBarCheckBox = new OptionStripCheckBox { OptionText = "Randomize backtest starting bar", OptionChecked = monteCarloSettings.RandomizeFirstBar };

            sfpTests.ClearControls();

            // Market variation
            sfpTests.AddControl(new GroupSeparator { Text = "Market variation" });
            sfpTests.AddControl(randomizeHistoryDataCheckBox);
            sfpTests.AddControl(randomizeSpreadCheckBox);

            // Execution problems
            sfpTests.AddControl(new GroupSeparator { Text = "Execution problems" });
            sfpTests.AddControl(skipPositionEntriesCheckBox);
            sfpTests.AddControl(skipPositionExitsCheckBox);
            sfpTests.AddControl(randomlyClosePositionsCheckBox);
            sfpTests.AddControl(randomizeSlippageCheckBox);

            // Strategy variation
            sfpTests.AddControl(new GroupSeparator { Text = "Strategy variation" });
            sfpTests.AddControl(randomizeIndicatorParametersCheckBox);
            sfpTests.AddControl(randomizeFirstBarCheckBox);

            sfpTests.SetControls();

            sfpTests.SetControlsWidth();

            // Set colors
            var tabIndex = 10;
            // Only check boxes are counted here, so the indexes run 10 to 17, from "Randomize
            // history data" to "Randomize backtest starting bar". Separators get no index.
            foreach (var c in sfpTests.FlowPanelControls.OfType<OptionStripCheckBox>())
            {
                c.TabIndex = tabIndex++;
                c.ForeColor = Theme.PageFore;
                c.BackColor = Theme.PageBack;
                // Every new check box reports changes through Control_OptionChanged. OnClosing
                // detaches this handler from the check boxes present at that time.
                c.OptionChanged += Control_OptionChanged;
            }
            foreach (var c in sfpTests.FlowPanelControls.OfType<GroupSeparator>())
            {
                c.ForeColor = Theme.SeparatorForeColor;
                c.BackColor = Theme.PageBack;
            }
        }
        /// <summary>
        /// Passes the change on only while IsReportChanges is true, so the presenter can fill the
        /// check boxes without getting a notification for each one.
        /// </summary>
        void Control_OptionChanged(object sender, EventArgs e)
        {
            if (IsReportChanges)
            {
                _monteCarloPresenter.OptionChanged();
            }
        }
        #endregion Tests flow methods
        #region UI interface

        /// <summary>
        /// The base theme is applied first, then the tab controls, the chart and the grid.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();
            SetTabPageTheme();
            SetTabChartTheme();
            SetTabDataGridTheme();
        }
        /// <summary>
        /// Both tab controls get the same palette: a selected tab uses the table header colours,
        /// and hover text uses TableHeaderBack.
        /// </summary>
        private void SetTabPageTheme()
        {
            tcOptions.TabNormalBackColor = Theme.PageBack;
            tcOptions.TabNormalForeColor = Theme.PageFore;
            tcOptions.TabHoverBackColor = Theme.PageBack;
            tcOptions.TabHoverForeColor = Theme.TableHeaderBack;
            tcOptions.TabSelectedBackColor = Theme.TableHeaderBack;
            tcOptions.TabSelectedForeColor = Theme.TableHeaderFore;
            tcOptions.SeparatorColor = Theme.TableHeaderBack;

            tcOutput.TabNormalBackColor = Theme.PageBack;
            tcOutput.TabNormalForeColor = Theme.PageFore;
            tcOutput.TabHoverBackColor = Theme.PageBack;
            tcOutput.TabHoverForeColor = Theme.TableHeaderBack;
            tcOutput.TabSelectedBackColor = Theme.TableHeaderBack;
            tcOutput.TabSelectedForeColor = Theme.TableHeaderFore;
            tcOutput.SeparatorColor = Theme.TableHeaderBack;

            // Tabs
            tabTests.BackColor = Theme.PageBack;
            tabTests.ForeColor = Theme.PageFore;

            tabOptions.BackColor = Theme.PageBack;
            tabOptions.ForeColor = Theme.PageFore;

            tabChart.BackColor = Theme.PageBack;
            tabChart.ForeColor = Theme.PageFore;

            tabStats.BackColor = Theme.PageBack;
            tabStats.ForeColor = Theme.PageFore;

            sfpTests.BackColor = Theme.PageBack;
            sfpTests.ForeColor = Theme.PageFore;

            sfpSettings.BackColor = Theme.PageBack;
            sfpSettings.ForeColor = Theme.PageFore;

            chart.BackColor = Theme.PageBack;
            chart.ForeColor = Theme.PageFore;
        }
        /// <summary>
        /// Besides colours, this makes the grid read-only with single full-row selection, no row
        /// headers and clipboard copy disabled. EnableHeadersVisualStyles must be false, or
        /// WinForms ignores the custom header colours.
        /// </summary>
        private void SetTabDataGridTheme()
        {
            dgwStats.BackgroundColor = Theme.PageBack;
            dgwStats.ColumnHeadersDefaultCellStyle.BackColor = Theme.TableHeaderBack;
            dgwStats.ColumnHeadersDefaultCellStyle.ForeColor = Theme.TableHeaderFore;
            dgwStats.EnableHeadersVisualStyles = false;
            dgwStats.DefaultCellStyle.BackColor = Theme.PageBack;
            dgwStats.DefaultCellStyle.ForeColor = Theme.PageFore;
            dgwStats.BorderStyle = BorderStyle.None;
            dgwStats.AllowUserToAddRows = false;
            dgwStats.AllowUserToDeleteRows = false;
            dgwStats.AllowUserToResizeRows = false;
            dgwStats.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgwStats.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            dgwStats.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            dgwStats.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dgwStats.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgwStats.MultiSelect = false;
            dgwStats.ReadOnly = true;
            dgwStats.RowHeadersVisible = false;
            dgwStats.ScrollBars = ScrollBars.Both;
            dgwStats.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgwStats.ShowCellErrors = false;
            dgwStats.ShowCellToolTips = false;
            dgwStats.ShowEditingIcon = false;
            dgwStats.ShowRowErrors = false;
        }
        /// <summary>
        /// The area is looked up by the name "ChartArea1" set in InitializeComponent. If either
        /// name changes, this lookup fails.
        /// </summary>
        private void SetTabChartTheme()
        {
            // Chart
            var area = chart.ChartAreas["ChartArea1"];
            area.BackColor = Theme.PageBack;
            // With IsStartedFromZero false, each axis fits the range of the data instead of always
            // including zero.
            area.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            area.AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            area.AxisY2.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            area.AxisX.IsStartedFromZero = false;
            area.AxisY.IsStartedFromZero = false;
            area.AxisY2.IsStartedFromZero = false;
            area.AxisX.LineColor = Theme.PageFore;
            area.AxisX.LabelAutoFitMaxFontSize = 9;
            // The primary Y axis shows only its line, with no labels, grid or ticks. UpdateChart
            // places every series on the secondary Y axis, which carries the grid, ticks and
            // labels.
            area.AxisY.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            area.AxisY.MajorGrid.Enabled = false;
            area.AxisY.MajorTickMark.Enabled = false;
            area.AxisY.LabelStyle.Enabled = false;
            area.AxisY.LineColor = Theme.PageFore;
            area.AxisY2.LineColor = Theme.ChartGrid;
            area.AxisX.MajorGrid.LineColor = Theme.ChartGrid;
            area.AxisY2.MajorGrid.LineColor = Theme.ChartGrid;
            area.AxisX.MajorTickMark.LineColor = Theme.PageFore;
            area.AxisY2.MajorTickMark.LineColor = Theme.PageFore;
            area.AxisY2.LabelAutoFitMaxFontSize = 9;
        }

        #endregion UI interface

        #region Event handling
        /// <summary>
        /// The theme and the DPI height fix are applied before SetView, so the presenter receives a
        /// page that is already styled.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            controlStrip.Height = DpiHelper.FixHeight(controlStrip.Height);
            _monteCarloPresenter.SetView(this, pageDto);
        }
        private void MonteCarloPage_Load(object sender, EventArgs e)
        {
            _monteCarloPresenter.View_Load();
        }
        private void MonteCarloPage_Leave(object sender, EventArgs e)
        {
            _monteCarloPresenter.View_Leave();
        }
        private void MonteCarloPage_Enter(object sender, EventArgs e)
        {
            _monteCarloPresenter.View_Enter();
        }
        private void MonteCarloPage_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Detaches handlers from the current check boxes and reset button before notifying the
        /// presenter. resetButton must exist by then, which means SetOptions has already run.
        /// </summary>
        public override void OnClosing()
        {
            foreach (var c in sfpTests.FlowPanelControls.OfType<OptionStripCheckBox>())
            {
                c.OptionChanged -= Control_OptionChanged;
            }
            resetButton.ButtonClicked -= ResetButton_ButtonClicked;

            _monteCarloPresenter.View_Closing();
        }
        /// <summary>
        /// Passes on only the status carried by the event arguments.
        /// </summary>
        private void ControlStrip_StartStopClick(object sender, StartStopClickedEventArgs e)
        {
            _monteCarloPresenter.ControlStrip_StartStopClick(e.Status);
        }
        #endregion Event handling

        /// <summary>
        /// Removes every series. The null argument array matches the parameterless Action.
        /// </summary>
        public void ClearChart()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ClearChart), null);
                return;
            }
            chart.Series.Clear();
        }

        /// <summary>
        /// Each call adds one FastLine series named dto.Text on the secondary Y axis, with one
        /// point per entry of dto.Line, the key as X and the value as Y. Any exception, such as a
        /// second series with the same name, is written to the console and not rethrown. If the
        /// failure happens while points are being added, the series keeps the points added so far.
        /// </summary>
        public void UpdateChart(LineChartDto dto)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<LineChartDto>(UpdateChart), new object[] { dto });
                return;
            }
            try
            {
                var series = chart.Series.Add(dto.Text);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
                series.MarkerColor = Theme.ChartGrid;
                foreach(var p in dto.Line)
                {
                    series.Points.AddXY(p.Key, p.Value);
                }
                  
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }

        }

        /// <summary>
        /// Binding the table replaces whatever the grid showed before, and Refresh repaints it at
        /// once.
        /// </summary>
        public void UpdateDataGrid(DataTable table)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<DataTable>(UpdateDataGrid), new object[] { table });
                return;
            }
            dgwStats.DataSource = table;
            dgwStats.Refresh();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree with layout suspended until every property is set. The chart
        /// area is named "ChartArea1", which SetTabChartTheme depends on. The strip starts in the
        /// Stop state. The output tabs are anchored on all four sides so they grow with the page,
        /// while the option tabs keep their width.
        /// </summary>
        private void InitializeComponent()
        {
            var chartArea = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            controlStrip = new ControlStrip();
            tcOptions = new ModernTabControl();
            tabTests = new TabPage();
            sfpTests = new ScrollFlowPanel();
            tabOptions = new TabPage();
            sfpSettings = new ScrollFlowPanel();
            tcOutput = new ModernTabControl();
            tabChart = new TabPage();
            chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            tabStats = new TabPage();
            dgwStats = new DataGridView();
            tcOptions.SuspendLayout();
            tabTests.SuspendLayout();
            tabOptions.SuspendLayout();
            tcOutput.SuspendLayout();
            tabChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chart).BeginInit();
            tabStats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgwStats).BeginInit();
            SuspendLayout();
            // 
            // controlStrip
            // 
            controlStrip.BackColor = SystemColors.ControlDarkDark;
            controlStrip.CollectedVisible = false;
            controlStrip.Dock = DockStyle.Bottom;
            controlStrip.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            controlStrip.ForeColor = Color.FromArgb(255, 255, 255);
            controlStrip.Location = new Point(0, 308);
            controlStrip.Name = "controlStrip";
            controlStrip.ShownVisible = false;
            controlStrip.Size = new Size(704, 30);
            controlStrip.StartBackColor = Color.FromArgb(144, 238, 144);
            controlStrip.StartForeColor = Color.FromArgb(0, 0, 0);
            controlStrip.StartStopStatus = StartStopStatus.Stop;
            controlStrip.StopBackColor = Color.FromArgb(255, 69, 0);
            controlStrip.StopForeColor = Color.FromArgb(0, 0, 0);
            controlStrip.TabIndex = 0;
            controlStrip.StartStopClick += ControlStrip_StartStopClick;
            // 
            // tcOptions
            // 
            tcOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            tcOptions.Controls.Add(tabTests);
            tcOptions.Controls.Add(tabOptions);
            tcOptions.Location = new Point(13, 15);
            tcOptions.Name = "tcOptions";
            tcOptions.SelectedIndex = 0;
            tcOptions.SeparatorWidth = 2;
            tcOptions.Size = new Size(350, 280);
            tcOptions.TabHoverForeColor = Color.FromArgb(255, 255, 255);
            tcOptions.TabIndex = 1;
            tcOptions.TabSelectedForeColor = Color.FromArgb(30, 144, 255);
            tcOptions.TextUnderline = false;
            // 
            // tabTests
            // 
            tabTests.Controls.Add(sfpTests);
            tabTests.Location = new Point(0, 24);
            tabTests.Name = "tabTests";
            tabTests.Padding = new Padding(3);
            tabTests.Size = new Size(350, 256);
            tabTests.TabIndex = 0;
            tabTests.Text = "Simulations";
            tabTests.UseVisualStyleBackColor = true;
            // 
            // sfpTests
            // 
            sfpTests.Dock = DockStyle.Fill;
            sfpTests.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            sfpTests.Location = new Point(3, 3);
            sfpTests.Name = "sfpTests";
            sfpTests.Size = new Size(344, 250);
            sfpTests.TabIndex = 0;
            // 
            // tabOptions
            // 
            tabOptions.Controls.Add(sfpSettings);
            tabOptions.Location = new Point(0, 25);
            tabOptions.Name = "tabOptions";
            tabOptions.Padding = new Padding(3);
            tabOptions.Size = new Size(350, 259);
            tabOptions.TabIndex = 1;
            tabOptions.Text = "Options";
            tabOptions.UseVisualStyleBackColor = true;
            // 
            // sfpSettings
            // 
            sfpSettings.Dock = DockStyle.Fill;
            sfpSettings.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            sfpSettings.Location = new Point(3, 3);
            sfpSettings.Name = "sfpSettings";
            sfpSettings.Size = new Size(344, 253);
            sfpSettings.TabIndex = 0;
            // 
            // tcOutput
            // 
            tcOutput.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcOutput.Controls.Add(tabChart);
            tcOutput.Controls.Add(tabStats);
            tcOutput.Location = new Point(400, 15);
            tcOutput.Name = "tcOutput";
            tcOutput.SelectedIndex = 0;
            tcOutput.SeparatorWidth = 2;
            tcOutput.Size = new Size(287, 280);
            tcOutput.TabHoverForeColor = Color.FromArgb(255, 255, 255);
            tcOutput.TabIndex = 2;
            tcOutput.TabSelectedForeColor = Color.FromArgb(30, 144, 255);
            tcOutput.TextUnderline = false;
            // 
            // tabChart
            // 
            tabChart.Controls.Add(chart);
            tabChart.Location = new Point(0, 24);
            tabChart.Name = "tabChart";
            tabChart.Padding = new Padding(3);
            tabChart.Size = new Size(287, 256);
            tabChart.TabIndex = 0;
            tabChart.Text = "Tests Chart";
            tabChart.UseVisualStyleBackColor = true;
            // 
            // chart
            // 
            chartArea.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea.AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea.AxisY.IsStartedFromZero = false;
            chartArea.AxisY2.IsStartedFromZero = false;
            chartArea.Name = "ChartArea1";
            chart.ChartAreas.Add(chartArea);
            chart.Dock = DockStyle.Fill;
            chart.Location = new Point(3, 3);
            chart.Name = "chart";
            chart.Size = new Size(281, 250);
            chart.TabIndex = 0;
            chart.Text = "chart1";
            // 
            // tabStats
            // 
            tabStats.Controls.Add(dgwStats);
            tabStats.Location = new Point(0, 25);
            tabStats.Name = "tabStats";
            tabStats.Padding = new Padding(3);
            tabStats.Size = new Size(287, 259);
            tabStats.TabIndex = 1;
            tabStats.Text = "Confidence Table";
            tabStats.UseVisualStyleBackColor = true;
            // 
            // dgwStats
            // 
            dgwStats.AllowUserToAddRows = false;
            dgwStats.AllowUserToDeleteRows = false;
            dgwStats.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgwStats.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgwStats.Location = new Point(30, 29);
            dgwStats.Name = "dgwStats";
            dgwStats.ReadOnly = true;
            dgwStats.Size = new Size(307, 213);
            dgwStats.TabIndex = 0;
            // 
            // MonteCarloPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(tcOutput);
            Controls.Add(tcOptions);
            Controls.Add(controlStrip);
            Name = "MonteCarloPage";
            Size = new Size(704, 338);
            Load += MonteCarloPage_Load;
            Enter += MonteCarloPage_Enter;
            Leave += MonteCarloPage_Leave;
            Resize += MonteCarloPage_Resize;
            tcOptions.ResumeLayout(false);
            tabTests.ResumeLayout(false);
            tabOptions.ResumeLayout(false);
            tcOutput.ResumeLayout(false);
            tabChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chart).EndInit();
            tabStats.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgwStats).EndInit();
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
