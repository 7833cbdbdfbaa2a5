/*
 * Shows a strategy's backtest results in one of three views: a balance/equity line, an
 * accumulated-amount chart, or a trade-distribution chart. The injected presenter drives it.
 * ActivatePage resets the page to the balance view, applies the theme and then registers the page
 * with the presenter through SetView. The presenter pushes data through UpdateBalanceChart, which
 * feeds both charts but initializes and repaints only the visible one. The toolbar handlers swap
 * which chart is visible and set the distribution chart's mode. The isBalanceDisplayed and
 * currencySymbol fields link updates, button clicks and mouse tracking.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class BalanceChartPage : BasePage, IBalanceChartPage
    {
        #region Members

        /// <summary>
        /// Only the presenter-taking constructor sets this. A page built with the parameterless
        /// constructor keeps it null, so every handler that forwards to the presenter needs the
        /// other constructor.
        /// </summary>
        private readonly IBalanceChartPagePresenter presenter;
        private IContainer components;
        private GroupSeparator groupSeparator;
        /// <summary>
        /// True while the balance chart is the visible one. It decides which chart
        /// UpdateBalanceChart repaints and whose CurrentBarInfo mouse moves report.
        /// </summary>
        private bool isBalanceDisplayed = true;
        private BalanceChart balanceChart;
        private ToolStrip toolStrip1;
        private ToolStripButton btnBalanceChart;
        private ToolStripButton btnTradeDistribution;
        private ToolStripButton btnAccumulatedAmount;
        /// <summary>
        /// Bracketed unit suffix built by UpdateBalanceChart and reused by the toolbar handlers
        /// when they retitle the separator. Before the first update it is null, and the titles
        /// simply end with a trailing space.
        /// </summary>
        private string currencySymbol;
        private DistributionChart distributionChart;
        private Panel pnlBase;

        #endregion Members

        #region Construction

        /// <summary>
        /// Builds only the child controls. Presenter, page name and region stay unset.
        /// </summary>
        public BalanceChartPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before anything else runs. A null presenter is
        /// rejected at once.
        /// </summary>
        public BalanceChartPage(IBalanceChartPagePresenter presenter)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;
            PageName = "Balance Chart";
            RegionName = "Strategy Page";
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Updates the Balance/Equity chart with the new input
        /// </summary>
        public void UpdateBalanceChart(BalanceChartDto chartDto, IDataSet dataSet, IProfile profile)
        {
            // Every handler in this class has the same shape: it publishes the exception with its
            // arguments to ExceptionManager and then rethrows with the original stack trace.
            try
            {
                // When called off the UI thread, the same call is queued on the chart's thread
                // with BeginInvoke and this call returns at once. The queued call then takes the
                // else branch. An exception raised there does not come back to this caller.
                if (balanceChart.InvokeRequired)
                    balanceChart.BeginInvoke(new UpdateBalanceChartDelegate(UpdateBalanceChart), new object[] { chartDto, dataSet, profile });
                else
                {
                    // For example, IsInfoInCurrency true with AccountCurrency "USD" gives "[USD]";
                    // otherwise the suffix is "[points]".
                    currencySymbol = "[" + ((profile.IsInfoInCurrency) ? profile.AccountCurrency : "points") + "]";
                    groupSeparator.Text = "Balance / Equity Chart " + currencySymbol;

                    // Both charts get the data even though one is hidden. A later toolbar click
                    // then only needs InitChart, not a fresh update.
                    balanceChart.SetChartData(chartDto, dataSet, profile);
                    distributionChart.SetChartData(chartDto, dataSet, profile);

                    // Only the visible chart is initialized and repainted. The hidden one is
                    // initialized when its toolbar button is clicked.
                    if (isBalanceDisplayed)
                    {
                        balanceChart.InitChart();
                        balanceChart.Invalidate();
                    }
                    else
                    {
                        distributionChart.InitChart();
                        distributionChart.Invalidate();
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, chartDto, dataSet, profile);
                throw;
            }
        }

        /// <summary>
        /// Every activation returns the page to the balance view, whatever view was last chosen.
        /// The distribution chart's mode is preset here, but both distribution buttons set it again
        /// before showing that chart.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                distributionChart.Visible = false;
                balanceChart.Visible = true;
                isBalanceDisplayed = true;
                distributionChart.IsAccumulationView = true;

                balanceChart.Dock = DockStyle.Fill;
                balanceChart.ShowDynamicInfo = true;

                distributionChart.Dock = DockStyle.Fill;
                distributionChart.ShowDynamicInfo = true;

                btnBalanceChart.CheckState = CheckState.Checked;
                btnAccumulatedAmount.CheckState = CheckState.Unchecked;
                btnTradeDistribution.CheckState = CheckState.Unchecked;

                // Theme must be assigned before activation because SetTheme reads its colors.
                SetTheme();

                // Runs last so the presenter receives a page that is already laid out and themed.
                // From this point the presenter may call UpdateBalanceChart.
                presenter.SetView(this, pageDto);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageDto);
                throw;
            }
        }

        public override void OnClosing()
        {
            try
            {
                presenter.View_Closing();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// The base sets the page colors first. PeriodColor and GridColor are applied only to the
        /// balance chart. The distribution chart keeps the grid color it was created with.
        /// </summary>
        protected override void SetTheme()
        {
            try
            {
                base.SetTheme();

                groupSeparator.BackColor = Theme.PageBack;
                groupSeparator.ForeColor = Theme.SeparatorForeColor;

                balanceChart.BackColor = Theme.ChartBack;
                balanceChart.ForeColor = Theme.ChartFore;
                balanceChart.PeriodColor = Theme.PeriodColor;
                balanceChart.GridColor = Theme.ChartGrid;
                balanceChart.CrossColor = Theme.ChartCross;
                balanceChart.EquityLineColor = Theme.ChartEquityLine;
                balanceChart.BalanceLineColor = Theme.ChartBalanceLine;
                balanceChart.LabelBackColor = Theme.ChartLabelBack;
                balanceChart.LabelForeColor = Theme.ChartLabelFore;

                distributionChart.BackColor = Theme.ChartBack;
                distributionChart.ForeColor = Theme.ChartFore;
                distributionChart.BalanceLineColor = Theme.ChartBalanceLine;
                distributionChart.CrossColor = Theme.ChartCross;
                distributionChart.EquityLineColor = Theme.ChartEquityLine;
                distributionChart.LabelBackColor = Theme.ChartLabelBack;
                distributionChart.LabelForeColor = Theme.ChartLabelFore;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #region Events handling

        /// <summary>
        /// Load, Enter and Leave pass nothing to the presenter beyond the notification itself.
        /// </summary>
        private void BalanceChartPage_Load(object sender, EventArgs e)
        {
            try
            {
                presenter.View_Load();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void BalanceChartPage_Leave(object sender, EventArgs e)
        {
            try
            {
                presenter.View_Leave();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void BalanceChartPage_Enter(object sender, EventArgs e)
        {
            try
            {
                presenter.View_Enter();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Both charts are wired to this handler. An empty string clears whatever bar info the
        /// presenter last displayed.
        /// </summary>
        private void balanceChart_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                presenter.UpdateDynamicInfo(String.Empty);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Both charts share this handler. isBalanceDisplayed picks the visible chart, because only
        /// that chart is under the mouse.
        /// </summary>
        private void balanceChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                presenter.UpdateDynamicInfo(isBalanceDisplayed
                                                ? balanceChart.CurrentBarInfo
                                                : distributionChart.CurrentBarInfo);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void btnBalanceChart_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicking the balance button while its chart already shows does nothing. The two
                // distribution buttons have no such guard and re-initialize the chart on every
                // click.
                if (isBalanceDisplayed)
                    return;

                btnBalanceChart.CheckState = CheckState.Checked;
                btnAccumulatedAmount.CheckState = CheckState.Unchecked;
                btnTradeDistribution.CheckState = CheckState.Unchecked;

                groupSeparator.Text = "Balance / Equity Chart " + currencySymbol;
                groupSeparator.Invalidate();

                isBalanceDisplayed = true;
                distributionChart.Visible = false;
                balanceChart.Visible = true;
                balanceChart.InitChart();
                balanceChart.Invalidate();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void btnTradeDistribution_Click(object sender, EventArgs e)
        {
            try
            {
                btnBalanceChart.CheckState = CheckState.Unchecked;
                btnAccumulatedAmount.CheckState = CheckState.Unchecked;
                btnTradeDistribution.CheckState = CheckState.Checked;

                // The separator title reuses the suffix from the last update, so the units stay
                // the same across views.
                groupSeparator.Text = "Trade Distribution Chart " + currencySymbol;
                groupSeparator.Invalidate();

                isBalanceDisplayed = false;
                balanceChart.Visible = false;
                distributionChart.Visible = true;

                // The mode is set before InitChart so the chart initializes for the plain
                // distribution view.
                distributionChart.IsAccumulationView = false;
                distributionChart.InitChart();
                distributionChart.Invalidate();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void btnAccumulatedAmount_Click(object sender, EventArgs e)
        {
            try
            {
                btnBalanceChart.CheckState = CheckState.Unchecked;
                btnAccumulatedAmount.CheckState = CheckState.Checked;
                btnTradeDistribution.CheckState = CheckState.Unchecked;

                groupSeparator.Text = "Accumulated Ammount Chart " + currencySymbol;
                groupSeparator.Invalidate();

                isBalanceDisplayed = false;
                balanceChart.Visible = false;
                distributionChart.Visible = true;

                // Same path as the trade distribution button, but with accumulation mode switched
                // on before InitChart.
                distributionChart.IsAccumulationView = true;
                distributionChart.InitChart();
                distributionChart.Invalidate();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        #endregion Events handling

        #region Component Designer generated code

        /// <summary>
        /// The component container is released only on explicit disposal. The base then releases
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Both charts start inside pnlBase at fixed positions and sizes. ActivatePage later docks
        /// them to fill, with only one visible at a time. Layout stays suspended until every
        /// control is added, so the page lays out once.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.groupSeparator = new GroupSeparator();
                this.balanceChart = new BalanceChart();
                this.toolStrip1 = new ToolStrip();
                this.btnBalanceChart = new ToolStripButton();
                this.btnAccumulatedAmount = new ToolStripButton();
                this.btnTradeDistribution = new ToolStripButton();
                this.distributionChart = new DistributionChart();
                this.pnlBase = new Panel();
                this.toolStrip1.SuspendLayout();
                this.pnlBase.SuspendLayout();
                this.SuspendLayout();
                // 
                // groupSeparator
                // 
                this.groupSeparator.Dock = DockStyle.Top;
                this.groupSeparator.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator.ForeColor = Color.DodgerBlue;
                this.groupSeparator.Location = new Point(10, 0);
                this.groupSeparator.Margin = new Padding(10, 3, 3, 3);
                this.groupSeparator.Name = "groupSeparator";
                this.groupSeparator.Size = new Size(547, 25);
                this.groupSeparator.TabIndex = 0;
                this.groupSeparator.TabStop = false;
                this.groupSeparator.Text = "Balance / Equity Chart";
                // 
                // balanceChart
                // 
                this.balanceChart.BackColor = Color.FromArgb(246, 246, 246);
                this.balanceChart.BalanceLineColor = Color.FromArgb(102, 102, 153);
                this.balanceChart.CrossColor = Color.FromArgb(153, 163, 204);
                this.balanceChart.EquityLineColor = Color.FromArgb(225, 130, 30);
                this.balanceChart.ForeColor = Color.FromArgb(30, 30, 30);
                this.balanceChart.GridColor = Color.FromArgb(204, 204, 204);
                this.balanceChart.LabelBackColor = Color.FromArgb(255, 255, 255);
                this.balanceChart.LabelForeColor = Color.FromArgb(30, 30, 30);
                this.balanceChart.Location = new Point(284, 43);
                this.balanceChart.Name = "balanceChart";
                this.balanceChart.OOSWindowColor = Color.FromArgb(161, 255, 168);
                this.balanceChart.PeriodColor = null;
                this.balanceChart.Size = new Size(252, 218);
                this.balanceChart.TabIndex = 1;
                this.balanceChart.MouseLeave += new EventHandler(this.balanceChart_MouseLeave);
                this.balanceChart.MouseMove += new MouseEventHandler(this.balanceChart_MouseMove);
                // 
                // toolStrip1
                // 
                this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
                this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                    this.btnBalanceChart,
                    this.btnAccumulatedAmount,
                    this.btnTradeDistribution});
                this.toolStrip1.Location = new Point(0, 0);
                this.toolStrip1.Name = "toolStrip1";
                this.toolStrip1.Size = new Size(557, 25);
                this.toolStrip1.TabIndex = 2;
                this.toolStrip1.Text = "toolStrip1";
                // 
                // btnBalanceChart
                // 
                this.btnBalanceChart.Image = Resources.chart_balance_equity;
                this.btnBalanceChart.ImageTransparentColor = Color.Magenta;
                this.btnBalanceChart.Margin = new Padding(10, 1, 0, 2);
                this.btnBalanceChart.Name = "btnBalanceChart";
                this.btnBalanceChart.Size = new Size(100, 22);
                this.btnBalanceChart.Text = "Balance Chart";
                this.btnBalanceChart.Click += new EventHandler(this.btnBalanceChart_Click);
                // 
                // btnAccumulatedAmount
                // 
                this.btnAccumulatedAmount.Image = Resources.chart_distribution;
                this.btnAccumulatedAmount.ImageTransparentColor = Color.Magenta;
                this.btnAccumulatedAmount.Name = "btnAccumulatedAmount";
                this.btnAccumulatedAmount.Size = new Size(145, 22);
                this.btnAccumulatedAmount.Text = "Accumulated Amount";
                this.btnAccumulatedAmount.Click += new EventHandler(this.btnAccumulatedAmount_Click);
                // 
                // btnTradeDistribution
                // 
                this.btnTradeDistribution.Image = Resources.chart_accumulated;
                this.btnTradeDistribution.ImageTransparentColor = Color.Magenta;
                this.btnTradeDistribution.Name = "btnTradeDistribution";
                this.btnTradeDistribution.Size = new Size(122, 22);
                this.btnTradeDistribution.Text = "Trade Distribution";
                this.btnTradeDistribution.Click += new EventHandler(this.btnTradeDistribution_Click);
                // 
                // distributionChart
                // 
                this.distributionChart.BackColor = Color.FromArgb(246, 246, 246);
                this.distributionChart.BalanceLineColor = Color.FromArgb(102, 102, 153);
                this.distributionChart.CrossColor = Color.FromArgb(153, 163, 204);
                this.distributionChart.EquityLineColor = Color.FromArgb(225, 130, 30);
                this.distributionChart.ForeColor = Color.FromArgb(30, 30, 30);
                this.distributionChart.GridColor = Color.FromArgb(204, 204, 204);
                this.distributionChart.IsAccumulationView = false;
                this.distributionChart.LabelBackColor = Color.FromArgb(255, 255, 255);
                this.distributionChart.LabelForeColor = Color.FromArgb(30, 30, 30);
                this.distributionChart.Location = new Point(29, 43);
                this.distributionChart.Name = "distributionChart";
                this.distributionChart.Size = new Size(238, 218);
                this.distributionChart.TabIndex = 3;
                this.distributionChart.Text = "distributionChart1";
                this.distributionChart.MouseLeave += new EventHandler(this.balanceChart_MouseLeave);
                this.distributionChart.MouseMove += new MouseEventHandler(this.balanceChart_MouseMove);
                // 
                // pnlBase
                // 
                this.pnlBase.Controls.Add(this.distributionChart);
                this.pnlBase.Controls.Add(this.balanceChart);
                this.pnlBase.Controls.Add(this.groupSeparator);
                this.pnlBase.Dock = DockStyle.Fill;
                this.pnlBase.Location = new Point(0, 25);
                this.pnlBase.Name = "pnlBase";
                this.pnlBase.Padding = new Padding(10, 0, 0, 0);
                this.pnlBase.Size = new Size(557, 287);
                this.pnlBase.TabIndex = 4;
                // 
                // BalanceChartPage
                // 
                this.AutoScaleMode = AutoScaleMode.Inherit;
                this.Controls.Add(this.pnlBase);
                this.Controls.Add(this.toolStrip1);
                this.Name = "BalanceChartPage";
                this.Size = new Size(557, 312);
                this.Load += new EventHandler(this.BalanceChartPage_Load);
                this.Enter += new EventHandler(this.BalanceChartPage_Enter);
                this.Leave += new EventHandler(this.BalanceChartPage_Leave);
                this.toolStrip1.ResumeLayout(false);
                this.toolStrip1.PerformLayout();
                this.pnlBase.ResumeLayout(false);
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Matches UpdateBalanceChart's signature so BeginInvoke can queue that method on the UI
        /// thread.
        /// </summary>
        private delegate void UpdateBalanceChartDelegate(BalanceChartDto chartDto, IDataSet dataSet, IProfile profile);

        #endregion Methods
    }
}
