/*
 * Builds a vertical panel: an input-parameters info panel fills the top, a splitter sits below it,
 * and a bottom panel holds a small indicator chart under its own heading. Callers push data in
 * through UpdateIndicatorChart and UpdateInputParameters and listen for ChartDynamicInfoUpdate,
 * IndicatorChartClick and Click. Each mouse move over the chart becomes a dynamic-info event that
 * carries the chart's current bar text. Clicks on the chart or on the top heading are raised again
 * as the panel's own Click. When a theme manager is supplied, its colours replace the designer
 * defaults once, right after the controls are built.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Drawing;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ns0;

namespace ForexStrategyBuilder.Presentation.Components
{
    public sealed class EditorLeftPanel : UserControl, IEditorLeftPanel
    {
        /// <summary>
        /// Null when the parameterless constructor is used; only the theme-manager constructor sets
        /// it, and it then calls ApplyTheme, which reads it.
        /// </summary>
        private readonly IThemeManager themeManager;

        // Designer
        System.ComponentModel.IContainer components = null;
        private SmallIndicatorChart indicatorChart;
        private HorizontalSplitter horizontalSplitter1;
        private GroupSeparator groupSeparator1;
        private InfoPanel infoPanel;
        /// <summary>
        /// Bottom-docked holder of the chart and its heading; EditorLeftPanel_Resize sets its
        /// height.
        /// </summary>
        private System.Windows.Forms.Panel pnlChartBase;
        private GroupSeparator groupSeparator2;

        #region Inner events

        /// <summary>
        /// Raised on every mouse move over the chart with the current bar text, and with
        /// string.Empty when the pointer leaves the chart.
        /// </summary>
        public event EventHandler<DynamicInfoEventArgs> ChartDynamicInfoUpdate;
        /// <summary>
        /// Raised right after the panel's own Click, and only when the chart itself was clicked.
        /// </summary>
        public event EventHandler<EventArgs> IndicatorChartClick;

        #endregion


        #region Construction

        /// <summary>
        /// Builds the controls with their designer colours only; no theme is applied and
        /// themeManager stays null.
        /// </summary>
        public EditorLeftPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() first so the child controls exist before ApplyTheme assigns their
        /// colours; calling ApplyTheme before InitializeComponent would hit null fields.
        /// </summary>
        public EditorLeftPanel(IThemeManager themeManager) : this()
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            this.themeManager = themeManager;

            this.ApplyTheme();
        }

        #endregion


        #region Interface implementation

        public void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            try
            {
                // InitChart loads the data set and stats buffer into the chart, and Invalidate
                // then asks for a repaint so the new data is drawn.
                indicatorChart.InitChart(dataSet, statsBuffer);
                indicatorChart.Invalidate();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, dataSet, statsBuffer);

                throw;
            }
        }

        public void UpdateInputParameters(InfoRecord[] infoRecords)
        {
            try
            {
                infoPanel.Update(infoRecords);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, infoRecords);

                throw;
            }
        }

        /// <summary>
        /// Write-only; the value goes straight to the chart's ShowDynamicInfo and is not kept here.
        /// </summary>
        public bool ChartShowDynamicInfo
        {
            set
            {
                try
                {
                    indicatorChart.ShowDynamicInfo = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);

                    throw;
                }
            }
        }

        #endregion Interface implementation


        #region Events

        /// <summary>
        /// A click on the Input Parameters heading raises only the panel's Click, not
        /// IndicatorChartClick.
        /// </summary>
        private void groupSeparator1_Click(object sender, EventArgs e)
        {
            try
            {
                this.OnClick(e);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);

                throw;
            }
        }

        private void indicatorChart_Click(object sender, EventArgs e)
        {
            try
            {
                // Click is raised before IndicatorChartClick, so Click subscribers run first when
                // the chart is clicked.
                this.OnClick(e);
                this.OnIndicatorChartClick();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);

                throw;
            }
        }

        #endregion Events


        #region Event handling

        private void EditorLeftPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                // Layout is suspended while the height changes and resumed with true, so docking
                // is recalculated once.
                SuspendLayout();
                // Sets the chart panel to the smaller of the panel width and half its height,
                // using integer division. At the designer size of 324 by 620 this gives 310, and
                // at 200 by 620 it gives 200.
                pnlChartBase.Height = Width < Height / 2 ? Width : Height / 2;
                ResumeLayout(true);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);

                throw;
            }
        }

        /// <summary>
        /// Reads Theme once and copies its colours onto the chart, info panel, separators and
        /// splitter; BackColorInfo and ForeColorInfo are not set here, so they keep their designer
        /// values.
        /// </summary>
        private void ApplyTheme()
        {
            // Declared before the try so the catch can publish the theme, which is still null if
            // reading Theme failed.
            ITheme theme = null;

            try
            {
                theme = this.themeManager.Theme;

                this.indicatorChart.BackColor = theme.ChartBack;
                this.indicatorChart.ForeColor = theme.ChartFore;
                this.indicatorChart.ColorBarBorder = theme.ChartBarBorder;
                this.indicatorChart.ColorTradeLong = theme.ChartTradeLong;
                this.indicatorChart.ColorTradeShort = theme.ChartTradeShort;
                this.indicatorChart.ColorTradeClose = theme.ChartTradeClose;
                this.indicatorChart.ColorVolume = theme.ChartVolume;

                this.infoPanel.BackColor = theme.PageBack;
                this.infoPanel.ForeColor = theme.PageFore;
                this.infoPanel.BackColorWarning = theme.InfoPanelWarningBack;
                this.infoPanel.ForeColorWarning = theme.InfoPanelWarningFore;
                this.infoPanel.BackColorBad = theme.InfoPanelBadBack;
                this.infoPanel.ForeColorBad = theme.InfoPanelBadFore;
                this.infoPanel.BackColorVeryBad = theme.InfoPanelVeryBadBack;
                this.infoPanel.ForeColorVeryBad = theme.InfoPanelVeryBadFore;
                this.infoPanel.BackColorGood = theme.InfoPanelGoodBack;
                this.infoPanel.ForeColorGood = theme.InfoPanelGoodFore;
                this.infoPanel.BackColorVeryGood = theme.InfoPanelVeryGoodBack;
                this.infoPanel.ForeColorVeryGood = theme.InfoPanelVeryGoodFore;

                this.groupSeparator1.ForeColor = theme.SeparatorForeColor;
                this.groupSeparator2.ForeColor = theme.SeparatorForeColor;
                this.horizontalSplitter1.BackColor = theme.PageBack;
                this.horizontalSplitter1.PageColor = theme.PageBack;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, theme);

                throw;
            }
        }

        private void IndicatorChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A new event argument wrapping the chart's CurrentBarInfo text is created on
                // every move.
                this.OnChartDynamicInfoUpdate(new DynamicInfoEventArgs(indicatorChart.CurrentBarInfo));
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);

                throw;
            }
        }

        private void IndicatorChart_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Sends an empty info string once the pointer leaves the chart.
                this.OnChartDynamicInfoUpdate(new DynamicInfoEventArgs(string.Empty));
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);

                throw;
            }
        }

        #endregion Event handling


        #region Event invocation

        private void OnChartDynamicInfoUpdate(DynamicInfoEventArgs dynamicInfoEventArgs)
        {
            EventHandler<DynamicInfoEventArgs> handler = null;

            try
            {
                // The delegate is copied to a local before the null check, so a handler removed
                // between the check and the call cannot cause a null invocation; the local also
                // lets the catch publish it.
                handler = this.ChartDynamicInfoUpdate;

                if (handler != null)
                {
                    handler(this, dynamicInfoEventArgs);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, dynamicInfoEventArgs, handler);

                throw;
            }
        }

        private void OnIndicatorChartClick()
        {
            EventHandler<EventArgs> handler = null;

            try
            {
                handler = this.IndicatorChartClick;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, handler);

                throw;
            }
        }

        #endregion Event invocation

        /// <summary>
        /// components is disposed only on an explicit Dispose, not during finalization;
        /// base.Dispose always runs and disposes the child controls.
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

        #region Windows Forms Designer generated code

        /// <summary>
        /// WinForms docks controls in reverse order of addition. pnlChartBase therefore docks at
        /// the bottom first, the splitter stacks above it, groupSeparator1 takes the top, and
        /// infoPanel fills what is left. Reordering the Controls.Add calls changes this stacking.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                pnlChartBase = new System.Windows.Forms.Panel();
                groupSeparator2 = new GroupSeparator();
                indicatorChart = new SmallIndicatorChart();
                horizontalSplitter1 = new HorizontalSplitter();
                groupSeparator1 = new GroupSeparator();
                infoPanel = new InfoPanel();
                pnlChartBase.SuspendLayout();
                SuspendLayout();
                pnlChartBase.Controls.Add(indicatorChart);
                pnlChartBase.Controls.Add(groupSeparator2);
                pnlChartBase.Dock = System.Windows.Forms.DockStyle.Bottom;
                pnlChartBase.Location = new System.Drawing.Point(4, 374);
                pnlChartBase.Name = "pnlChartBase";
                pnlChartBase.Size = new System.Drawing.Size(316, 246);
                pnlChartBase.TabIndex = 6;
                groupSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
                groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
                groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
                groupSeparator2.Location = new System.Drawing.Point(0, 0);
                groupSeparator2.Name = "groupSeparator2";
                groupSeparator2.Size = new System.Drawing.Size(316, 20);
                groupSeparator2.TabIndex = 2;
                groupSeparator2.TabStop = false;
                groupSeparator2.Text = "Indicator Chart";
                indicatorChart.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
                indicatorChart.ColorBarBorder = System.Drawing.Color.FromArgb(0, 0, 0);
                indicatorChart.ColorTradeClose = System.Drawing.Color.FromArgb(225, 130, 30);
                indicatorChart.ColorTradeLong = System.Drawing.Color.FromArgb(30, 160, 30);
                indicatorChart.ColorTradeShort = System.Drawing.Color.FromArgb(225, 30, 30);
                indicatorChart.ColorVolume = System.Drawing.Color.FromArgb(150, 0, 210);
                indicatorChart.Dock = System.Windows.Forms.DockStyle.Fill;
                indicatorChart.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
                indicatorChart.Location = new System.Drawing.Point(0, 20);
                indicatorChart.Name = "indicatorChart";
                indicatorChart.Size = new System.Drawing.Size(316, 226);
                indicatorChart.TabIndex = 1;
                indicatorChart.Click += indicatorChart_Click;
                indicatorChart.MouseLeave += IndicatorChart_MouseLeave;
                indicatorChart.MouseMove += IndicatorChart_MouseMove;
                horizontalSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
                horizontalSplitter1.Location = new System.Drawing.Point(4, 369);
                horizontalSplitter1.Name = "horizontalSplitter1";
                horizontalSplitter1.PageColor = System.Drawing.Color.FromArgb(246, 246, 246);
                horizontalSplitter1.Size = new System.Drawing.Size(316, 5);
                horizontalSplitter1.TabIndex = 3;
                horizontalSplitter1.TabStop = false;
                groupSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
                groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
                groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
                groupSeparator1.Location = new System.Drawing.Point(4, 0);
                groupSeparator1.Name = "groupSeparator1";
                groupSeparator1.Size = new System.Drawing.Size(316, 20);
                groupSeparator1.TabIndex = 4;
                groupSeparator1.TabStop = false;
                groupSeparator1.Text = "Input Parameters";
                groupSeparator1.Click += groupSeparator1_Click;
                infoPanel.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
                infoPanel.BackColorBad = System.Drawing.Color.FromArgb(239, 239, 242);
                infoPanel.BackColorGood = System.Drawing.Color.FromArgb(199, 225, 186);
                infoPanel.BackColorInfo = System.Drawing.Color.FromArgb(0, 184, 230);
                infoPanel.BackColorVeryBad = System.Drawing.Color.FromArgb(228, 77, 46);
                infoPanel.BackColorVeryGood = System.Drawing.Color.FromArgb(98, 139, 97);
                infoPanel.BackColorWarning = System.Drawing.Color.FromArgb(249, 214, 84);
                infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                infoPanel.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
                infoPanel.ForeColorBad = System.Drawing.Color.FromArgb(239, 239, 242);
                infoPanel.ForeColorGood = System.Drawing.Color.FromArgb(0, 0, 0);
                infoPanel.ForeColorInfo = System.Drawing.Color.FromArgb(255, 255, 255);
                infoPanel.ForeColorVeryBad = System.Drawing.Color.FromArgb(0, 0, 0);
                infoPanel.ForeColorVeryGood = System.Drawing.Color.FromArgb(0, 0, 0);
                infoPanel.ForeColorWarning = System.Drawing.Color.FromArgb(0, 0, 0);
                infoPanel.Location = new System.Drawing.Point(4, 20);
                infoPanel.Name = "infoPanel";
                infoPanel.Size = new System.Drawing.Size(316, 349);
                infoPanel.TabIndex = 5;
                infoPanel.Text = "infoPanel1";
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                Controls.Add(infoPanel);
                Controls.Add(groupSeparator1);
                Controls.Add(horizontalSplitter1);
                Controls.Add(pnlChartBase);
                Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
                Name = "EditorLeftPanel";
                Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
                Size = new System.Drawing.Size(324, 620);
                Resize += new System.EventHandler(EditorLeftPanel_Resize);
                pnlChartBase.ResumeLayout(false);
                ResumeLayout(false);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);

                throw;
            }
        }

        #endregion Windows Forms Designer generated code


        #region IEditorLeftPanel data members

        /// <summary>
        /// These explicit implementations forward to the inherited Control members, so code typed
        /// as IEditorLeftPanel reaches the same Visible, Parent and Click as the control itself.
        /// </summary>
        bool IEditorLeftPanel.Visible
        {
            get
            {
                try
                {
                    return this.Visible;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);

                    throw;
                }
            }
            set
            {
                try
                {
                    this.Visible = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);

                    throw;
                }
            }
        }

        /// <summary>
        /// Setting Parent through the interface adds this control to that parent's Controls
        /// collection.
        /// </summary>
        Control IEditorLeftPanel.Parent
        {
            get
            {
                try
                {
                    return this.Parent;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);

                    throw;
                }
            }
            set
            {
                try
                {
                    this.Parent = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);

                    throw;
                }
            }
        }

        /// <summary>
        /// Subscribers attach to the control's own Click, which the handlers above raise through
        /// OnClick for clicks on the chart and on the Input Parameters heading.
        /// </summary>
        event EventHandler IEditorLeftPanel.Click
        {
            add
            {
                try
                {
                    Click += value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);

                    throw;
                }
            }
            remove
            {
                try
                {
                    Click -= value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);

                    throw;
                }
            }
        }

        #endregion IEditorLeftPanel data members
    }
}
