/*
 * Lists the online repository's strategy records as panels in a scrolling flow panel, and passes
 * toolbar actions (open in browser, reload, sort) and record load clicks on to the presenter. The
 * public update methods can be called from any thread: each one checks InvokeRequired and
 * re-queues itself on the UI thread with BeginInvoke before touching controls. ActivatePage hooks
 * the resize handler and hands this view to the presenter. OnClosing undoes both, so each
 * activation should be paired with one close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The repository strategies page.
    /// </summary>
    public class RepoStrategiesPage : BasePage, IRepoStrategiesPage
    {
        #region Private variables

        /// <summary>
        /// Set only by the presenter constructor. It stays null when the parameterless constructor
        /// is used on its own, and every member that calls the presenter needs it.
        /// </summary>
        private readonly IRepoStrategiesPresenter presenter;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RepoStrategiesPage()
        {
            // Chained to by the presenter constructor, so all controls exist before the page names
            // are set.
            InitializeComponent();
        }

        /// <summary>
        /// Constructs a RepoStrategiesPage
        /// </summary>
        /// <param name="presenter">The presenter for the page.</param>
        public RepoStrategiesPage(IRepoStrategiesPresenter presenter)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            PageName = "Strategies";
            RegionName = "Repository";
        }

        #endregion

        /// <summary>
        /// Shows the strategies index
        /// </summary>
        public void UpdateStrategiesIndex(List<StrategyRepoRecord> indexList)
        {
            // BeginInvoke does not wait, so the caller returns before the index is shown. The same
            // list object is queued, so later changes to it by the caller are seen when it runs.
            if (pnlIndex.InvokeRequired)
            {
                pnlIndex.BeginInvoke((Action<List<StrategyRepoRecord>>)UpdateStrategiesIndex, new object[] { indexList });
                return;
            }
            SetStrategiesIndex(indexList);
        }

        /// <summary>
        /// Load the selected strategy into open files
        /// </summary>
        public void InvokeImportStrategy(XmlDocument xmlDocStrategy, string strategyName)
        {
            // Checks the page itself rather than a child control, so the presenter's
            // ImportStrategy always runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke((Action<XmlDocument, string>)InvokeImportStrategy, new object[] { xmlDocStrategy, strategyName });
                return;
            }
            presenter.ImportStrategy(xmlDocStrategy, strategyName);
        }

        /// <summary>
        /// Updates the Status label
        /// </summary>
        public void UpdateStatus(string status)
        {
            if (lblStatus.InvokeRequired)
            {
                lblStatus.BeginInvoke((Action<string>)UpdateStatus, new object[] { status });
                return;
            }

            lblStatus.Text = status;
        }

        /// <summary>
        /// Resize the controls when the panel resizes.
        /// </summary>
        private void pnlIndex_Resize(object sender, EventArgs e)
        {
            ResizeControls();
            // Under Mono, items that the designer-size layout put in the overflow get their place
            // on the strip back only on a second layout at the new width.
            toolStrip1.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the index from scratch under one suspended layout. Handlers are removed from
        /// the old record panels before they are cleared, so discarded panels can no longer reach
        /// this page. Each record then gets one new panel. An empty sequence leaves the panel
        /// empty. The cast expects every flow control to be a record panel added here.
        /// </summary>
        private void SetStrategiesIndex(IEnumerable<StrategyRepoRecord> data)
        {
            pnlIndex.SuspendLayout();

            // Remove event handlers
            foreach (var control in pnlIndex.FlowPanelControls)
            {
                var recordPanel = (StrategyRepoRecordPanel)control;
                recordPanel.LoadStrategyClicked -= recordPanel_LoadStrategyClicked;
                recordPanel.ControlClicked -= recordPanel_ControlClicked;
            }
            pnlIndex.ClearControls();

            foreach (var record in data)
            {
                var recordPanel = new StrategyRepoRecordPanel();
                // DPI scales are applied before the record is set on the new panel.
                recordPanel.SetDpiScales(DpiHelper.HDpiScale, DpiHelper.VDpiScale);                
                recordPanel.SetRecord(record);
                recordPanel.LoadStrategyClicked += recordPanel_LoadStrategyClicked;
                recordPanel.ControlClicked += recordPanel_ControlClicked;

                pnlIndex.AddControl(recordPanel);
            }

            // SetControls runs once after all panels are added. ResizeControls then gives the new
            // panels their width, and ResumeLayout(true) lays everything out in one pass.
            pnlIndex.SetControls();
            ResizeControls();

            pnlIndex.ResumeLayout(true);
        }

        private void ResizeControls()
        {
            foreach (Control control in pnlIndex.FlowPanelControls)
            {
                // Keeps each record 10 pixels narrower than the flow area, so a flow width of 600
                // gives 590-pixel records. This runs on every panel resize and after every
                // rebuild.
                control.Width = pnlIndex.FlowPanelWidth - 10;
            }
        }

        /// <summary>
        /// Forwards the clicked record's download URL and name. Both record handlers then focus the
        /// vertical scroll bar, so focus leaves the clicked record.
        /// </summary>
        private void recordPanel_LoadStrategyClicked(object sender, LoadStrategyEventArgs e)
        {
            presenter.LoadStrategy(e.DownloadUrl, e.StrategyName);
            pnlIndex.FocusVScrollBar();
        }

        private void recordPanel_ControlClicked(object sender, EventArgs e)
        {
            pnlIndex.FocusVScrollBar();
        }

        /// <summary>
        /// Overrides the ActivatePage entry
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            // The Resize handler is added on every activation and removed only in OnClosing. A
            // second activation without a close in between would run ResizeControls twice per
            // resize.
            SetTheme();
            pnlIndex.Resize += pnlIndex_Resize;
            presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Overrides the OnClosing entry.
        /// </summary>
        public override void OnClosing()
        {
            // Mirrors ActivatePage: the handler is unhooked before the presenter is told the page
            // is closing.
            pnlIndex.Resize -= pnlIndex_Resize;
            presenter.OnPageClosing();
        }

        /// <summary>
        /// Sets the theme colors and fonts
        /// </summary>
        protected sealed override void SetTheme()
        {
            base.SetTheme();

            // Applied after the base theme, so the index background follows the page background
            // instead of the designer's white.
            pnlIndex.BackColor = Theme.PageBack;
        }

        private void btnOpenInBrowser_Click(object sender, EventArgs e)
        {
            presenter.OpenInBrowser();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            presenter.GetStrategiesIndex();
        }

        /// <summary>
        /// Each sort button passes exactly one criterion to the presenter; the sorting itself
        /// happens there.
        /// </summary>
        private void btnCreated_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Created);
        }

        private void btnTitle_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Title);
        }

        private void btnSymbol_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Symbol);
        }

        private void btnPeriod_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Period);
        }

        private void btnDownloads_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Downloads);
        }

        private void btnViews_Click(object sender, EventArgs e)
        {
            presenter.SortIndex(StrategyRepoSortCriteria.Views);
        }

        private void btnVotes_Click(object sender, EventArgs e)
        {
            // This button's text reads "Rating", and it sorts by the Rating criterion.
            presenter.SortIndex(StrategyRepoSortCriteria.Rating);
        }

        #region Disposable

        /// <summary>
        /// Releases the unmanaged resources used by the RepoStrategiesPage and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check skips this branch
            // and the child controls are left to the base Dispose.
            if (disposing && (components != null))
                components.Dispose();
           
             base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepoStrategiesPage));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnOpenInBrowser = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.btnCreated = new System.Windows.Forms.ToolStripButton();
            this.btnTitle = new System.Windows.Forms.ToolStripButton();
            this.btnSymbol = new System.Windows.Forms.ToolStripButton();
            this.btnPeriod = new System.Windows.Forms.ToolStripButton();
            this.btnDownloads = new System.Windows.Forms.ToolStripButton();
            this.btnViews = new System.Windows.Forms.ToolStripButton();
            this.btnVotes = new System.Windows.Forms.ToolStripButton();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlIndex = new ForexStrategyBuilder.Presentation.Controls.ScrollFlowPanel();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpenInBrowser,
            this.btnRefresh,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.btnCreated,
            this.btnTitle,
            this.btnSymbol,
            this.btnPeriod,
            this.btnDownloads,
            this.btnViews,
            this.btnVotes});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(689, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnOpenInBrowser
            // 
            this.btnOpenInBrowser.AutoToolTip = false;
            this.btnOpenInBrowser.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.internet;
            this.btnOpenInBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenInBrowser.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.btnOpenInBrowser.Name = "btnOpenInBrowser";
            this.btnOpenInBrowser.Size = new System.Drawing.Size(114, 22);
            this.btnOpenInBrowser.Text = "Open in Browser";
            this.btnOpenInBrowser.Click += new System.EventHandler(this.btnOpenInBrowser_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoToolTip = false;
            this.btnRefresh.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.refresh_black;
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(94, 22);
            this.btnRefresh.Text = "Reload Index";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(47, 22);
            this.toolStripLabel1.Text = "Sort by:";
            // 
            // btnCreated
            // 
            this.btnCreated.AutoToolTip = false;
            this.btnCreated.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCreated.Image = ((System.Drawing.Image)(resources.GetObject("btnCreated.Image")));
            this.btnCreated.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCreated.Name = "btnCreated";
            this.btnCreated.Size = new System.Drawing.Size(52, 22);
            this.btnCreated.Text = "Created";
            this.btnCreated.Click += new System.EventHandler(this.btnCreated_Click);
            // 
            // btnTitle
            // 
            this.btnTitle.AutoToolTip = false;
            this.btnTitle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTitle.Image = ((System.Drawing.Image)(resources.GetObject("btnTitle.Image")));
            this.btnTitle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTitle.Name = "btnTitle";
            this.btnTitle.Size = new System.Drawing.Size(34, 22);
            this.btnTitle.Text = "Title";
            this.btnTitle.Click += new System.EventHandler(this.btnTitle_Click);
            // 
            // btnSymbol
            // 
            this.btnSymbol.AutoToolTip = false;
            this.btnSymbol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnSymbol.Image")));
            this.btnSymbol.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSymbol.Name = "btnSymbol";
            this.btnSymbol.Size = new System.Drawing.Size(51, 22);
            this.btnSymbol.Text = "Symbol";
            this.btnSymbol.Click += new System.EventHandler(this.btnSymbol_Click);
            // 
            // btnPeriod
            // 
            this.btnPeriod.AutoToolTip = false;
            this.btnPeriod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPeriod.Image = ((System.Drawing.Image)(resources.GetObject("btnPeriod.Image")));
            this.btnPeriod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPeriod.Name = "btnPeriod";
            this.btnPeriod.Size = new System.Drawing.Size(45, 22);
            this.btnPeriod.Text = "Period";
            this.btnPeriod.Click += new System.EventHandler(this.btnPeriod_Click);
            // 
            // btnDownloads
            // 
            this.btnDownloads.AutoToolTip = false;
            this.btnDownloads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDownloads.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloads.Image")));
            this.btnDownloads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDownloads.Name = "btnDownloads";
            this.btnDownloads.Size = new System.Drawing.Size(70, 22);
            this.btnDownloads.Text = "Downloads";
            this.btnDownloads.Click += new System.EventHandler(this.btnDownloads_Click);
            // 
            // btnViews
            // 
            this.btnViews.AutoToolTip = false;
            this.btnViews.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnViews.Image = ((System.Drawing.Image)(resources.GetObject("btnViews.Image")));
            this.btnViews.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViews.Name = "btnViews";
            this.btnViews.Size = new System.Drawing.Size(41, 22);
            this.btnViews.Text = "Views";
            this.btnViews.Click += new System.EventHandler(this.btnViews_Click);
            // 
            // btnVotes
            // 
            this.btnVotes.AutoToolTip = false;
            this.btnVotes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnVotes.Image = ((System.Drawing.Image)(resources.GetObject("btnVotes.Image")));
            this.btnVotes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnVotes.Name = "btnVotes";
            this.btnVotes.Size = new System.Drawing.Size(45, 22);
            this.btnVotes.Text = "Rating";
            this.btnVotes.Click += new System.EventHandler(this.btnVotes_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(18, 39);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(42, 15);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Status:";
            // 
            // pnlIndex
            // 
            this.pnlIndex.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlIndex.BackColor = System.Drawing.Color.White;
            this.pnlIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnlIndex.Location = new System.Drawing.Point(21, 66);
            this.pnlIndex.Name = "pnlIndex";
            this.pnlIndex.Size = new System.Drawing.Size(648, 246);
            this.pnlIndex.TabIndex = 3;
            // 
            // RepoStrategiesPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlIndex);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.toolStrip1);
            this.Name = "RepoStrategiesPage";
            this.Size = new System.Drawing.Size(689, 330);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Fields created by InitializeComponent. The event handlers and SetTheme depend on these
        /// names.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton btnOpenInBrowser;
        private ToolStripButton btnRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton btnCreated;
        private ToolStripButton btnTitle;
        private ToolStripButton btnSymbol;
        private ToolStripButton btnPeriod;
        private ToolStripButton btnDownloads;
        private ToolStripButton btnViews;
        private ToolStripButton btnVotes;
        private Label lblStatus;
        private ScrollFlowPanel pnlIndex;
        #endregion
    }
}
