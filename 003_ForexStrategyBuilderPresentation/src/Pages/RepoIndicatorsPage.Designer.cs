namespace ForexStrategyBuilder.Presentation.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Presentation.Controls;
    using ForexStrategyBuilder.Presentation.Enums;
    using ForexStrategyBuilder.Presentation.Interfaces;
    using ForexStrategyBuilder.Presentation.Properties;

    public class RepoIndicatorsPage : BasePage, IRepoIndicatorsPage
    {
        private readonly IRepoIndicatorsPresenter presenter;
        private readonly IPresentationUtils presentationUtils;

        /// <summary>
        /// For the sort button. Indicates the active sort method 
        /// </summary>
        private string sortText;

        /// <summary>
        /// Indicators sorting method 
        /// </summary>
        private StrategyRepoSortCriteria sortingMethod;

        private IContainer components;
        private ScrollFlowPanel pnlIndex;
        private Label lblStatus;
        private ToolStrip toolStrip1;
        private ToolStripButton btnOpenInBrowser;
        private ToolStripButton btnRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripDropDownButton ddbSort;
        private ToolStripMenuItem createdToolStripMenuItem;
        private ToolStripMenuItem titleToolStripMenuItem;
        private ToolStripMenuItem downloadsToolStripMenuItem;
        private ToolStripMenuItem viewsToolStripMenuItem;
        private ToolStripMenuItem ratingToolStripMenuItem;
        private ToolStripButton btnEaSupport;
        private ToolStripTextBox tbxSearch;
        private ToolStripButton btnSearch;
        private ToolStripSeparator toolStripSeparator2;

        /// <summary>
        /// The constructor of the Page
        /// </summary>
        public RepoIndicatorsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The constructor of the Page
        /// </summary>
        public RepoIndicatorsPage(IRepoIndicatorsPresenter presenter, IPresentationUtils presentationUtils)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            if (presentationUtils == null)
            {
                throw new ArgumentNullException("presentationUtils");
            }

            this.presenter = presenter;
            this.presentationUtils = presentationUtils;

            this.PageName = "Indicators";
            this.RegionName = "Repository";
        }

        /// <summary>
        /// Updates the indicator index
        /// </summary>
        /// <param name="indexList">The indicators list</param>
        public void UpdateIndex(List<IndicatorRepoRecord> indexList)
        {
            if (this.pnlIndex.InvokeRequired)
            {
                this.pnlIndex.BeginInvoke(new Action<List<IndicatorRepoRecord>>(this.UpdateIndex), indexList);
                return;
            }

            this.ClearRepoRecords();
            this.SetIndiatorsRecordsInPanel(indexList);
        }

        /// <summary>
        /// Updates then page status panel
        /// </summary>
        public void UpdateStatus(string status)
        {
            if (this.lblStatus.InvokeRequired)
            {
                this.lblStatus.BeginInvoke(new Action<string>(this.UpdateStatus), status);
                return;
            }

            this.lblStatus.Text = status;
        }

        /// <summary>
        /// Sort button Text
        /// </summary>
        private string SortText
        {
            set
            {
                this.sortText = value;
                var sortTextOld = this.ddbSort.Text;
                var sortTextNew = value;
                this.ddbSort.Text = sortTextNew;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(sortTextNew, sortTextOld, this.ddbSort);
            }
        }

        /// <summary>
        /// Gets the filtering string for the Index search control
        /// </summary>
        public string FilterText
        {
            get { return this.tbxSearch.Text; }
            private set { this.tbxSearch.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether only indicators with EA support are shown
        /// </summary>
        public bool EaSupport
        {
            get { return this.btnEaSupport.Checked; }
            set { this.btnEaSupport.Checked = value; }
        }

        /// <summary>
        /// Sorting method
        /// </summary>
        public StrategyRepoSortCriteria SortingMethod
        {
            get { return this.sortingMethod; }
            private set { this.sortingMethod = value; }
        }

        /// <summary>
        /// Resize event
        /// </summary>
        private void PnlIndex_Resize(object sender, EventArgs e)
        {
            this.SetIndexControlsWidth();
        }

        /// <summary>
        /// Shows the indicators index
        /// </summary>
        private void SetIndiatorsRecordsInPanel(IEnumerable<IndicatorRepoRecord> indexList)
        {
            this.pnlIndex.SuspendLayout();

            foreach (var repoRecord in indexList)
            {
                var ea = new IndicatorRepoRecordPanel { MqlToolTip = Tm.T("Interface", "EA Support") };
                ea.SetRecord(repoRecord);
                ea.LoadIndicatorClicked += this.RecordPanel_LoadIndicatorClicked;
                ea.ControlClicked += this.RecordPanel_ControlClicked;
                this.pnlIndex.AddControl(ea);
            }

            this.pnlIndex.SetControls();
            this.SetIndexControlsWidth();
            this.pnlIndex.ResumeLayout();
        }

        /// <summary>
        /// Sets the Index controls width
        /// </summary>
        private void SetIndexControlsWidth()
        {
            foreach (Control ea in this.pnlIndex.FlowPanelControls)
            {
                ea.Width = this.pnlIndex.FlowPanelWidth - 10;
            }
        }

        /// <summary>
        /// Load an indicator button click
        /// </summary>
        private void RecordPanel_LoadIndicatorClicked(object sender, LoadIndicatorEventArgs e)
        {
            this.pnlIndex.FocusVScrollBar();
            this.presenter.LoadIndicator(e.RepoRecord);
        }

        /// <summary>
        /// A click ocured in the right panel
        /// </summary>
        private void RecordPanel_ControlClicked(object sender, EventArgs e)
        {
            this.pnlIndex.FocusVScrollBar();
        }

        /// <summary>
        /// Activates the page
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            foreach (ToolStripDropDownItem item in this.ddbSort.DropDownItems)
            {
                item.Text = Tm.T("Interface", item.Text);
            }

            this.SortText = this.ddbSort.DropDownItems[0].Text;
            this.sortingMethod = StrategyRepoSortCriteria.Created;

            this.SetTheme();
            this.presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            this.presenter.OnPageClosing();
        }

        protected sealed override void SetTheme()
        {
            base.SetTheme();
            this.pnlIndex.BackColor = Theme.PageBack;
        }

        private void ClearRepoRecords()
        {
            this.pnlIndex.SuspendLayout();

            foreach (var indicatorRecordPanel in this.pnlIndex.FlowPanelControls.OfType<IndicatorRepoRecordPanel>())
            {
                indicatorRecordPanel.LoadIndicatorClicked -= this.RecordPanel_LoadIndicatorClicked;
                indicatorRecordPanel.ControlClicked -= this.RecordPanel_ControlClicked;
            }

            this.pnlIndex.ClearControls();
            this.pnlIndex.ResumeLayout();
        }

        /// <summary>
        /// Open the indicators index in the Web browser
        /// </summary>
        private void OpenInBrowser_Click(object sender, EventArgs e)
        {
            this.presenter.OpenInBrowser();
        }

        /// <summary>
        /// Do the search
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            this.FilterText = string.Empty;
            this.presenter.GetIndicatorsIndex();
        }

        /// <summary>
        /// Sort and show index
        /// </summary>
        private void DdbSort_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text == this.sortText)
            {
                return;
            }

            this.SortText = e.ClickedItem.Text;
            this.sortingMethod = (StrategyRepoSortCriteria)Enum.Parse(typeof(StrategyRepoSortCriteria), e.ClickedItem.Tag.ToString());
            this.presenter.ShowIndex();
        }

        /// <summary>
        /// EA Support
        /// </summary>
        private void BtnEaSupport_Click(object sender, EventArgs e)
        {
            this.presenter.EaSupport = this.btnEaSupport.Checked;
        }

        /// <summary>
        /// Do the search
        /// </summary>
        private void BtnSearchClick(object sender, EventArgs e)
        {
            this.presenter.ShowIndex();
        }

        /// <summary>
        /// Does the search when the Enter key is pressed in the search box
        /// </summary>
        private void TbxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                this.presenter.ShowIndex();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(RepoIndicatorsPage));
            this.pnlIndex = new ScrollFlowPanel();
            this.lblStatus = new Label();
            this.toolStrip1 = new ToolStrip();
            this.btnOpenInBrowser = new ToolStripButton();
            this.btnRefresh = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tbxSearch = new ToolStripTextBox();
            this.btnSearch = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.btnEaSupport = new ToolStripButton();
            this.toolStripLabel1 = new ToolStripLabel();
            this.ddbSort = new ToolStripDropDownButton();
            this.createdToolStripMenuItem = new ToolStripMenuItem();
            this.titleToolStripMenuItem = new ToolStripMenuItem();
            this.downloadsToolStripMenuItem = new ToolStripMenuItem();
            this.viewsToolStripMenuItem = new ToolStripMenuItem();
            this.ratingToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlIndex
            // 
            this.pnlIndex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlIndex.BackColor = Color.White;
            this.pnlIndex.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.pnlIndex.Location = new Point(21, 66);
            this.pnlIndex.Name = "pnlIndex";
            this.pnlIndex.Size = new Size(648, 246);
            this.pnlIndex.TabIndex = 6;
            this.pnlIndex.Resize += this.PnlIndex_Resize;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(18, 39);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(42, 15);
            this.lblStatus.TabIndex = 5;
            this.lblStatus.Text = "Status:";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.btnOpenInBrowser,
                this.btnRefresh,
                this.toolStripSeparator1,
                this.tbxSearch,
                this.btnSearch,
                this.toolStripSeparator2,
                this.btnEaSupport,
                this.toolStripLabel1,
                this.ddbSort
            });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(689, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnOpenInBrowser
            // 
            this.btnOpenInBrowser.AutoToolTip = false;
            this.btnOpenInBrowser.Image = Resources.internet;
            this.btnOpenInBrowser.ImageTransparentColor = Color.Magenta;
            this.btnOpenInBrowser.Margin = new Padding(10, 1, 0, 2);
            this.btnOpenInBrowser.Name = "btnOpenInBrowser";
            this.btnOpenInBrowser.Size = new Size(114, 22);
            this.btnOpenInBrowser.Text = "Open in Browser";
            this.btnOpenInBrowser.Click += this.OpenInBrowser_Click;
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoToolTip = false;
            this.btnRefresh.Image = Resources.refresh_black;
            this.btnRefresh.ImageTransparentColor = Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(94, 22);
            this.btnRefresh.Text = "Reload Index";
            this.btnRefresh.Click += this.Refresh_Click;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tbxSearch
            // 
            this.tbxSearch.Name = "tbxSearch";
            this.tbxSearch.Size = new Size(150, 25);
            this.tbxSearch.TextBox.MinimumSize = this.tbxSearch.TextBox.MaximumSize = new Size(150, 0);
            this.tbxSearch.ToolTipText = "Search in indicators' title, description or author.";
            this.tbxSearch.KeyUp += this.TbxSearch_KeyUp;
            // 
            // btnSearch
            // 
            this.btnSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnSearch.Image = Resources.search;
            this.btnSearch.ImageTransparentColor = Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(23, 22);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += this.BtnSearchClick;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // btnEaSupport
            // 
            this.btnEaSupport.Checked = true;
            this.btnEaSupport.CheckOnClick = true;
            this.btnEaSupport.CheckState = CheckState.Checked;
            this.btnEaSupport.Image = Resources.expert4;
            this.btnEaSupport.ImageTransparentColor = Color.Magenta;
            this.btnEaSupport.Name = "btnEaSupport";
            this.btnEaSupport.Size = new Size(86, 22);
            this.btnEaSupport.Text = "EA Support";
            this.btnEaSupport.ToolTipText = "Show the indicators with EA support only.";
            this.btnEaSupport.Click += this.BtnEaSupport_Click;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(47, 22);
            this.toolStripLabel1.Text = "Sort by:";
            // 
            // ddbSort
            // 
            this.ddbSort.AutoToolTip = false;
            this.ddbSort.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbSort.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.createdToolStripMenuItem,
                this.titleToolStripMenuItem,
                this.downloadsToolStripMenuItem,
                this.viewsToolStripMenuItem,
                this.ratingToolStripMenuItem
            });
            this.ddbSort.Image = ((Image)(resources.GetObject("ddbSort.Image")));
            this.ddbSort.ImageTransparentColor = Color.Magenta;
            this.ddbSort.Name = "ddbSort";
            this.ddbSort.Size = new Size(61, 22);
            this.ddbSort.Text = "Created";
            this.ddbSort.DropDownItemClicked += this.DdbSort_DropDownItemClicked;
            // 
            // createdToolStripMenuItem
            // 
            this.createdToolStripMenuItem.Name = "createdToolStripMenuItem";
            this.createdToolStripMenuItem.Size = new Size(133, 22);
            this.createdToolStripMenuItem.Tag = "Created";
            this.createdToolStripMenuItem.Text = "Created";
            // 
            // titleToolStripMenuItem
            // 
            this.titleToolStripMenuItem.Name = "titleToolStripMenuItem";
            this.titleToolStripMenuItem.Size = new Size(133, 22);
            this.titleToolStripMenuItem.Tag = "Title";
            this.titleToolStripMenuItem.Text = "Title";
            // 
            // downloadsToolStripMenuItem
            // 
            this.downloadsToolStripMenuItem.Name = "downloadsToolStripMenuItem";
            this.downloadsToolStripMenuItem.Size = new Size(133, 22);
            this.downloadsToolStripMenuItem.Tag = "Downloads";
            this.downloadsToolStripMenuItem.Text = "Downloads";
            // 
            // viewsToolStripMenuItem
            // 
            this.viewsToolStripMenuItem.Name = "viewsToolStripMenuItem";
            this.viewsToolStripMenuItem.Size = new Size(133, 22);
            this.viewsToolStripMenuItem.Tag = "Views";
            this.viewsToolStripMenuItem.Text = "Views";
            // 
            // ratingToolStripMenuItem
            // 
            this.ratingToolStripMenuItem.Name = "ratingToolStripMenuItem";
            this.ratingToolStripMenuItem.Size = new Size(133, 22);
            this.ratingToolStripMenuItem.Tag = "Rating";
            this.ratingToolStripMenuItem.Text = "Rating";
            // 
            // RepoIndicatorsPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlIndex);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.toolStrip1);
            this.Name = "RepoIndicatorsPage";
            this.Size = new Size(689, 330);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
