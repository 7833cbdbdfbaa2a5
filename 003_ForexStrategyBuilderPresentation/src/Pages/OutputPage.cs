/*
 * Shows log records in a docked log panel and hands control of the page to an output presenter.
 * Each activation applies the theme colors and then passes the page to the presenter through
 * SetView. The presenter then drives the page through ClearLog, AppendReccord and ScrollToEnd.
 * Records may arrive from any thread, and AppendReccord moves them onto the panel's UI thread
 * before it touches the control.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class OutputPage : BasePage, IOutputPage
    {
        private readonly IOutputPagePresenter presenter;

        // This constructor is needed by the WinForms designer.
        public OutputPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the designer constructor first so logPanel exists, then rejects a null presenter
        /// before storing it; the page name and region are set here rather than by the designer.
        /// </summary>
        public OutputPage(IOutputPagePresenter presenter) : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            PageName = "Output Log";
            RegionName = "LowerRegion";
        }

        #region IOutputPage Members

        public void ClearLog()
        {
            logPanel.ClearMessages();
        }

        public void AppendReccord(LoggerRecord record)
        {
            // When called off the UI thread, this posts the same method to the panel's thread and
            // returns at once; the re-entered call finds InvokeRequired false and appends, so the
            // record appears after this call has returned.
            if (logPanel.InvokeRequired)
            {
                logPanel.BeginInvoke((Action<LoggerRecord>) AppendReccord, record);
                return;
            }

            logPanel.AppendReccord(record);
        }

        #endregion

        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            presenter.SetView(this);
        }

        protected override void SetTheme()
        {
            base.SetTheme();

            // The log panel takes the page colors on top of whatever the base theme sets.
            logPanel.BackColor = Theme.PageBack;
            logPanel.ForeColor = Theme.PageFore;
        }

        public void ScrollToEnd()
        {
            logPanel.ScrollToEnd();
        }

        public override void OnClosing()
        {
            presenter.OnPageClosing();
        }

        private void logPanel_Click(object sender, EventArgs e)
        {
            logPanel.SelectVScrollBar();
        }

        #region Disposing

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; when disposing is false
            // just the base runs.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.logPanel = new ForexStrategyBuilder.Presentation.Controls.LogPanel();
            this.SuspendLayout();
            // 
            // logPanel
            // 
            this.logPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.logPanel.Location = new System.Drawing.Point(0, 0);
            this.logPanel.Name = "logPanel";
            this.logPanel.Size = new System.Drawing.Size(832, 194);
            this.logPanel.TabIndex = 3;
            this.logPanel.Text = "Log Panel";
            this.logPanel.Click += new System.EventHandler(this.logPanel_Click);
            // 
            // OutputPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.logPanel);
            this.Name = "OutputPage";
            this.Size = new System.Drawing.Size(832, 194);
            this.ResumeLayout(false);

        }

        #endregion // Disposing

        #region Control Members

        private System.ComponentModel.IContainer components;
        private ForexStrategyBuilder.Presentation.Controls.LogPanel logPanel;

        #endregion // Control Members
    }
}
