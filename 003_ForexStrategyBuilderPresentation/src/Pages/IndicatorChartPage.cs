/*
 * Hosts one IndicatorChart control, which fills the page, and exposes its display switches and
 * refresh to a presenter through the IIndicatorChartPage interface. The presenter is given at
 * construction and receives this page as its view when the page is activated; the page then
 * forwards its Load, Enter, Leave and closing events back to it. The chart properties store
 * nothing on the page and read or write the chart directly, so the chart is the only holder of
 * display state. Every member wraps its body so that any exception is published to
 * ExceptionManager with the page and the member's inputs, then rethrown unchanged.
 */
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using System;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary> A strategy page. </summary>
    public sealed partial class IndicatorChartPage : BasePage, IIndicatorChartPage
    {
        /// <summary> A presenter. </summary>
        private readonly IIndicatorChartPagePresenter presenter;

        #region Constructor

        /// <summary> Constructor. </summary>
        public IndicatorChartPage()
        {
            // Builds the docked chart with its default colours and switches and wires Load, Enter
            // and Leave to the handlers below; on its own this constructor leaves presenter,
            // PageName and RegionName unassigned.
            InitializeComponent();
        }

        /// <summary> Constructor. </summary>
        public IndicatorChartPage(IIndicatorChartPagePresenter presenter)
            : this()
        {
            // The event handlers, ActivatePage and OnClosing all call the presenter, so a null one
            // is rejected here instead of failing later inside an event.
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            // These run after this() has already created the chart control, so the page is fully
            // built before it is named.
            PageName = "Indicator Chart";
            RegionName = "Strategy Page";
        }

        #endregion Constructor

        #region Chart Properties

        /// <summary> Bar width in pixels. </summary>
        public int ChartBarPixels
        {
            get
            {
                try
                {
                    // Read straight from the chart, so a value set on the chart by other code is
                    // also what this returns; the designer starts it at 16.
                    return indicatorChart.BarPixels;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    // A bare throw rethrows the same exception with its original stack trace after
                    // it has been published.
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.BarPixels = value;
                }
                catch (Exception ex)
                {
                    // The rejected value is passed to Publish so the log shows what the caller
                    // tried to set.
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display the info panel. </summary>
        public bool ChartShowInfoPanel
        {
            get
            {
                try
                {
                    // The designer starts this switch as false, so the info panel is hidden until
                    // a caller turns it on.
                    return indicatorChart.ShowInfoPanel;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowInfoPanel = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display the grid inside the chart. </summary>
        public bool ChartShowGrid
        {
            get
            {
                try
                {
                    return indicatorChart.ShowGrid;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowGrid = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display the cross. </summary>
        public bool ChartShowCross
        {
            get
            {
                try
                {
                    // The cross is also off by default in the designer, unlike the grid, which
                    // starts on.
                    return indicatorChart.ShowCross;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowCross = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display volume. </summary>
        public bool ChartShowVolume
        {
            get
            {
                try
                {
                    // Volume, protections and TrueCharts all start as false; orders, position
                    // lots, position price, indicators and ambiguous bars start as true.
                    return indicatorChart.ShowVolume;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowVolume = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display position lots. </summary>
        public bool ChartShowPositionLots
        {
            get
            {
                try
                {
                    return indicatorChart.ShowPositionLots;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowPositionLots = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display orders. </summary>
        public bool ChartShowOrders
        {
            get
            {
                try
                {
                    return indicatorChart.ShowOrders;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowOrders = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display position openning price. </summary>
        public bool ChartShowPositionPrice
        {
            get
            {
                try
                {
                    return indicatorChart.ShowPositionPrice;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowPositionPrice = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display indicators. </summary>
        public bool ChartShowIndicators
        {
            get
            {
                try
                {
                    return indicatorChart.ShowIndicators;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowIndicators = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display protections. </summary>
        public bool ChartShowProtections
        {
            get
            {
                try
                {
                    return indicatorChart.ShowProtections;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowProtections = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Display ambiguous bars. </summary>
        public bool ChartShowAmbiguousBars
        {
            get
            {
                try
                {
                    // Each getter and setter has the same shape: one chart member read or written
                    // inside a publish-and-rethrow block.
                    return indicatorChart.ShowAmbiguousBars;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.ShowAmbiguousBars = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary> Extracting bars from available data. </summary>
        public bool ChartTrueCharts
        {
            get
            {
                try
                {
                    return indicatorChart.TrueCharts;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    indicatorChart.TrueCharts = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        #endregion Chart Properties

        /// <summary>
        /// Replaces the chart's content with data drawn from the given data set, stats buffer and
        /// profile, and can be called from any thread.
        /// </summary>
        public void UpdateChart(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile)
        {
            try
            {
                // When the caller is not on the thread that created the chart, the call is queued
                // to that thread with the same arguments and this one returns at once, before the
                // chart has changed.
                if (indicatorChart.InvokeRequired)
                {
                    // The queued call runs on the UI thread, where InvokeRequired is false, so it
                    // drops through to the drawing steps below; an exception there is published by
                    // that call, not by this one.
                    indicatorChart.BeginInvoke(new Action<IDataSet, IStatsBuffer, IProfile>(UpdateChart), dataSet, statsBuffer, profile);
                    return;
                }

                // Layout is held off while the chart is cleared and refilled so it is not laid out
                // again between these steps.
                indicatorChart.SuspendLayout();

                // The old content is cleared before the new data goes in, so nothing from an
                // earlier strategy or data set is left on the chart.
                indicatorChart.ClearChart();
                indicatorChart.UpdateChart(dataSet, statsBuffer, profile);
                // Invalidate only marks the chart for repainting; the drawing happens on a later
                // paint message.
                indicatorChart.Invalidate();

                // Resumes layout once the chart holds the new data, matching the SuspendLayout
                // above.
                indicatorChart.ResumeLayout();
            }
            catch (Exception ex)
            {
                // All three inputs are logged with the error; for a queued call this runs on the
                // UI thread.
                ExceptionManager.Publish(ex, this, dataSet, statsBuffer, profile);
                throw;
            }
        }

        /// <summary> Activation of the page. </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                // The theme is applied first, so the colours set in the designer are only defaults
                // until the page is activated.
                SetTheme();

                // Hands this page to the presenter as its view together with the page data; the
                // chart is initialised only after this call returns.
                presenter.SetView(this, pageDto);

                // Runs last, after the theme colours and the presenter's view have both been set.
                indicatorChart.InitChart();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, pageDto);
                throw;
            }
        }

        protected override void SetTheme()
        {
            try
            {
                // The base theme is applied first, and then the chart's own colours are copied
                // from the same Theme.
                base.SetTheme();

                // Each line copies one theme colour onto the matching chart colour, replacing the
                // value set in InitializeComponent.
                indicatorChart.BackColor = Theme.ChartBack;
                indicatorChart.ForeColor = Theme.ChartFore;

                indicatorChart.ColorBarWhite = Theme.ChartBarWhite;
                indicatorChart.ColorBarBlack = Theme.ChartBarBlack;
                indicatorChart.ColorBarBorder = Theme.ChartBarBorder;
                indicatorChart.ColorTradeLong = Theme.ChartTradeLong;
                indicatorChart.ColorTradeShort = Theme.ChartTradeShort;
                indicatorChart.ColorTradeClose = Theme.ChartTradeClose;
                indicatorChart.ColorVolume = Theme.ChartVolume;
                indicatorChart.ColorLabelBack = Theme.ChartLabelBack;
                indicatorChart.ColorLabelText = Theme.ChartLabelFore;
                indicatorChart.ColorChartGrid = Theme.ChartGrid;
                indicatorChart.ColorChartCross = Theme.ChartCross;
                indicatorChart.ColorIndicatorText = Theme.ColorIndicatorText;
                indicatorChart.BalanceLineColor = Theme.ChartBalanceLine;
                indicatorChart.EquityLineColor = Theme.ChartEquityLine;
                // The signal colour is read from Theme.SignalRed, not from a chart-prefixed member
                // as the other colours are.
                indicatorChart.ColorSignalRed = Theme.SignalRed;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #region Event Handlers

        public override void OnClosing()
        {
            try
            {
                // Closing is forwarded to the presenter; the page does no cleanup of its own here.
                presenter.View_Closing();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        private void Page_Leave(object sender, EventArgs e)
        {
            try
            {
                // Wired to the control's Leave event in InitializeComponent; sender and the event
                // args are logged if the presenter throws.
                presenter.View_Leave();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void Page_Enter(object sender, EventArgs e)
        {
            try
            {
                // Wired to Enter, which fires when focus moves into the page or one of its child
                // controls.
                presenter.View_Enter();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Wired to Load, which fires once before the page is first shown, so the presenter
                // must already be set by then.
                presenter.View_Load();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion Event Handlers
    }
}
