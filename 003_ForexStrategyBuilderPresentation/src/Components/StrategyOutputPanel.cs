/*
 * Shows a strategy's account statistics above a balance/equity chart and relays the chart's mouse
 * activity as events. The DI constructor builds the child controls, colours them from the injected
 * theme and shows the statistics header. Callers then push InfoRecord arrays and chart data, and
 * the chart header text is built through the translation manager. Mouse moves and leaves over the
 * chart raise BalanceChartDynamicInfoUpdate, and chart clicks raise Click and then
 * BalanceChartClick. Resizing keeps the chart area at the smaller of the width and half the
 * height, and most members log failures through ExceptionManager.Publish and then rethrow.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Windows.Forms;
using Unity;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    /// Strategy result view panel.
    /// </summary>
    public class StrategyOutputPanel : UserControl, IStrategyOutputPanel
    {
        #region Events

        /// <summary>
        /// Raised with the chart's CurrentBarInfo on every mouse move over the chart, and with an
        /// empty string when the mouse leaves it.
        /// </summary>
        public event EventHandler<DynamicInfoEventArgs> BalanceChartDynamicInfoUpdate;
        /// <summary>
        /// Raised with EventArgs.Empty right after the control's own Click event when the balance
        /// chart is clicked.
        /// </summary>
        public event EventHandler<EventArgs> BalanceChartClick;

        #endregion Events


        #region Fields

        /// <summary>
        /// Backing value for ShowAccountStatsHeader; set it through the property, because the
        /// setter also toggles the header's visibility.
        /// </summary>
        bool showAccountStatsHeader;

        /// <summary>
        /// Set only by the DI constructor; with the parameterless constructor this and
        /// translationManager stay null, and UpdateBalanceChart uses translationManager.
        /// </summary>
        readonly IThemeManager themeManager;
        readonly ITranslationManager translationManager;

        #endregion Fields


        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public StrategyOutputPanel()
        {
            // Creates the child controls and wires their events; it must run before ApplyTheme,
            // which writes to those children.
            InitializeComponent();
        }

        /// <summary>
        /// Unity DI Constructor.
        /// </summary>
        /// <param name="themeManager"></param>
        /// <param name="translationManager"></param>
        public StrategyOutputPanel(IThemeManager themeManager, ITranslationManager translationManager)
            : this()
        {
            // Both services are checked before anything is stored, so a half-built panel with a
            // null service is never themed.
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.themeManager = themeManager;
            this.translationManager = translationManager;
            // ApplyTheme reads themeManager.Theme, so it has to come after the field assignments
            // above.
            ApplyTheme();

            // Defaults
            ShowAccountStatsHeader = true;
        }

        #endregion Constructors


        #region IStrategyOutputPanel Members

        /// <summary>
        /// Updates account statistics.
        /// </summary>
        /// <param name="infoRecords"></param>
        public void UpdateAccountStatistics(InfoRecord[] infoRecords)
        {
            // The records are logged with the exception and the exception is rethrown, so the
            // caller still sees the failure.
            try
            {
                // Update
                infoPanel.Update(infoRecords);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error updating account statistics.", infoRecords);
                throw;
            }
        }

        /// <summary>
        /// Updates the chart.
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="dataSet"></param>
        /// <param name="profile"></param>
        public void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            // Declared outside the try block so the catch block can log whatever header suffix had
            // been built when the error occurred.
            string currencyText = string.Empty;

            try
            {
                currencyText = string.Empty;
                
                // With a profile, the suffix is the bracketed account currency when
                // IsInfoInCurrency is true, otherwise the translated "points". For example,
                // currency USD gives the header "Balance / Equity Chart [USD]". With a null
                // profile the suffix stays empty and the header ends in a space.
                if (profile != null)
                    currencyText = "[" +
                                   (profile.IsInfoInCurrency
                                        ? profile.AccountCurrency
                                        : translationManager.T("Statistics", "points")) +
                                   "]";

                // Label
                separatorChartHader.Text = translationManager.T("Interface", "Balance / Equity Chart") + " " + currencyText;
                // Requests a repaint so the new header text appears at once.
                separatorChartHader.Invalidate();

                // Chart data
                balanceChart.SetChartData(dto, dataSet, profile);
                // The data is handed to the chart first, then the chart is initialised and
                // invalidated so it repaints.
                balanceChart.InitChart();
                balanceChart.Invalidate();
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error updating balance chart. ", 
                          "Params", dto, dataSet, profile, currencyText);

                throw;
            }
        }

        /// <summary>
        /// Sets if the BalanceChart should show dynamic info.
        /// </summary>
        public bool BalanceChartShowDynamicInfo
        {
            // Write-only; the value goes straight to the chart and is not stored in this panel.
            set
            {
                try
                {
                    balanceChart.ShowDynamicInfo = value;
                }
                catch (Exception exception)
                {
                    // Log
                    ExceptionManager.Publish(exception,
                              "Error setting balance chart show dynamic info. ", value.ToString());

                    throw;
                }
            }
        }

        #endregion IStrategyOutputPanel Members

        #region Properties

        /// <summary>
        /// Shows or hides the "Account Statistics" header above the info panel; the DI constructor
        /// sets it to true.
        /// </summary>
        public bool ShowAccountStatsHeader
        {
            get
            {
                try
                {
                    return showAccountStatsHeader;
                }
                catch (Exception exception)
                {
                    // Log
                    ExceptionManager.Publish(exception, "Error getting show account stats header. ");
                    throw;
                }
            }
            set
            {
                try
                {
                    // The field and the header visibility change together, so the getter always
                    // reports what was last applied.
                    showAccountStatsHeader = value;
                    groupSeparator1.Visible = value;
                }
                catch (Exception exception)
                {
                    // Log
                    ExceptionManager.Publish(exception, "Error setting show account stats header. ",
                              value.ToString());
                    throw;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Applies the theme.
        /// </summary>
        void ApplyTheme()
        {
            // Declared outside the try block so the catch block can log the theme that was being
            // applied.
            ITheme theme = null;

            try
            {
                // Read once, so every colour below comes from the same theme object.
                theme = themeManager.Theme;

                // AccountStats
                infoPanel.BackColor = theme.PageBack;
                // The info panel gets a back/fore colour pair for the plain state and for each
                // grade: warning, bad, very bad, good and very good.
                infoPanel.ForeColor = theme.PageFore;

                infoPanel.BackColorWarning = theme.InfoPanelWarningBack;
                infoPanel.ForeColorWarning = theme.InfoPanelWarningFore;

                infoPanel.BackColorBad = theme.InfoPanelBadBack;
                infoPanel.ForeColorBad = theme.InfoPanelBadFore;

                infoPanel.BackColorVeryBad = theme.InfoPanelVeryBadBack;
                infoPanel.ForeColorVeryBad = theme.InfoPanelVeryBadFore;

                infoPanel.BackColorGood = theme.InfoPanelGoodBack;
                infoPanel.ForeColorGood = theme.InfoPanelGoodFore;

                infoPanel.BackColorVeryGood = theme.InfoPanelVeryGoodBack;
                infoPanel.ForeColorVeryGood = theme.InfoPanelVeryGoodFore;

                // BalanceChart
                balanceChart.BackColor = theme.ChartBack;
                balanceChart.ForeColor = theme.ChartFore;
                // The balance and equity lines are coloured separately, so the two series can be
                // told apart.
                balanceChart.BalanceLineColor = theme.ChartBalanceLine;
                balanceChart.EquityLineColor = theme.ChartEquityLine;
                balanceChart.PeriodColor = theme.PeriodColor;

                separatorChartHader.ForeColor = theme.SeparatorForeColor;

                // Account stats header
                groupSeparator1.ForeColor = theme.SeparatorForeColor;

                // Splitter
                horizontalSplitter1.BackColor = theme.PageBack;
                // Both the splitter background and its page colour take the page background.
                horizontalSplitter1.PageColor = theme.PageBack;
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error applying theme. ", theme);
                throw;
            }
        }

        #endregion Methods


        #region Child Control event handlers

        /// <summary>
        /// Sets the chart area's height to the smaller of the panel width and half the panel
        /// height, using integer division. SuspendLayout and ResumeLayout(true) make the docked
        /// children relayout once. The info panel fills what is left above the splitter.
        /// </summary>
        void StrategyOutputPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                SuspendLayout();
                // Example: at 336x571, half the height is 285 and the width is 336, so the chart
                // gets 285. At 200x600 the width of 200 wins.
                pnlChartBase.Height = Width < Height/2 ? Width : Height/2;
                ResumeLayout(true);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error on Panel Resize.", sender, e);
                throw;
            }
        }

        /// <summary>
        /// Also wired to infoPanel.Click, so a click on either the header or the statistics
        /// re-raises the panel's own Click with the same EventArgs.
        /// </summary>
        void groupSeparator1_Click(object sender, EventArgs e)
        {
            try
            {
                OnClick(e);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "", sender, e);
                throw;
            }
        }

        /// <summary>
        /// Subscribers to Click are notified before subscribers to BalanceChartClick.
        /// </summary>
        void balanceChart_Click(object sender, EventArgs e)
        {
            try
            {
                // Raise event
                OnClick(e);
                OnBalanceChartClick();
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "", sender, e);
                throw;
            }
        }

        // Dynamic info handlers
        void balanceChart_MouseLeave(object sender, EventArgs e)
        {
            // An empty info string lets subscribers clear any bar info they are showing.
            try
            {
                // Raise event
                OnDynamicInfo(new DynamicInfoEventArgs(string.Empty));
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "", sender, e);
                throw;
            }
        }

        /// <summary>
        /// The mouse position in e is not used here; the chart's CurrentBarInfo is read on each
        /// move.
        /// </summary>
        void balanceChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Raise event
                OnDynamicInfo(new DynamicInfoEventArgs(balanceChart.CurrentBarInfo));
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "", sender, e);
                throw;
            }
        }

        void OnDynamicInfo(DynamicInfoEventArgs dynamicInfoEventArgs)
        {
            // Declared outside the try block so the catch block can log the handler that was
            // invoked.
            EventHandler<DynamicInfoEventArgs> handler = null;

            try
            {
                // Copy to a temporary variable to be thread-safe.
                handler = BalanceChartDynamicInfoUpdate;

                if (handler != null)
                    handler(this, dynamicInfoEventArgs);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception,
                          "Error on DynamicInfo.", dynamicInfoEventArgs, handler);

                throw;
            }
        }

        /// <summary>
        /// Always raised with this panel as the sender and EventArgs.Empty.
        /// </summary>
        void OnBalanceChartClick()
        {
            EventHandler<EventArgs> handler = null;

            try
            {
                // Copy to a temporary variable to be thread-safe.
                handler = BalanceChartClick;

                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(
                    exception,
                    "Error on balance chart click.", handler);

                throw;
            }
        }

        #endregion Child Control event handlers


        #region Dispose

        /// <summary>
        /// The designer components container is disposed only when disposing is true; base.Dispose
        /// runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                    components.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error on Dispose.", disposing);
                throw;
            }
        }

        #endregion Dispose



        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Fills the space between the statistics header and the splitter; shows the records passed
        /// to UpdateAccountStatistics.
        /// </summary>
        private Presentation.Controls.InfoPanel infoPanel;
        /// <summary>
        /// The "Account Statistics" header docked at the top; its visibility follows
        /// ShowAccountStatsHeader.
        /// </summary>
        private Presentation.Controls.GroupSeparator groupSeparator1;
        /// <summary>
        /// Fills pnlChartBase below its header; its mouse and click events feed this panel's
        /// events.
        /// </summary>
        private Presentation.Controls.BalanceChart balanceChart;
        /// <summary>
        /// Docked at the bottom, between the info panel and the chart area.
        /// </summary>
        private Presentation.Controls.HorizontalSplitter horizontalSplitter1;
        /// <summary>
        /// Docked at the bottom; its height is recalculated on every resize.
        /// </summary>
        private System.Windows.Forms.Panel pnlChartBase;
        /// <summary>
        /// Header above the chart; its text is rebuilt with the unit suffix on each
        /// UpdateBalanceChart.
        /// </summary>
        private Presentation.Controls.GroupSeparator separatorChartHader;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.pnlChartBase = new System.Windows.Forms.Panel();
                this.balanceChart = new ForexStrategyBuilder.Presentation.Controls.BalanceChart();
                this.separatorChartHader = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.infoPanel = new ForexStrategyBuilder.Presentation.Controls.InfoPanel();
                this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.horizontalSplitter1 = new ForexStrategyBuilder.Presentation.Controls.HorizontalSplitter();
                this.pnlChartBase.SuspendLayout();
                this.SuspendLayout();
                // 
                // pnlChartBase
                // 
                this.pnlChartBase.Controls.Add(this.balanceChart);
                this.pnlChartBase.Controls.Add(this.separatorChartHader);
                this.pnlChartBase.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.pnlChartBase.Location = new System.Drawing.Point(0, 327);
                this.pnlChartBase.Name = "pnlChartBase";
                this.pnlChartBase.Size = new System.Drawing.Size(336, 244);
                this.pnlChartBase.TabIndex = 9;
                // 
                // balanceChart
                // 
                this.balanceChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.balanceChart.BalanceLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
                this.balanceChart.CrossColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(163)))), ((int)(((byte)(204)))));
                this.balanceChart.Dock = System.Windows.Forms.DockStyle.Fill;
                this.balanceChart.EquityLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(130)))), ((int)(((byte)(30)))));
                this.balanceChart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.balanceChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.balanceChart.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
                this.balanceChart.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.balanceChart.LabelForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.balanceChart.Location = new System.Drawing.Point(0, 20);
                this.balanceChart.Name = "balanceChart";
                this.balanceChart.OOSWindowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(255)))), ((int)(((byte)(168)))));
                this.balanceChart.PeriodColor = null;
                this.balanceChart.Size = new System.Drawing.Size(336, 224);
                this.balanceChart.TabIndex = 6;
                this.balanceChart.Click += new System.EventHandler(this.balanceChart_Click);
                this.balanceChart.MouseLeave += new System.EventHandler(this.balanceChart_MouseLeave);
                this.balanceChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.balanceChart_MouseMove);
                // 
                // separatorChartHader
                // 
                this.separatorChartHader.Dock = System.Windows.Forms.DockStyle.Top;
                this.separatorChartHader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.separatorChartHader.ForeColor = System.Drawing.Color.DodgerBlue;
                this.separatorChartHader.Location = new System.Drawing.Point(0, 0);
                this.separatorChartHader.Name = "separatorChartHader";
                this.separatorChartHader.Size = new System.Drawing.Size(336, 20);
                this.separatorChartHader.TabIndex = 7;
                this.separatorChartHader.TabStop = false;
                this.separatorChartHader.Text = "Balance / Equity Chart";
                // 
                // infoPanel
                // 
                this.infoPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.infoPanel.BackColorBad = System.Drawing.Color.LightSalmon;
                this.infoPanel.BackColorGood = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(225)))), ((int)(((byte)(186)))));
                this.infoPanel.BackColorVeryBad = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(77)))), ((int)(((byte)(46)))));
                this.infoPanel.BackColorVeryGood = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(139)))), ((int)(((byte)(97)))));
                this.infoPanel.BackColorWarning = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(214)))), ((int)(((byte)(84)))));
                this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.infoPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.infoPanel.ForeColorBad = System.Drawing.Color.Black;
                this.infoPanel.ForeColorGood = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.infoPanel.ForeColorVeryBad = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.infoPanel.ForeColorVeryGood = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.infoPanel.ForeColorWarning = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.infoPanel.Location = new System.Drawing.Point(0, 20);
                this.infoPanel.Name = "infoPanel";
                this.infoPanel.Size = new System.Drawing.Size(336, 302);
                this.infoPanel.TabIndex = 5;
                this.infoPanel.Text = "Account Statistics";
                this.infoPanel.Click += new System.EventHandler(this.groupSeparator1_Click);
                // 
                // groupSeparator1
                // 
                this.groupSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
                this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator1.Location = new System.Drawing.Point(0, 0);
                this.groupSeparator1.Name = "groupSeparator1";
                this.groupSeparator1.Size = new System.Drawing.Size(336, 20);
                this.groupSeparator1.TabIndex = 7;
                this.groupSeparator1.TabStop = false;
                this.groupSeparator1.Text = "Account Statistics";
                this.groupSeparator1.Click += new System.EventHandler(this.groupSeparator1_Click);
                // 
                // horizontalSplitter1
                // 
                this.horizontalSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.horizontalSplitter1.Location = new System.Drawing.Point(0, 322);
                this.horizontalSplitter1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 10);
                this.horizontalSplitter1.Name = "horizontalSplitter1";
                this.horizontalSplitter1.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.horizontalSplitter1.Size = new System.Drawing.Size(336, 5);
                this.horizontalSplitter1.TabIndex = 8;
                this.horizontalSplitter1.TabStop = false;
                // 
                // StrategyOutputPanel
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.Controls.Add(this.infoPanel);
                this.Controls.Add(this.groupSeparator1);
                this.Controls.Add(this.horizontalSplitter1);
                this.Controls.Add(this.pnlChartBase);
                this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.Name = "StrategyOutputPanel";
                this.Size = new System.Drawing.Size(336, 571);
                this.Resize += new System.EventHandler(this.StrategyOutputPanel_Resize);
                this.pnlChartBase.ResumeLayout(false);
                this.ResumeLayout(false);

            }
            catch (Exception exception)
            {
                // Log
                ExceptionManager.Publish(exception, "Error on InitializeComponent.");
                throw;
            }
        }

        #endregion
    }
}
