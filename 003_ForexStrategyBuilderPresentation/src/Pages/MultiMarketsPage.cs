/*
 * Hosts the multi-market view: a list of market option strips, a tab control holding a comparison
 * line chart and per-market statistics panels, and a control strip with start/stop, progress and
 * calculation counters. Data and decisions come from the injected presenter. The page hands itself
 * to the presenter through SetView in ActivatePage. It forwards load, enter, leave, add-market,
 * start/stop and option-strip events to the presenter. The presenter pushes results back through
 * the IMultiMarketsPage methods, each of which re-posts itself to the UI thread when called from
 * another thread. Option-strip events reach the presenter only while IsReportChanges is true, and
 * strips are told apart by the integer Tag given in AddMarket.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The page of multi markets calculation
    /// </summary>
    public class MultiMarketsPage : BasePage, IMultiMarketsPage
    {
        /// <summary>
        /// Receives every forwarded user action and supplies the view's content; assigned only by
        /// the two-argument constructor, so it stays null when the parameterless constructor is
        /// used on its own.
        /// </summary>
        private readonly IMultiMarketsPresenter   _presenter;
        /// <summary>
        /// Passed to every StrategyOutputPanel that UpdateStats creates, so the statistics panels
        /// share the page's theme source.
        /// </summary>
        private readonly IThemeManager           _themeManager;

        /// <summary>
        /// Gate for forwarding option-strip events to the presenter; it starts false, so no strip
        /// change is reported until the presenter sets it to true.
        /// </summary>
        private   bool _isReportChanges;

        private IContainer components;
        private ControlStrip controlStrip;
        private GroupSeparator groupSeparator1;
        private ModernTabControl tabControl;
        private TabPage tabPageCharts;
        private TabPage tabPageStats;
        private ScrollFlowPanel sfpMarkets;
        private Chart chart;
        private ControlButton btnAddMarket;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                    components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                // Records the exception together with the page and the call's arguments, then
                // rethrows with the original stack. Every member of the page repeats this pattern.
                ExceptionManager.Publish(e, this, disposing);
                throw;
            }
        }

      #region Constructor

        /// <summary>
        /// Constructor for the MultiMarketsPage.
        /// </summary>
        /// <param name="presenter">Presenter</param>
        /// <param name="themeManager">Theme manager (dependency injection)</param>
        public MultiMarketsPage(IMultiMarketsPresenter presenter, IThemeManager themeManager)
            : this()
        {
            // The chained this() call has already run InitializeComponent, so all child controls
            // exist before these checks run; a null argument therefore fails after the controls
            // are built.
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (themeManager == null) 
                throw new ArgumentNullException("themeManager");

            _presenter = presenter;
            _themeManager = themeManager;

            PageName = "Multi Markets";
            RegionName = "Strategy Page";
        }

        /// <summary>
        /// Constructor for the multi markets page.
        /// </summary>
        public MultiMarketsPage()
        {
            // Builds every child control and wires their events. It must run before any member
            // touches controlStrip, chart, sfpMarkets or the tab pages.
            InitializeComponent();
        }

        #endregion Constructor

      #region IMultiMarketsPage implementarion

        /// <summary>
        /// Sets or gets value indicating weather to report changes or not.
        /// </summary>
        public bool IsReportChanges
        {
            // The getter is private, so only the page's own event handlers read the flag, while
            // the presenter can only set it through the interface.
            private get
            {
                try
                {
                    return _isReportChanges;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _isReportChanges = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets all markets as an IEnumerable collection of DataId
        /// </summary>
        public IEnumerable<DataId> GetMarkets()
        {
            try
            {
                // Uses the blocking Invoke instead of BeginInvoke because the caller needs the
                // return value; a worker thread waits here until the UI thread has built the
                // array.
                if (InvokeRequired)
                    return (IEnumerable<DataId>) Invoke(new Func<IEnumerable<DataId>>(GetMarkets));

                // ToArray takes a snapshot on the UI thread, so the caller never enumerates the
                // live control collection from another thread; the order follows the strips' order
                // in the panel, and an empty panel yields an empty array.
                return sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>()
                    .Select(optionStripMultiMarket => optionStripMultiMarket.DataId).ToArray();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        /// Enables/Disables the markets and the add market button.
        /// </summary>
        public void SetOptionsEnabled(bool isEnabled)
        {
            try
            {
                if (InvokeRequired)
                {
                    // BeginInvoke only queues the call, so on a worker thread this method returns
                    // before the controls change.
                    BeginInvoke(new Action<bool>(SetOptionsEnabled), isEnabled);
                    return;
                }

                btnAddMarket.Enabled = isEnabled;
                // Touches every IOptionStrip in the panel, not only the multi-market strips;
                // ToList materializes the sequence so ForEach can be used.
                sfpMarkets.FlowPanelControls.OfType<IOptionStrip>().ToList().ForEach(optionStrip => optionStrip.Enabled = isEnabled);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, isEnabled);
                throw;
            }
        }

        /// <summary>
        /// Updates the progress bar.
        /// </summary>
        /// <param name="progressPercent">Percent of progress.</param>
        public void UpdateProgress(int progressPercent)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateProgress), progressPercent);
                    return;
                }

                controlStrip.UpdateProgress(progressPercent);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, progressPercent);
                throw;
            }
        }

        /// <summary>
        /// Sets ControlStrip start/stop error message.
        /// </summary>
        /// <param name="message">Error message.</param>
        public void SetValidationErrorMessage(string message)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<string>(SetValidationErrorMessage), message);
                    return;
                }

                // The control strip shows this text as the reason start/stop is not available; the
                // presenter decides when to set or clear it.
                controlStrip.StartStopError = message;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, message);
                throw;
            }
        }

        /// <summary>
        /// Sets ControlStrip start/stop button status.
        /// </summary>
        /// <param name="status">Start/Stop status</param>
        public void SetStartStopButton(StartStopStatus status)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<StartStopStatus>(SetStartStopButton), status);
                    return;
                }

                // Switches the button between its start and stop look; the designer code starts it
                // in the Stop state.
                controlStrip.StartStopStatus = status;

            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, status);
                throw;
            }
        }

        /// <summary>
        /// Disables/Enables the start/stop button of the control strip.
        /// </summary>
        /// <param name="enabled"></param>
        public void SetStartStopButtonEnable(bool enabled)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<bool>(SetStartStopButtonEnable), enabled);
                    return;
                }

                // Enables or disables only the start/stop button, independent of its Start/Stop
                // status set above.
                controlStrip.StartStopEnabled(enabled);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, enabled);
                throw;
            }
        }

        /// <summary>
        /// Updates the main calculations numbers in the control strip.
        /// </summary>
        /// <param name="count">Calculations number</param>
        public void UpdateCalculations(int count)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateCalculations), count);
                    return;
                }

                // Shows the running count of calculations supplied by the presenter.
                controlStrip.UpdateCalculations(count);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, count);
                throw;
            }
        }

        /// <summary>
        /// Sets the side bar busy flag and disables the side bar and the builder/trader switch.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<BusyStatus>(DisableSideBar), busyStatus);
                    return;
                }

                // ContainerPage must be an IStrategyPage; any other container makes the cast
                // throw, and the exception is published and rethrown on the UI thread.
                var strategyPage = ((IStrategyPage)ContainerPage);
                // The busy flag is set before the side bar is disabled; EnableSideBar does not
                // reset it, so clearing the flag is left to other callers.
                strategyPage.SetSideBarBusyFlag(busyStatus);

                // DisableSideBar and EnableSideBar toggle the same two controls, so the presenter
                // is expected to pair them around a calculation.
                strategyPage.SetBuilderTraderSwitchEnabled(false);
                strategyPage.SetSideBarEnabled(false);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, busyStatus);
                throw;
            }
        }

        /// <summary>
        /// Enables the side bar and the builder/trader switch.
        /// </summary>
        public void EnableSideBar()
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(EnableSideBar));
                    return;
                }

                var strategyPage = ((IStrategyPage)ContainerPage);
                strategyPage.SetBuilderTraderSwitchEnabled(true);
                strategyPage.SetSideBarEnabled(true);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        /// Updates the chart
        /// </summary>
        /// <param name="dto">Line chart DTO</param>
        public void UpdateChart(LineChartDto dto)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<LineChartDto>(UpdateChart), dto);
                    return;
                }

                try
                {
                    // Series are keyed by dto.Text, so a second DTO with the same text is ignored
                    // rather than replacing the line; ClearChart has to run before a market's line
                    // can be redrawn.
                    if (chart.Series.Any(series => series.Name == dto.Text)) return;

                    // The Y axis is shown only once a series exists, and ClearChart hides it
                    // again.
                    chart.ChartAreas["ChartArea"].AxisY.Enabled = AxisEnabled.True;
                    chart.Series.Add(dto.Text);
                    chart.Series[dto.Text].ChartType = SeriesChartType.FastLine;
                    // Lines go on the secondary Y axis, whose colours and label size SetTheme
                    // configures, while the primary Y axis has its labels, grid and tick marks
                    // turned off.
                    chart.Series[dto.Text].YAxisType = AxisType.Secondary;
                    chart.Series[dto.Text].MarkerColor = Color.FromArgb(Theme.ChartGrid.ToArgb());
                    // Each pair's Key becomes X and its Value becomes Y; for example a Line of {0:
                    // 10000, 1: 10120} adds two points, and the FastLine series draws one segment
                    // between them.
                    foreach (var balancePoint in dto.Line)
                        chart.Series[dto.Text].Points.AddXY(balancePoint.Key, balancePoint.Value);
                }
                catch (Exception exception)
                {
                    // This inner catch writes any chart failure to the console and swallows it, so
                    // only marshalling failures reach the outer handler and ExceptionManager.
                    Console.WriteLine(exception);
                }
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, dto);
                throw;
            }
        }

        /// <summary>
        /// Clears the chart
        /// </summary>
        public void ClearChart()
        {
            try
            {
                if (InvokeRequired)
                {
                    // The null argument makes BeginInvoke post the parameterless delegate with no
                    // arguments.
                    BeginInvoke(new Action(ClearChart), null);
                    return;
                }

                // Removing all series also resets the duplicate-name check in UpdateChart, so
                // every market can be drawn again afterwards.
                chart.Series.Clear();
                chart.ChartAreas["ChartArea"].AxisY.Enabled = AxisEnabled.False;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        /// Clears the stats
        /// </summary>
        public void ClearStats()
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(ClearStats), null);
                    return;
                }

                // Removes every statistics panel that UpdateStats has added; the next UpdateStats
                // calls start from an empty page.
                tabPageStats.Controls.Clear();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        /// Updates the stats.
        /// </summary>
        /// <param name="infoRecords">Array of info records.</param>
        /// <param name="dto">Balance chart DTO</param>
        /// <param name="dataSet">Data set</param>
        /// <param name="profile">Profile</param>
        public void UpdateStats(InfoRecord[] infoRecords, BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            try
            {
                if (InvokeRequired)
                {
                    // On the worker-thread path, the records are passed through
                    // Tm.TranslateInfoRecords before the call is re-posted to the UI thread.
                    BeginInvoke(new Action<InfoRecord[], BalanceChartDto, IDataSet, IProfile>(UpdateStats), Tm.TranslateInfoRecords(infoRecords), dto, dataSet, profile);
                    return;
                }

                // Each call creates a separate panel, so one call per market produces one panel
                // per market; ClearStats removes them.
                var outputPanel = new StrategyOutputPanel(_themeManager, Tm);
                outputPanel.UpdateAccountStatistics(infoRecords);
                // Statistics and the balance chart are filled before the panel is parented, so it
                // appears on the page already populated.
                outputPanel.UpdateBalanceChart(dto, dataSet, profile);
                outputPanel.Padding = new Padding(0, 5, 10, 0);
                outputPanel.Parent = tabPageStats;
                // Docked left, the panels sit side by side across the stats tab, and the tab's
                // AutoScroll adds a horizontal scroll bar once they no longer fit.
                outputPanel.Dock = DockStyle.Left;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, infoRecords, dto, dataSet, profile);
                throw;
            }
        }

        /// <summary>
        /// Adds a new market to the market list
        /// </summary>
        public void AddMarket(string[] sources, string[] symbols, DataId dataId, int tag)
        {
            try
            {
                // This method and the other market-list methods check sfpMarkets rather than the
                // page, marshalling onto the panel's thread.
                if (sfpMarkets.InvokeRequired)
                {
                    sfpMarkets.BeginInvoke(new Action<string[], string[], DataId, int>(AddMarket), sources, symbols, dataId, tag);
                    return;
                }

                // Tag is the integer id that RemoveMarket, SetSymbols and the option handlers use
                // to find this strip; DataId holds its current market selection.
                var optionStrip = new OptionStripMultiMarket
                {
                    Sources = sources,
                    Symbols = symbols,
                    DataId = dataId,
                    Tag = tag
                };
                // These three subscriptions are undone in RemoveMarket and in OnClosing; a strip
                // removed any other way would keep calling the page's handlers.
                optionStrip.OptionChanged += OnOptionStripChanged;
                optionStrip.DataSourceChanged += OnOptionDataSourceChanged;
                optionStrip.OptionClosing += onOptionStripClicked;
                
                sfpMarkets.AddControl(optionStrip);
                sfpMarkets.SetControls();
                sfpMarkets.SetControlsWidth();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, sources, symbols, dataId, tag);
                throw;
            }
        }

        /// <summary>
        /// Removes market from the market list
        /// </summary>
        public void RemoveMarket(int optionTag)
        {
            try
            {
                if (sfpMarkets.InvokeRequired)
                {
                    sfpMarkets.BeginInvoke(new Action<int>(RemoveMarket), optionTag);
                    return;
                }

                // First throws InvalidOperationException when no strip has the tag. The cast
                // assumes every strip carries an int Tag, as AddMarket sets. With duplicate tags,
                // only the first match is removed.
                var optionStrip = sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>().First(strip => (int)strip.Tag == optionTag);

                // Handlers are detached before the strip leaves the panel, so no event from it
                // reaches the presenter afterwards.
                optionStrip.OptionChanged -= OnOptionStripChanged;
                optionStrip.DataSourceChanged -= OnOptionDataSourceChanged;
                optionStrip.OptionClosing -= onOptionStripClicked;

                sfpMarkets.RemoveControl(optionStrip);
                sfpMarkets.SetControls();
                sfpMarkets.SetControlsWidth();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, optionTag);
                throw;
            }
        }

        /// <summary>
        /// Sets the list of the existing data sources
        /// </summary>
        public void UpdateDataSources(string[] sources)
        {
            try
            {
                if (sfpMarkets.InvokeRequired)
                {
                    sfpMarkets.BeginInvoke(new Action<string[]>(UpdateDataSources), sources);
                    return;
                }

                // Gives every strip the same source list; the array instance is shared, not copied
                // here.
                sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>()
                                  .ToList()
                                  .ForEach(optionStripMultiMarket => optionStripMultiMarket.Sources = sources);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, sources);
                throw;
            }
        }

        /// <summary>
        /// Updates the symbol list of a given data source.
        /// </summary>
        public void UpdateSymbols(string dataSourceName, string[] symbols)
        {
            try
            {
                if (sfpMarkets.InvokeRequired)
                {
                    sfpMarkets.BeginInvoke(new Action<string, string[]>(UpdateSymbols), dataSourceName, symbols);
                    return;
                }

                // Only strips whose current DataId.Source equals dataSourceName get the list. For
                // example, with strips on sources A, B and A, updating A changes the first and
                // third strips.
                sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>()
                          .Where(optionStripMultiMarket => optionStripMultiMarket.DataId.Source == dataSourceName)
                          .ToList()
                          .ForEach(optionStripMultiMarket => optionStripMultiMarket.Symbols = symbols);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, dataSourceName, symbols);
                throw;
            }
        }

            /// <summary>
        /// Sets the symbol list of a given market.
        /// </summary>
        public void SetSymbols(int optionTag, string[] symbols)
        {
            try
            {


                if (sfpMarkets.InvokeRequired)
                {
                    sfpMarkets.BeginInvoke(new Action<int, string[]>(SetSymbols), optionTag, symbols);
                    return;
                }

                // The same tag lookup as RemoveMarket: a missing tag makes First throw, and the
                // exception is published and rethrown on the UI thread.
                sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>()
                                  .First(optionStripMultiMarket => (int)optionStripMultiMarket.Tag == optionTag).Symbols = symbols;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, optionTag, symbols);
                throw;
            }
        }

        #endregion IMultiMarketsPage implementarion

      #region Helpers

        /// <summary>
        /// Applies the current Theme to the tabs, pages, chart and control strip; it is called from
        /// ActivatePage, so theme changes take effect each time the page is activated.
        /// </summary>
        protected override void SetTheme()
        {
            try
            {
                base.SetTheme();

                tabControl.TabNormalBackColor = Theme.PageBack;
                tabControl.TabNormalForeColor = Theme.PageFore;
                tabControl.TabHoverBackColor = Theme.PageBack;
                tabControl.TabHoverForeColor = Theme.TableHeaderBack;
                tabControl.TabSelectedBackColor = Theme.TableHeaderBack;
                tabControl.TabSelectedForeColor = Theme.TableHeaderFore;
                tabControl.SeparatorColor = Theme.TableHeaderBack;
              
                tabPageCharts.BackColor = Theme.PageBack;
                tabPageCharts.ForeColor = Theme.PageFore;
                tabPageStats.BackColor = Theme.PageBack;
                tabPageStats.ForeColor = Theme.PageFore;

                // Each theme colour is rebuilt from its ARGB value, so the chart receives a plain
                // colour value with the same components.
                chart.BackColor   = Color.FromArgb(Theme.PageBack.ToArgb());
                chart.ForeColor   = Color.FromArgb(Theme.PageFore.ToArgb());
                chart.Legends["Legend"].BackColor = Color.FromArgb(Theme.PageBack.ToArgb());
                chart.Legends["Legend"].ForeColor = Color.FromArgb(Theme.PageFore.ToArgb());

                ChartArea chartArea = chart.ChartAreas["ChartArea"];
                chartArea.BackColor                      = Color.FromArgb(Theme.PageBack.ToArgb());

                chartArea.AxisX.IntervalAutoMode         = IntervalAutoMode.VariableCount;
                chartArea.AxisY.IntervalAutoMode         = IntervalAutoMode.VariableCount;
                chartArea.AxisY2.IntervalAutoMode        = IntervalAutoMode.VariableCount;
                // Turning off IsStartedFromZero lets each axis fit the data; for example, balances
                // between 10000 and 10500 fill the plot instead of being squeezed near its top by
                // a range that starts at 0.
                chartArea.AxisX.IsStartedFromZero        = false;
                chartArea.AxisY.IsStartedFromZero        = false;
                chartArea.AxisY2.IsStartedFromZero       = false;

                chartArea.AxisX.LineColor                = Color.FromArgb(Theme.PageFore.ToArgb());
                chartArea.AxisX.LabelAutoFitMaxFontSize  = 9;
                // Enabled here, but ClearChart disables this axis and UpdateChart re-enables it
                // when it adds a series.
                chartArea.AxisY.Enabled                  = AxisEnabled.True;
                chartArea.AxisY.MajorGrid.Enabled        = false;
                chartArea.AxisY.MajorTickMark.Enabled    = false;
                chartArea.AxisY.LabelStyle.Enabled       = false;
                chartArea.AxisY.LineColor                = Color.FromArgb(Theme.PageFore.ToArgb());
                chartArea.AxisY2.LineColor               = Color.FromArgb(Theme.ChartGrid.ToArgb());

                chartArea.AxisX.MajorGrid.LineColor      = Color.FromArgb(Theme.ChartGrid.ToArgb());
                chartArea.AxisY2.MajorGrid.LineColor     = Color.FromArgb(Theme.ChartGrid.ToArgb());

                chartArea.AxisX.MajorTickMark.LineColor  = Color.FromArgb(Theme.PageFore.ToArgb());
                chartArea.AxisY2.MajorTickMark.LineColor = Color.FromArgb(Theme.PageFore.ToArgb());
                chartArea.AxisY2.LabelAutoFitMaxFontSize = 9;


                controlStrip.BackColor = Theme.ControlStripBack;
                controlStrip.ForeColor = Theme.ControlStripFore;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        /// Activates the page.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                // The theme is applied before the presenter gets the view, so anything the
                // presenter shows during SetView is already styled.
                SetTheme();
                // Rescales the strip's height by the display's DPI through DpiHelper.
                controlStrip.Height = DpiHelper.FixHeight(controlStrip.Height);
                _presenter.SetView(this, pageDto);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, pageDto);
                throw;
            }
        }

        /// <summary>
        /// Multi markets page closing.
        /// </summary>
        public override void OnClosing()
        {
            try
            {
                // Only handlers are detached; the strips stay in the panel, and the presenter is
                // notified after they can no longer raise events into it.
                foreach (OptionStripMultiMarket optionStripMultiMarket in sfpMarkets.FlowPanelControls.OfType<OptionStripMultiMarket>())
                {
                    optionStripMultiMarket.OptionChanged -= OnOptionStripChanged;
                    optionStripMultiMarket.DataSourceChanged -= OnOptionDataSourceChanged;
                    optionStripMultiMarket.OptionClosing -= onOptionStripClicked;
                }
                _presenter.View_Closing();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        #endregion Helpers

      #region Eventhandling

        private void MultiMarketsPage_Load(object sender, EventArgs e)
        {
            try
            {
                // Page lifecycle events (Load, Enter, Leave) are forwarded to the presenter
                // without any gating by IsReportChanges.
                _presenter.View_Load();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void MultiMarketsPage_Leave(object sender, EventArgs e)
        {
            try
            {
                _presenter.View_Leave();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void MultiMarketsPage_Enter(object sender, EventArgs e)
        {
            try
            {
                _presenter.View_Enter();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void MultiMarketsPage_Resize(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void btnAddMarket_Click(object sender, EventArgs e)
        {
            try
            {
                // The click only notifies the presenter; any new strip appears when the presenter
                // calls AddMarket.
                _presenter.AddMarket_Clicked();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void OnOptionStripChanged(object sender, EventArgs e)
        {
            try
            {
                // Suppressed while IsReportChanges is false, so the presenter can fill strips
                // programmatically without receiving change notifications.
                if (IsReportChanges)
                    _presenter.Option_Changed();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void onOptionStripClicked(object sender, TagEventArgs e)
        {
            try
            {
                if (IsReportChanges)
                    _presenter.Option_OptionClosing((int) e.Tag);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void OnOptionDataSourceChanged(object sender, TagEventArgs e)
        {
            try
            {
                // SubTag carries the strip's new DataId, and Tag identifies which strip changed.
                if (IsReportChanges)
                    _presenter.Option_DataSourceChanged((int) e.Tag, (DataId) e.SubTag);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }



        private void ControlStrip_StartStopClick(object sender, StartStopClickedEventArgs e)
        {
            try
            {
                // Passes the status reported by the control strip's button; the presenter then
                // updates the button through SetStartStopButton.
                _presenter.ControlStrip_StartStopClick(e.Status);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void tabPageStats_Scroll(object sender, ScrollEventArgs e)
        {
            Point position = default(Point);
            try
            {
                // Acts only on horizontal scrolling, moving the stats tab to the new horizontal
                // offset; vertical scrolling is left to the default AutoScroll behaviour.
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                    tabPageStats.AutoScrollPosition = new Point(e.NewValue, -AutoScrollPosition.Y);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, position);
                throw;
            }
        }

      #endregion Eventhandling

      #region Component Designer generated code

        /// <summary>
        /// The chart area and legend are named "ChartArea" and "Legend" here, and UpdateChart,
        /// ClearChart and SetTheme look them up by these names, so renaming either breaks those
        /// lookups.
        /// </summary>
        private void InitializeComponent()
        {
            var chartArea = new ChartArea();
            var legend = new Legend();
            controlStrip = new ControlStrip();
            groupSeparator1 = new GroupSeparator();
            tabControl = new ModernTabControl();
            tabPageCharts = new TabPage();
            chart = new Chart();
            tabPageStats = new TabPage();
            sfpMarkets = new ScrollFlowPanel();
            btnAddMarket = new ControlButton();
            tabControl.SuspendLayout();
            tabPageCharts.SuspendLayout();
            ((ISupportInitialize) chart).BeginInit();
            SuspendLayout();
            //
            // controlStrip
            //
            controlStrip.BackColor = SystemColors.ControlDarkDark;
            controlStrip.CollectedVisible = false;
            controlStrip.Dock = DockStyle.Bottom;
            controlStrip.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            controlStrip.ForeColor = Color.FromArgb(255, 255, 255);
            controlStrip.Location = new Point(0, 342);
            controlStrip.Name = "controlStrip";
            controlStrip.ShownVisible = false;
            controlStrip.Size = new Size(824, 30);
            controlStrip.StartBackColor = Color.FromArgb(144, 238, 144);
            controlStrip.StartForeColor = Color.FromArgb(0, 0, 0);
            controlStrip.StartStopStatus = StartStopStatus.Stop;
            controlStrip.StopBackColor = Color.FromArgb(255, 69, 0);
            controlStrip.StopForeColor = Color.FromArgb(0, 0, 0);
            controlStrip.TabIndex = 0;
            controlStrip.StartStopClick += ControlStrip_StartStopClick;
            //
            // groupSeparator1
            //
            groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator1.ForeColor = Color.DodgerBlue;
            groupSeparator1.Location = new Point(16, 27);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new Size(329, 20);
            groupSeparator1.TabIndex = 3;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "Multi Markets";
            //
            // tabControl
            //
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl.Controls.Add(tabPageCharts);
            tabControl.Controls.Add(tabPageStats);
            tabControl.Location = new Point(389, 15);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.SeparatorWidth = 2;
            tabControl.Size = new Size(432, 316);
            tabControl.TabHoverForeColor = Color.FromArgb(255, 255, 255);
            tabControl.TabIndex = 4;
            tabControl.TabSelectedForeColor = Color.FromArgb(30, 144, 255);
            tabControl.TextUnderline = false;
            //
            // tabPageCharts
            //
            tabPageCharts.Controls.Add(chart);
            tabPageCharts.Location = new Point(0, 24);
            tabPageCharts.Name = "tabPageCharts";
            tabPageCharts.Padding = new Padding(3);
            tabPageCharts.Size = new Size(432, 292);
            tabPageCharts.TabIndex = 0;
            tabPageCharts.Text = "Multi Markets Charts";
            tabPageCharts.UseVisualStyleBackColor = true;
            //
            // chart
            //
            chartArea.Name = "ChartArea";
            chart.ChartAreas.Add(chartArea);
            chart.Dock = DockStyle.Fill;
            legend.Name = "Legend";
            chart.Legends.Add(legend);
            chart.Location = new Point(3, 3);
            chart.Name = "chart";
            chart.Size = new Size(426, 286);
            chart.TabIndex = 0;
            chart.Text = "chart";
            //
            // tabPageStats
            //
            tabPageStats.AutoScroll = true;
            tabPageStats.Location = new Point(0, 25);
            tabPageStats.Name = "tabPageStats";
            tabPageStats.Padding = new Padding(3);
            tabPageStats.Size = new Size(432, 291);
            tabPageStats.TabIndex = 1;
            tabPageStats.Text = "Markets Results";
            tabPageStats.UseVisualStyleBackColor = true;
            tabPageStats.Scroll += tabPageStats_Scroll;
            //
            // sfpMarkets
            //
            sfpMarkets.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            sfpMarkets.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            sfpMarkets.Location = new Point(16, 87);
            sfpMarkets.Name = "sfpMarkets";
            sfpMarkets.Size = new Size(329, 241);
            sfpMarkets.TabIndex = 5;
            //
            // btnAddMarket
            //
            btnAddMarket.BackColor = Color.FromArgb(0, 188, 242);
            btnAddMarket.FlatAppearance.BorderSize = 0;
            btnAddMarket.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 24, 143);
            btnAddMarket.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 117, 187);
            btnAddMarket.FlatStyle = FlatStyle.Flat;
            btnAddMarket.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnAddMarket.ForeColor = Color.FromArgb(255, 255, 255);
            btnAddMarket.Location = new Point(23, 53);
            btnAddMarket.Name = "btnAddMarket";
            btnAddMarket.Size = new Size(119, 28);
            btnAddMarket.TabIndex = 6;
            btnAddMarket.Text = "Add market";
            btnAddMarket.UseVisualStyleBackColor = false;
            btnAddMarket.Click += btnAddMarket_Click;
            //
            // MultiMarketsPage
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(btnAddMarket);
            Controls.Add(sfpMarkets);
            Controls.Add(tabControl);
            Controls.Add(groupSeparator1);
            Controls.Add(controlStrip);
            Name = "MultiMarketsPage";
            Size = new Size(824, 372);
            Load += MultiMarketsPage_Load;
            Enter += MultiMarketsPage_Enter;
            Leave += MultiMarketsPage_Leave;
            Resize += MultiMarketsPage_Resize;
            tabControl.ResumeLayout(false);
            tabPageCharts.ResumeLayout(false);
            ((ISupportInitialize) chart).EndInit();
            ResumeLayout(false);
        }

      #endregion Component Designer generated code
    }
}
