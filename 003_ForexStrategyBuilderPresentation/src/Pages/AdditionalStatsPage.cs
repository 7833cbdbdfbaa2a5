/*
 * Shows the additional statistics of the active strategy in a panel under a toolbar that has one
 * Long / Short toggle. The presenter feeds the page data through UpdateAdditionalStatsPanel, and
 * it is told when the toggle changes or the page closes.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The additional statistics of the active strategy, optionally split in long and short.
    /// </summary>
    public sealed class AdditionalStatsPage : BasePage, IAdditionalStatsPage
    {
        private readonly IAdditionalStatsPagePresenter presenter;
        private ToolStrip toolStrip;
        private ToolStripButton btnLongShort;
        private AdditionalStatsPanel statsPanel;

        public AdditionalStatsPage()
        {
            InitializeComponent();
        }

        public AdditionalStatsPage(IAdditionalStatsPagePresenter presenter)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;
            PageName = "Statistics";
            RegionName = "RightRegion";
        }

        #region IAdditionalStatsPage Members

        /// <summary>
        /// The button's Checked state holds the value. Setting it also pushes the same value into
        /// the panel, so the button and the panel always agree.
        /// </summary>
        public bool IsShowLongShort
        {
            get { return btnLongShort.Checked; }
            set
            {
                btnLongShort.Checked = value;
                statsPanel.IsShowLongShort = value;
            }
        }

        public void UpdateAdditionalStatsPanel(AdditionalStatsPanelDto additionalStatsPanelDto)
        {
            // Calls from a worker thread are re-posted to the UI thread with BeginInvoke and
            // return at once, so the panel is only touched on the thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<AdditionalStatsPanelDto>(UpdateAdditionalStatsPanel), additionalStatsPanelDto);
                return;
            }

            statsPanel.Update(additionalStatsPanelDto);
        }

        #endregion IAdditionalStatsPage Members

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this);
        }

        protected override void SetTheme()
        {
            base.SetTheme();
            statsPanel.BackColor = Theme.PageBack;
            statsPanel.ForeColor = Theme.PageFore;
        }

        public override void OnClosing()
        {
            presenter.OnPageClosing();
        }

        private void btnLongShort_Click(object sender, EventArgs e)
        {
            // A ToolStripButton does not check itself on click unless CheckOnClick is set. The
            // toggle is therefore done here, through the property, which updates both the button
            // and the panel before the presenter is told.
            IsShowLongShort = !IsShowLongShort;
            presenter.DisplaySettingsChanged();
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip {GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top};
            btnLongShort = new ToolStripButton {Text = "Long / Short", ToolTipText = "Show the statistics of long and short trades"};
            btnLongShort.Click += btnLongShort_Click;
            toolStrip.Items.Add(btnLongShort);
            statsPanel = new AdditionalStatsPanel {Dock = DockStyle.Fill};

            Controls.Add(statsPanel);
            Controls.Add(toolStrip);
            Name = "AdditionalStatsPage";
        }
    }
}
