/*
 * Wraps a single MarketChart control between a presenter and the screen. The presenter pushes
 * settings and data in through InitChart and UpdateChart, and both calls are moved onto the UI
 * thread first. Changes the user makes to chart settings flow back to the presenter as a
 * ChartSettings snapshot, but only while IsReportChanges is true. ActivatePage applies the theme,
 * which also attaches the SettingsChanged handler, and then hands the view to the presenter.
 * OnClosing detaches that handler. Load, Enter and Leave events are forwarded to the presenter
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
  /// <summary>
  /// A page displaying the market chart
  /// </summary>
  public sealed class MarketChartPage : BasePage, IMarketChartPage
  {
    #region Fields

    /// <summary>
    /// Receives lifecycle calls and settings snapshots; stays null if the parameterless constructor
    /// is used alone.
    /// </summary>
    private readonly IMarketChartPresenter presenter;
    /// <summary>
    /// Starts false, so no settings change is reported until the presenter turns reporting on.
    /// </summary>
    private bool isReportChanges;

    #endregion Fields

    /// <summary>
    /// Creates the whole page layout.
    /// </summary>
    public MarketChartPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the chart control exists before the presenter is
    /// stored.
    /// </summary>
    public MarketChartPage(IMarketChartPresenter presenter)
      : this()
    {
      if (presenter == null)
        throw new ArgumentNullException("presenter");

      this.presenter = presenter;
      PageName = "Market Chart";
      RegionName = "Strategy Page";
    }

    #region IMarketChartPage Members

    /// <summary>
    /// The getter is private, so callers outside the class can only switch reporting on or off. The
    /// handler reads the backing field directly.
    /// </summary>
    public bool IsReportChanges
    {
      private get { return isReportChanges; }
      set { isReportChanges = value; }
    }

    /// <summary>
    /// Copies all fourteen chart flags from the profile's TraderChartSettings before calling
    /// marketChart.InitChart, so the chart starts with those settings in place.
    /// </summary>
    public void InitChart(IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position, IProfile profile)
    {
      if (InvokeRequired)
      {
        // Re-enters this method on the UI thread through a matching delegate and returns at once,
        // without waiting for the chart to be initialised.
        BeginInvoke(new InitChartDelegate(InitChart), strategy, dataSet, barStatistics, position, profile);
        return;
      }

      // BarWidth maps to BarPixels here, and the SettingsChanged handler maps it back the other
      // way.
      marketChart.BarPixels = profile.TraderChartSettings.BarWidth;
      marketChart.IsAmbiguousBars = profile.TraderChartSettings.IsAmbiguousBars;
      marketChart.IsCross = profile.TraderChartSettings.IsCross;
      marketChart.IsGrid = profile.TraderChartSettings.IsGrid;
      marketChart.IsIndicators = profile.TraderChartSettings.IsIndicators;
      marketChart.IsInfoPanel = profile.TraderChartSettings.IsInfoPanel;
      marketChart.IsOrders = profile.TraderChartSettings.IsOrders;
      marketChart.IsPositionLots = profile.TraderChartSettings.IsPositionLots;
      marketChart.IsPositionPrice = profile.TraderChartSettings.IsPositionPrice;
      marketChart.IsProtections = profile.TraderChartSettings.IsProtections;
      marketChart.IsVolume = profile.TraderChartSettings.IsVolume;
      marketChart.IsAutoScroll = profile.TraderChartSettings.IsAutoScroll;
      marketChart.IsChartShift = profile.TraderChartSettings.IsChartShift;
      marketChart.IsTrueCharts = profile.TraderChartSettings.IsTrueCharts;

      marketChart.InitChart(strategy, dataSet, barStatistics, position);
    }

    /// <summary>
    /// Marshals to the UI thread in the same way as InitChart, then passes the repaint flag and
    /// data straight to the chart.
    /// </summary>
    public void UpdateChart(bool repaint, IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position)
    {
      if (InvokeRequired)
      {
        BeginInvoke(new UpdateChartDelegate(UpdateChart), repaint, strategy, dataSet, barStatistics, position);
        return;
      }

      marketChart.UpdateChart(repaint, strategy, dataSet, barStatistics, position);
    }

    #endregion IMarketChartPage Members

    #region Overrides

    /// <summary>
    /// Assigns every chart colour from the theme, then builds the brushes and attaches the settings
    /// handler.
    /// </summary>
    protected override void SetTheme()
    {
      base.SetTheme();
      marketChart.BackColor = Theme.ChartBack;
      marketChart.ForeColor = Theme.ChartFore;

      marketChart.ColorBarWhite = Theme.ChartBarWhite;
      marketChart.ColorBarBlack = Theme.ChartBarBlack;
      marketChart.ColorBarBorder = Theme.ChartBarBorder;
      marketChart.ColorTradeLong = Theme.ChartTradeLong;
      marketChart.ColorTradeShort = Theme.ChartTradeShort;
      marketChart.ColorTradeClose = Theme.ChartTradeClose;
      marketChart.ColorVolume = Theme.ChartVolume;
      marketChart.ColorLabelBack = Theme.ChartLabelBack;
      marketChart.ColorLabelText = Theme.ChartLabelFore;
      marketChart.ColorChartGrid = Theme.ChartGrid;
      marketChart.ColorChartCross = Theme.ChartCross;
      marketChart.ColorIndicatorText = Theme.ColorIndicatorText;
      marketChart.BalanceLineColor = Theme.ChartBalanceLine;
      marketChart.EquityLineColor = Theme.ChartEquityLine;
      marketChart.ColorSignalRed = Theme.SignalRed;
      marketChart.BackPriceLabel = Theme.PanelActiveBack;
      marketChart.ForePriceLabel = Theme.PanelActiveFore;

      // Called only after all colours are set, so the brushes reflect this theme.
      marketChart.SetBrushes();
      // The handler is attached each time SetTheme runs, which includes every ActivatePage call.
      // OnClosing detaches it once.
      marketChart.SettingsChanged += marketChart_SettingsChanged;
    }

    /// <summary>
    /// Reads the current chart flags back into a ChartSettings object that mirrors the fields
    /// InitChart applies, and sends it to the presenter. It returns without doing anything while
    /// reporting is off.
    /// </summary>
    private void marketChart_SettingsChanged(object sender, EventArgs e)
    {
      if (!isReportChanges)
        return;

      var chartSettings = new ChartSettings
      {
        IsAmbiguousBars = marketChart.IsAmbiguousBars,
        IsCross = marketChart.IsCross,
        IsGrid = marketChart.IsGrid,
        IsIndicators = marketChart.IsIndicators,
        IsInfoPanel = marketChart.IsInfoPanel,
        IsOrders = marketChart.IsOrders,
        IsPositionLots = marketChart.IsPositionLots,
        IsPositionPrice = marketChart.IsPositionPrice,
        IsProtections = marketChart.IsProtections,
        IsVolume = marketChart.IsVolume,
        BarWidth = marketChart.BarPixels,
        IsAutoScroll = marketChart.IsAutoScroll,
        IsChartShift = marketChart.IsChartShift,
        IsTrueCharts = marketChart.IsTrueCharts
      };

      presenter.ChartSettingsChanged(chartSettings);
    }

    #region Event Handling

    private void MarketChartPage_Load(object sender, EventArgs e)
    {
      presenter.View_Load();
    }

    private void MarketChartPage_Leave(object sender, EventArgs e)
    {
      presenter.View_Leave();
    }

    private void MarketChartPage_Enter(object sender, EventArgs e)
    {
      presenter.View_Enter();
    }

    #endregion Event Handling

    /// <summary>
    /// Themes the chart, and attaches the handler, before the presenter receives the view.
    /// </summary>
    public override void ActivatePage(object pageDto)
    {
      SetTheme();
      presenter.SetView(this, pageDto);
    }

    public override void OnClosing()
    {
      // Detaches the handler before the presenter is told the view is closing, so no further
      // settings reports reach it from this chart.
      marketChart.SettingsChanged -= marketChart_SettingsChanged;
      presenter.View_Closing();
    }

    #endregion Overrides

    #region Component Designer generated code

    private IContainer components = null;
    private MarketChart marketChart;

    /// <summary>
    /// Disposes the designer container only on an explicit dispose; the base class disposes the
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.marketChart = new MarketChart();
      this.SuspendLayout();
      //
      // marketChart
      //
      this.marketChart.BackColor = Color.FromArgb(246, 246, 246);
      this.marketChart.BackPriceLabel = Color.Empty;
      this.marketChart.BalanceLineColor = Color.FromArgb(102, 102, 153);
      this.marketChart.BarPixels = 0;
      this.marketChart.ColorBarBlack = Color.FromArgb(0, 0, 0);
      this.marketChart.ColorBarBorder = Color.FromArgb(0, 0, 0);
      this.marketChart.ColorBarWhite = Color.FromArgb(255, 255, 255);
      this.marketChart.ColorChartCross = Color.FromArgb(153, 163, 204);
      this.marketChart.ColorChartGrid = Color.FromArgb(204, 204, 204);
      this.marketChart.ColorIndicatorText = Color.FromArgb(65, 105, 225);
      this.marketChart.ColorLabelBack = Color.FromArgb(255, 255, 255);
      this.marketChart.ColorLabelText = Color.FromArgb(30, 30, 30);
      this.marketChart.ColorSignalRed = Color.FromArgb(255, 0, 0);
      this.marketChart.ColorTradeClose = Color.FromArgb(225, 130, 30);
      this.marketChart.ColorTradeLong = Color.FromArgb(30, 160, 30);
      this.marketChart.ColorTradeShort = Color.FromArgb(225, 30, 30);
      this.marketChart.ColorVolume = Color.FromArgb(150, 0, 210);
      this.marketChart.Dock = DockStyle.Fill;
      this.marketChart.EquityLineColor = Color.FromArgb(225, 130, 30);
      this.marketChart.ForeColor = Color.FromArgb(30, 30, 30);
      this.marketChart.ForePriceLabel = Color.Empty;
      this.marketChart.IsAmbiguousBars = false;
      this.marketChart.IsAutoScroll = false;
      this.marketChart.IsChartShift = false;
      this.marketChart.IsCross = false;
      this.marketChart.IsGrid = false;
      this.marketChart.IsIndicators = false;
      this.marketChart.IsInfoPanel = false;
      this.marketChart.IsOrders = false;
      this.marketChart.IsPositionLots = false;
      this.marketChart.IsPositionPrice = false;
      this.marketChart.IsProtections = false;
      this.marketChart.IsTrueCharts = false;
      this.marketChart.IsVolume = false;
      this.marketChart.Location = new Point(0, 0);
      this.marketChart.Name = "marketChart";
      this.marketChart.Size = new Size(542, 264);
      this.marketChart.TabIndex = 0;
      //
      // MarketChartPage
      //
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add(this.marketChart);
      this.Name = "MarketChartPage";
      this.Size = new Size(542, 264);
      this.Load += new EventHandler(this.MarketChartPage_Load);
      this.Enter += new EventHandler(this.MarketChartPage_Enter);
      this.Leave += new EventHandler(this.MarketChartPage_Leave);
      this.ResumeLayout(false);
    }

    #endregion Component Designer generated code

    /// <summary>
    /// Has the same signature as InitChart, so BeginInvoke can queue that method with its five
    /// arguments.
    /// </summary>
    private delegate void InitChartDelegate(IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position, IProfile profile);

    /// <summary>
    /// Has the same signature as UpdateChart, and is used the same way for marshalling to the UI
    /// thread.
    /// </summary>
    private delegate void UpdateChartDelegate(bool repaint, IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position);
  }
}
