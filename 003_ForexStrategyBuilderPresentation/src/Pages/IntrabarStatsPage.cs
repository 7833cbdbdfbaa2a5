/*
 * Shows statistics for loaded intrabar data sets: a list of data IDs, a stats panel and a text box
 * of loading errors. The page forwards its load, enter, leave, closing, selection and button
 * events to a presenter, and the presenter pushes results back through the public setter and
 * update methods. Those methods that check InvokeRequired call themselves again on the UI thread,
 * so they can be used from worker threads. ActivatePage applies the theme and then gives the
 * presenter this view with the page DTO.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class IntrabarStatsPage : BasePage, IIntrabarStatsPage
    {
        private readonly IIntrabarStatsPagePresenter presenter;
        private readonly ITranslationManager translationManager;
        private System.ComponentModel.IContainer components;
        private Presentation.Controls.GroupSeparator groupSeparator1;
        private ListBox lbxData;
        private Presentation.Controls.GroupSeparator groupSeparator2;
        private Presentation.Controls.IntrabarStatsPanel statsPanel;
        private TextBox tbxErrors;
        private Presentation.Controls.GroupSeparator groupSeparator3;
        private ToolTip toolTip;
        private ToolStrip toolStrip;
        private ToolStripButton btnRelease;
        private ToolStripButton btnOpenDataFolder;

        /// <summary>
        /// Builds only the controls; presenter and translationManager stay unset, so the event
        /// handlers that use them need the other constructor.
        /// </summary>
        public IntrabarStatsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so every control exists before the fields are assigned; a null argument
        /// throws ArgumentNullException.
        /// </summary>
        public IntrabarStatsPage(
            IIntrabarStatsPagePresenter presenter,
            ITranslationManager translationManager)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.presenter = presenter;
            this.translationManager = translationManager;
            PageName = "Intrabar Stats";
            RegionName = "History Center";
        }

        public string GetSelectedData()
        {
            // Off the UI thread, Invoke runs this same method on the UI thread, where
            // InvokeRequired is false, and its boxed result is converted back to a string.
            return lbxData.InvokeRequired
                ? lbxData.Invoke(new Func<string>(GetSelectedData)).ToString()
                : GetSelectedItemText();
        }

        public void SetLoadedDataList(string[] dataIdList)
        {
            if (lbxData.InvokeRequired)
            {
                // The array is wrapped in object[] so Invoke passes it as the single argument
                // instead of spreading its elements as separate arguments.
                lbxData.Invoke(new Action<string[]>(SetLoadedDataList), new object[] {
                    dataIdList
                });
            }
            else
            {
                lbxData.Items.Clear();
                if (dataIdList != null && dataIdList.Length > 0)
                {
                    for (int i = 0; i < dataIdList.Length; i++)
                    {
                        string dataId = dataIdList[i];
                        lbxData.Items.Add(dataId);
                    }
                    // Selecting the first item raises SelectedIndexChanged, which reports that
                    // item to the presenter; a null or empty list leaves the box empty with
                    // nothing selected.
                    lbxData.SelectedIndex = 0;
                }
            }
        }

        public void SetReleaseUnusedDataEnabled(bool value)
        {
            if (InvokeRequired)
                BeginInvoke(new Action<bool>(SetReleaseUnusedDataEnabled), new object[] { value });
            else
                btnRelease.Enabled = value;
        }

        public void UpdateStatsPanel(
            Infrastructure.Entities.IntrabarDataStats[] stats,
            Infrastructure.Enums.DataPeriod[] intraBarsPeriods,
            Infrastructure.Entities.IntrabarDataStats tickStats)
        {
            if (statsPanel.InvokeRequired)
            {
                Delegate update = new Action<Infrastructure.Entities.IntrabarDataStats[], Infrastructure.Enums.DataPeriod[], Infrastructure.Entities.IntrabarDataStats>(UpdateStatsPanel);
                statsPanel.Invoke(
                    update,
                    new object[] { stats, intraBarsPeriods, tickStats });
            }
            else
            {
                statsPanel.Stats = stats;
                statsPanel.IntraBarPeriods = intraBarsPeriods;
                statsPanel.TickStats = tickStats;
                // Invalidate makes the panel repaint with the newly assigned values.
                statsPanel.Invalidate();
            }
        }

        public void UpdateErrorsPanel(System.Collections.Generic.IEnumerable<string> errorsList)
        {
            // Appends a newline after each error, so ["a", "b"] becomes "a", newline, "b",
            // newline; null gives an empty string.
            string result = errorsList == null
                ? string.Empty
                : errorsList
                    .Aggregate(
                        string.Empty,
                        (string text, string error) => text + error + Environment.NewLine);
            tbxErrors.SetTextThreadSafe(result);
        }

        protected override void SetTheme()
        {
            base.SetTheme();
            statsPanel.PeriodColor = Theme.PeriodColor;
            statsPanel.BackColor = Theme.PageBack;
            statsPanel.ForeColor = Theme.PageFore;
            tbxErrors.BackColor = Theme.PageBack;
            tbxErrors.ForeColor = Theme.PageFore;
        }

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        private void IntrabarStatsPage_Load(object sender, EventArgs e)
        {
            // The panel gets its translation manager before the presenter's load logic runs.
            statsPanel.TranslationManager = translationManager;
            presenter.View_Load();
        }

        private void IntrabarStatsPage_Scroll(object sender, ScrollEventArgs e)
        {
            // The AutoScrollPosition getter returns negative offsets but the setter expects
            // positive ones, so the unchanged axis is negated; for example, a horizontal offset
            // read as -40 is written back as 40.
            Point scrollPosition = e.ScrollOrientation == ScrollOrientation.VerticalScroll
                ? new Point(-AutoScrollPosition.X, e.NewValue)
                : new Point(e.NewValue, -AutoScrollPosition.Y);
            AutoScrollPosition = scrollPosition;
        }

        private void IntrabarStatsPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        private void IntrabarStatsPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        private void IntrabarStatsPage_Resize(object sender, EventArgs e)
        {
        }

        private void lbxData_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.SelectedDataChanged(GetSelectedItemText());
        }

        private string GetSelectedItemText()
        {
            // No selection yields an empty string rather than null, so callers always receive a
            // string.
            object selectedItem = lbxData.SelectedItem;
            return (selectedItem != null
                ? selectedItem.ToString()
                : null) ?? string.Empty;
        }

        private void btnRelease_Click(object sender, EventArgs e)
        {
            presenter.ReleaseUnusedData();
        }

        private void btnOpenDataFolder_Click(object sender, EventArgs e)
        {
            presenter.OpenDataDir(GetSelectedItemText());
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip created in InitializeComponent.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the tool strip and the page while controls are configured, then
        /// resumed and performed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new System.Windows.Forms.ToolTip(components);
            toolStrip = new System.Windows.Forms.ToolStrip();
            btnRelease = new System.Windows.Forms.ToolStripButton();
            btnOpenDataFolder = new System.Windows.Forms.ToolStripButton();
            tbxErrors = new System.Windows.Forms.TextBox();
            lbxData = new System.Windows.Forms.ListBox();
            statsPanel = new Presentation.Controls.IntrabarStatsPanel();
            groupSeparator3 = new Presentation.Controls.GroupSeparator();
            groupSeparator2 = new Presentation.Controls.GroupSeparator();
            groupSeparator1 = new Presentation.Controls.GroupSeparator();
            toolStrip.SuspendLayout();
            this.SuspendLayout();

            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                btnRelease,
                btnOpenDataFolder});
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(735, 25);
            toolStrip.TabIndex = 104;
            toolStrip.Text = "toolStrip1";

            btnRelease.Image = Properties.Resources.close_button_blue;
            btnRelease.ImageTransparentColor = Color.Magenta;
            btnRelease.Margin = new Padding(10, 1, 0, 2);
            btnRelease.Name = "btnRelease";
            btnRelease.Size = new Size(136, 22);
            btnRelease.Text = "Release Unused Data";
            btnRelease.Click += new EventHandler(btnRelease_Click);

            btnOpenDataFolder.Image = Properties.Resources.arrow_open;
            btnOpenDataFolder.ImageTransparentColor = Color.Magenta;
            btnOpenDataFolder.Name = "btnOpenDataFolder";
            btnOpenDataFolder.Size = new Size(134, 22);
            btnOpenDataFolder.Text = "Open Data Directory";
            btnOpenDataFolder.Click += new EventHandler(btnOpenDataFolder_Click);

            tbxErrors.Location = new Point(251, 333);
            tbxErrors.Multiline = true;
            tbxErrors.Name = "tbxErrors";
            tbxErrors.Size = new Size(447, 133);
            tbxErrors.TabIndex = 21;

            lbxData.BorderStyle = BorderStyle.None;
            lbxData.FormattingEnabled = true;
            lbxData.ItemHeight = 15;
            lbxData.Location = new Point(20, 61);
            lbxData.Name = "lbxData";
            lbxData.Size = new Size(202, 405);
            lbxData.TabIndex = 0;
            lbxData.SelectedIndexChanged += new EventHandler(lbxData_SelectedIndexChanged);

            statsPanel.IntraBarPeriods = null;
            statsPanel.Location = new Point(251, 62);
            statsPanel.Name = "statsPanel";
            statsPanel.PeriodColor = null;
            statsPanel.Size = new Size(447, 211);
            statsPanel.Stats = null;
            statsPanel.TabIndex = 20;
            statsPanel.Text = "intrabarStatsPanel1";
            statsPanel.TickStats = null;
            statsPanel.TranslationManager = null;

            groupSeparator3.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator3.ForeColor = Color.DodgerBlue;
            groupSeparator3.Location = new Point(251, 308);
            groupSeparator3.Name = "groupSeparator3";
            groupSeparator3.Size = new Size(447, 18);
            groupSeparator3.TabIndex = 19;
            groupSeparator3.TabStop = false;
            groupSeparator3.Text = "Loading Data Errors";

            groupSeparator2.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator2.ForeColor = Color.DodgerBlue;
            groupSeparator2.Location = new Point(251, 35);
            groupSeparator2.Name = "groupSeparator2";
            groupSeparator2.Size = new Size(447, 18);
            groupSeparator2.TabIndex = 19;
            groupSeparator2.TabStop = false;
            groupSeparator2.Text = "Intrabar Data Statistics";

            groupSeparator1.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator1.ForeColor = Color.DodgerBlue;
            groupSeparator1.Location = new Point(20, 35);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new Size(202, 18);
            groupSeparator1.TabIndex = 17;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "Loaded Intrabar Sets";

            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            Controls.Add(toolStrip);
            Controls.Add(tbxErrors);
            Controls.Add(statsPanel);
            Controls.Add(groupSeparator3);
            Controls.Add(groupSeparator2);
            Controls.Add(groupSeparator1);
            Controls.Add(lbxData);
            Name = "IntrabarStatsPage";
            Size = new Size(735, 488);
            Load += new EventHandler(IntrabarStatsPage_Load);
            Scroll += new ScrollEventHandler(IntrabarStatsPage_Scroll);
            Enter += new EventHandler(IntrabarStatsPage_Enter);
            Leave += new EventHandler(IntrabarStatsPage_Leave);
            Resize += new EventHandler(IntrabarStatsPage_Resize);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
