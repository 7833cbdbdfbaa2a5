/*
 * Hosts a market data statistics view: a tool strip drop-down for picking a data id, an export
 * button and an info panel that shows records supplied by a presenter. The presenter receives this
 * view through SetView, pushes the id list and info records back in, and is told about id changes,
 * export requests and closing. SetDataIdList, SelectedDataId and UpdateInfoPanel marshal
 * themselves onto the UI thread, so they can be called from worker threads. While the drop-down
 * shows "Chart", picking it and exporting are not passed to the presenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    public class MarketDataStatsPanel : UserControl, IMarketDataStatsPanel
    {
        #region Private members

        private readonly IPresentationUtils presentationUtils;
        private readonly IMarketDataStatsPresenter presenter;
        private readonly IThemeManager themeManager;
        /// <summary>
        /// Last id chosen through SetSelectedDataId; it starts null while the drop-down text starts
        /// as "Chart".
        /// </summary>
        private string currentDataId; // remembered DataId
        private string strategyName; // StrategyName

        #endregion Private members

        #region Ctor

        public MarketDataStatsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chained this() call runs InitializeComponent first, so the controls exist before
        /// ApplyTheme sets their colors.
        /// </summary>
        public MarketDataStatsPanel(IMarketDataStatsPresenter presenter, 
            IPresentationUtils presentationUtils, 
            IThemeManager themeManager)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (presentationUtils == null)
                throw new ArgumentNullException("presentationUtils");
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            this.presenter = presenter;
            this.presentationUtils = presentationUtils;
            this.themeManager = themeManager;
            presenter.SetView(this);

            ApplyTheme();
        }

        #endregion Ctor

        #region Public Members

        public string StrategyName
        {
            get { return strategyName; }
            set
            {
                // The presenter is told before the field changes, so it sees the new name while
                // the getter still returns the old one.
                presenter.SetStrategyName(value);
                strategyName = value;
            }
        }

        public string SelectedDataId
        {
            // The id is read back from the drop-down text, so it is "Chart" until another id is
            // set.
            get { return ddbDataId.Text; }
            set { SetSelectedDataId(value); }
        }

        public void SetDataIdList(IEnumerable<string> dataIdList)
        {
            if (toolStrip.InvokeRequired)
            {
                // Invoke is synchronous, so the caller waits until the list has been rebuilt on
                // the UI thread.
                toolStrip.Invoke(new Action<IEnumerable<string>>(SetDataIdList), dataIdList);
                return;
            }

            // Items are rebuilt from scratch; each item's text is the id itself, and the click
            // handler reads that text back.
            ddbDataId.DropDownItems.Clear();
            foreach (var dataId in dataIdList)
                ddbDataId.DropDownItems.Add(new ToolStripMenuItem(dataId));
        }

        public void UpdateInfoPanel(InfoRecord[] records)
        {
            // With no parent form yet the update runs on the calling thread.
            if (ParentForm != null && ParentForm.InvokeRequired)
            {
                // The array is wrapped in an object[] so it reaches UpdateInfoPanel as one
                // argument instead of being spread as the params list; BeginInvoke returns at
                // once.
                infoPanel.BeginInvoke(new Action<InfoRecord[]>(UpdateInfoPanel), new object[] { records });
                return;
            }

            infoPanel.Update(records);
        }

        #endregion Public Members

        #region Public methods

        private void SetSelectedDataId(string dataId)
        {
            if (toolStrip.InvokeRequired)
            {
                toolStrip.Invoke(new Action<string>(SetSelectedDataId), dataId);
                return;
            }

            currentDataId = dataId;
            // The old text must be captured before it is overwritten, because the decorator gets
            // both ids, e.g. "Chart" as previous and the clicked id as new.
            string previousId = ddbDataId.Text;
            string newId = dataId;

            ddbDataId.Text = newId;
            presentationUtils.DecorateDropDownButtonSelectedItem(newId, previousId, ddbDataId);
        }

        public void CloseControl()
        {
            presenter.CloseControl();
            // The presenter is closed first, then the menu items are dropped.
            ddbDataId.DropDownItems.Clear();
        }

        #endregion Public methods

        #region Private methods

        private void ApplyTheme()
        {
            // Replaces the fixed colors set in InitializeComponent with the current theme's
            // colors.
            var theme = themeManager.Theme;

            infoPanel.BackColor = theme.PageBack;
            infoPanel.BackColorBad = theme.InfoPanelBadBack;
            infoPanel.BackColorGood = theme.InfoPanelGoodBack;
            infoPanel.BackColorInfo = theme.InfoPanelNormalBack;
            infoPanel.BackColorVeryBad = theme.InfoPanelVeryBadBack;
            infoPanel.BackColorVeryGood = theme.InfoPanelVeryGoodBack;
            infoPanel.BackColorWarning = theme.InfoPanelWarningBack;

            infoPanel.ForeColor = theme.PageFore;
            infoPanel.ForeColorBad = theme.InfoPanelBadFore;
            infoPanel.ForeColorGood = theme.InfoPanelGoodFore;
            infoPanel.ForeColorInfo = theme.InfoPanelNormalFore;
            infoPanel.ForeColorVeryBad = theme.InfoPanelVeryBadFore;
            infoPanel.ForeColorVeryGood = theme.InfoPanelVeryGoodFore;
            infoPanel.ForeColorWarning = theme.InfoPanelWarningFore;

            BackColor = theme.PageBack;
            ForeColor = theme.PageFore;
        }


        private void ddbDataId_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicking the id already chosen does nothing, so the presenter is not asked to reload
            // the same data.
            if (currentDataId == e.ClickedItem.Text)
                return;

            SelectedDataId = e.ClickedItem.Text;
            // Selecting "Chart" updates the drop-down only; the presenter gets no DataId for it.
            if (SelectedDataId == "Chart")
                return;

            presenter.SelectedIdChanged(new DataId(SelectedDataId));
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (SelectedDataId == "Chart")
                return;

            presenter.ExportDataClicked(new DataId(SelectedDataId));
        }

        #endregion Private methods

        #region Disposing

        /// <summary>
        /// The tool strip's overflow button is handled by DisposeHelper before the container's
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DisposeHelper.DisposeToolStripOverflowButton(toolStrip);
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Disposing

        #region Designer

        IContainer components;
        ToolStrip toolStrip;
        Controls.InfoPanel infoPanel;
        ToolStripDropDownButton ddbDataId;
        ToolStripButton btnExport;

        private void InitializeComponent()
        {
            toolStrip = new System.Windows.Forms.ToolStrip();
            ddbDataId = new System.Windows.Forms.ToolStripDropDownButton();
            btnExport = new System.Windows.Forms.ToolStripButton();
            infoPanel = new ForexStrategyBuilder.Presentation.Controls.InfoPanel();
            toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ddbDataId,
            btnExport});
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new System.Drawing.Size(302, 25);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "toolStrip1";
            // 
            // ddbDataId
            // 
            ddbDataId.Image = ((System.Drawing.Image)(global::ForexStrategyBuilder.Presentation.Properties.Resources.server));
            ddbDataId.ImageTransparentColor = System.Drawing.Color.Magenta;
            ddbDataId.Name = "ddbDataId";
            ddbDataId.Size = new System.Drawing.Size(65, 22);
            ddbDataId.Text = "Chart";
            ddbDataId.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(ddbDataId_DropDownItemClicked);
            // 
            // btnExport
            // 
            btnExport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnExport.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.export_data;
            btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(23, 22);
            btnExport.Text = "Export data to CSV file.";
            btnExport.Click += new System.EventHandler(btnExport_Click);
            // 
            // infoPanel
            // 
            infoPanel.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            infoPanel.BackColorBad = System.Drawing.Color.FromArgb(243, 213, 189);
            infoPanel.BackColorGood = System.Drawing.Color.FromArgb(199, 225, 186);
            infoPanel.BackColorVeryBad = System.Drawing.Color.FromArgb(228, 77, 46);
            infoPanel.BackColorVeryGood = System.Drawing.Color.FromArgb(98, 139, 97);
            infoPanel.BackColorWarning = System.Drawing.Color.FromArgb(249, 214, 84);
            infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            infoPanel.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
            infoPanel.ForeColorBad = System.Drawing.Color.FromArgb(0, 0, 0);
            infoPanel.ForeColorGood = System.Drawing.Color.FromArgb(0, 0, 0);
            infoPanel.ForeColorVeryBad = System.Drawing.Color.FromArgb(0, 0, 0);
            infoPanel.ForeColorVeryGood = System.Drawing.Color.FromArgb(0, 0, 0);
            infoPanel.ForeColorWarning = System.Drawing.Color.FromArgb(0, 0, 0);
            infoPanel.Location = new System.Drawing.Point(0, 25);
            infoPanel.Name = "infoPanel";
            infoPanel.Size = new System.Drawing.Size(302, 232);
            infoPanel.TabIndex = 1;
            infoPanel.Text = "infoPanel";
            // 
            // MarketDataStatsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(infoPanel);
            this.Controls.Add(toolStrip);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "MarketDataStatsPanel";
            this.Size = new System.Drawing.Size(302, 257);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer

        #region IView implementation
        /// <summary>
        /// Explicit interface member that forwards to the control's own Parent.
        /// </summary>
        Control IMarketDataStatsPanel.Parent {
            get { return Parent; }
            set { Parent = value; }
        }
        #endregion

    }
}
