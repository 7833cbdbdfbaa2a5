/*
 * Hosts a journal panel that lists connection records and hands strategy-name and close requests
 * to a presenter. The two-argument constructor builds the child control, requires a theme manager
 * and a presenter, registers itself with the presenter through SetView and then colours itself
 * from the current theme. Records may be appended from any thread, because the call is moved onto
 * the UI thread before the journal is touched. Apart from the constructors, each member wraps its
 * work in a try/catch that attaches a user message, the current method and, where there is one,
 * the argument to the exception's Data, then rethrows it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    /// Represents a panel for displaying connection status.
    /// </summary>
    public class ConnectionStatusPanel : UserControl, Interfaces.IConnectionStatusPanel
    {
        /// <summary>
        /// Receives strategy-name and close requests; it is assigned only by the two-argument
        /// constructor.
        /// </summary>
        private readonly Interfaces.IConnectionStatusPanelPresenter presenter;
        private readonly IThemeManager themeManager;
        /// <summary>
        /// Set by Title during construction and not refreshed afterwards in this class.
        /// </summary>
        private ITheme theme;
        /// <summary>
        /// Container released in Dispose when it is not null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Builds only the child controls; presenter and themeManager stay null, so members that
        /// use them need the two-argument constructor.
        /// </summary>
        public ConnectionStatusPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusPanel"/> class.
        /// </summary>
        /// <param name="themeManager">The theme manager.</param>
        /// <param name="presenter">The presenter.</param>
        /// <exception cref="ArgumentNullException">The argument named themeManager is null. or The argument named presenter is null.</exception>
        public ConnectionStatusPanel(IThemeManager themeManager, Interfaces.IConnectionStatusPanelPresenter presenter)
            : this()
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.themeManager = themeManager;
            this.presenter = presenter;

            // Chaining to this() has already run InitializeComponent, so journalPanel exists here;
            // records are shown without the strategy name and with the short date form.
            this.journalPanel.ShowStrategyName = false;
            this.journalPanel.ShortDate = true;

            // setup
            presenter.SetView(this);
            // Colours are applied only after the view has been registered with the presenter.
            this.Title();
        }

        #region IConnectionStatusPanel Members

        /// <summary>
        /// Sets the name of the strategy.
        /// </summary>
        /// <value>The name of the strategy.</value>
        public string StrategyName
        {
            // Write-only: the value goes straight to the presenter and the panel keeps no copy of
            // it.
            set
            {
                try
                {
                    this.presenter.SetStrategyName(value);
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The connection status panel could not set the strategy name!");
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    ex.Data.Add("Arg_1", value);
                    // A bare throw keeps the original stack trace, and the Data entries added
                    // above travel on that same exception.
                    throw;
                }
            }
        }

        /// <summary>
        /// Appends the journal record.
        /// </summary>
        /// <param name="record">The record.</param>
        public void AppendReccord(JournalRecord record)
        {
            try
            {
                // From a worker thread, BeginInvoke queues this same method on the UI thread,
                // where InvokeRequired is false and the record is appended; the caller returns at
                // once without waiting, and an error in the queued call is raised on the UI thread
                // rather than caught here.
                if (this.journalPanel.InvokeRequired)
                {
                    this.journalPanel.BeginInvoke(new Action<JournalRecord>(AppendReccord), new object[] { record });
                    return;
                }

                this.journalPanel.AppendReccord(record);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not append the journal record!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", record);
                throw;
            }
        }

        /// <summary>
        /// Clears the records.
        /// </summary>
        public void ClearRecords()
        {
            try
            {
                // Unlike AppendReccord this call is not marshalled, so callers off the UI thread
                // must marshal it themselves.
                this.journalPanel.ClearMessages();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not clear the records!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        /// <summary>
        /// Closes the panel.
        /// </summary>
        public void CloseControl()
        {
            try
            {
                // The panel does not remove itself; closing is left entirely to the presenter.
                this.presenter.CloseControl();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not close!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        #endregion

        #region Ancillary methods

        /// <summary>
        /// Sets the appearance of the panel from the current theme.
        /// </summary>
        void Title()
        {
            try
            {
                // The theme is read once and kept; colours come from the page entries,
                // not the application ones.
                this.theme = this.themeManager.Theme;

                this.BackColor = this.theme.PageBack;
                this.ForeColor = this.theme.PageFore;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not set its appearance!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose(true) comes from an explicit call and frees the container; on the
                // finalizer path only base.Dispose runs.
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not be disposed!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", disposing);
                throw;
            }
        }

        #region Windows Designer Generated Code

        /// <summary>
        /// Docked to fill the whole panel; created in InitializeComponent and configured by the
        /// two-argument constructor.
        /// </summary>
        private Controls.TraderJournalPanel journalPanel;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.journalPanel = new Controls.TraderJournalPanel();
                this.SuspendLayout();
                // 
                // journalPanel
                // 
                this.journalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.journalPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.journalPanel.Location = new System.Drawing.Point(0, 0);
                this.journalPanel.Name = "journalPanel";
                this.journalPanel.Size = new System.Drawing.Size(336, 212);
                this.journalPanel.TabIndex = 0;
                this.journalPanel.Text = "logPanel1";
                // 
                // ConnectionStatusPanel
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.Controls.Add(this.journalPanel);
                this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.Name = "ConnectionStatusPanel";
                this.Size = new System.Drawing.Size(336, 212);
                this.ResumeLayout(false);

            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The connection status panel could not initialize its components!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }
        #endregion //Windows Designer Generated Code

        /// <summary>
        /// Explicit interface member: inside it this.Parent resolves to Control.Parent, so the
        /// assignment moves this panel into the given control rather than calling itself again.
        /// </summary>
        Control Interfaces.IConnectionStatusPanel.Parent
        {
            set
            {
                try
                {
                    this.Parent = value;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The connection status panel could not set its parent!");
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    ex.Data.Add("Arg_1", value);
                    throw;
                }
            }
        }
    }
}
