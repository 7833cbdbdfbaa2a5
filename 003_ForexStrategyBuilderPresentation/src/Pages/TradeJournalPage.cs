/*
 * Hosts a single journal panel that fills the page; when built with a presenter, the page gets its
 * title and is placed in the lower region. On activation it turns on strategy names, applies theme
 * colours and registers itself with the presenter as its view. Closing is forwarded to the
 * presenter. Records may arrive from any thread, and appending moves the work onto the panel's UI
 * thread before writing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Trade journal page
    /// </summary>
    public sealed class TradeJournalPage : BasePage, ITradeJournalPage
    {
        #region Constructor

        public TradeJournalPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null presenter is rejected because ActivatePage and OnClosing call it without
        /// checking. A page built with the parameterless constructor has no presenter, so those
        /// calls would throw.
        /// </summary>
        public TradeJournalPage(ITradeJournalPeresenter presenter) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException(nameof(presenter));
            }

            journalPresenter = presenter;
            PageName = "Trade Journal";
            RegionName = "LowerRegion";
        }

        #endregion


        #region Methods

        public void AppendReccord(JournalRecord record)
        {
            if (panelJournal.InvokeRequired)
            {
                // Off the UI thread, BeginInvoke queues this same method on the panel's thread and
                // returns at once. The queued call then takes the direct branch, so the record
                // appears after this method has returned.
                panelJournal.BeginInvoke(new Action<JournalRecord>(AppendReccord), record);
            }
            else
            {
                panelJournal.AppendReccord(record);
            }
        }

        public void ClearMessages()
        {
            panelJournal.ClearMessages();
        }

        public void SelectVScrollBar()
        {
            panelJournal.SelectVScrollBar();
        }

        #endregion

        #region Overrides

        public override void ActivatePage(object pageDto)
        {
            panelJournal.ShowStrategyName = true;
            SetTheme();

            journalPresenter.SetView(this);
        }

        public override void OnClosing()
        {
            journalPresenter.View_Closing();
        }

        protected override void SetTheme()
        {
            base.SetTheme();

            // The page's colours are copied onto the panel after the base theme is applied, on
            // every activation.
            panelJournal.BackColor = Theme.PageBack;
            panelJournal.ForeColor = Theme.PageFore;
        }

        #endregion

        #region Event handling

        private void panelJournal_Click(object sender, EventArgs e)
        {
            SelectVScrollBar();
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelJournal = new TraderJournalPanel();
            SuspendLayout();
            // 
            // panelJournal
            // 
            panelJournal.Dock = DockStyle.Fill;
            panelJournal.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, (byte) 204);
            panelJournal.Location = new System.Drawing.Point(0, 0);
            panelJournal.Name = "panelJournal";
            panelJournal.Size = new System.Drawing.Size(562, 167);
            panelJournal.TabIndex = 0;
            panelJournal.Click += panelJournal_Click;
            // 
            // TradeJournalPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(panelJournal);
            Name = "TradeJournalPage";
            Size = new System.Drawing.Size(562, 167);
            ResumeLayout(false);
        }

        #endregion

        #region Fields

        private readonly ITradeJournalPeresenter journalPresenter;
        private IContainer components;
        private TraderJournalPanel panelJournal;

        #endregion
    }
}
