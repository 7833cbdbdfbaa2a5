using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// A page that hosts sub pages and switches them by a side bar.
    /// </summary>
    public class ContainerPage : BasePage, IContainerPage
    {
        #region Private variables

        private IContainerPagePresenter presenter;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ContainerPage()
        {
            InitializeComponent();
            IsSavable = false;
            IsContainer = true;
        }

        #endregion

        /// <summary>
        /// Sets the presenter of the container.
        /// </summary>
        protected void SetPresenter(IContainerPagePresenter containerPresenter)
        {
            if (containerPresenter == null)
                throw new ArgumentNullException("containerPresenter");

            presenter = containerPresenter;
        }

        /// <summary>
        /// Gets or sets the hosted sub page.
        /// </summary>
        public object Content
        {
            get
            {
                if (pnlContent.Controls.Count <= 0)
                    return null;
                return pnlContent.Controls[0];
            }
            set
            {
                // Every hosted control is disposed before the panel is cleared, so a replaced sub
                // page cannot be reused after a new Content is set.
                foreach (Control control in pnlContent.Controls)
                    control.Dispose();
                pnlContent.Controls.Clear();
                pnlContent.PerformLayout();

                // A null value leaves the panel empty, and the getter then returns null.
                if (value == null)
                    return;

                SuspendLayout();
                // A non-null value must be a Control, or the cast throws InvalidCastException
                // after the old content has already been disposed.
                var content = (Control)value;
                // The content is translated before it is added, so it shows the translated text
                // from its first layout.
                TranslateControl(content);
                // The size is matched to the panel before docking, so the page lays out at its
                // final size rather than its designer size.
                content.ClientSize = pnlContent.ClientSize;
                content.Dock = DockStyle.Fill;
                pnlContent.Controls.Add(content);
                ResumeLayout();
            }
        }

        /// <summary>
        /// Activates a sub page.
        /// </summary>
        public void SetActivePage(string knownPageName, object pageDto)
        {
            // The presenter chooses and builds the sub page, and pageDto is passed through to it
            // unchanged.
            presenter.SubPageChanged(knownPageName, pageDto);
        }

        /// <summary>
        /// Gets the side bar.
        /// </summary>
        protected SideTabBar SideBar
        {
            get { return sideBar; }
        }

        /// <summary>
        /// Adds a translated label to the side bar.
        /// </summary>
        protected void SideBarAddLabel(string name)
        {
            sideBar.AddLabel(name, Tm.T("Navigation", name));
        }

        /// <summary>
        /// Adds a translated tab to the side bar.
        /// </summary>
        protected void SideBarAddTab(string name)
        {
            sideBar.AddTab(name, Tm.T("Navigation", name));
        }

        /// <summary>
        /// Gets the tab items of the side bar.
        /// </summary>
        public string[] SideBarItems
        {
            get { return sideBar.TabItems; }
        }

        /// <summary>
        /// Gets or sets the active sub page name.
        /// </summary>
        public override string SubPageName
        {
            get { return sideBar.ActiveItem; }
            set { sideBar.ActiveItem = value; }
        }

        /// <summary>
        /// Enables or disables the side bar.
        /// </summary>
        public void SetSideBarEnabled(bool value)
        {
            // The flag may be set from a worker thread, so the call is posted back to the side
            // bar's UI thread.
            if (sideBar.InvokeRequired)
            {
                sideBar.BeginInvoke((Action<bool>)SetSideBarEnabled, new object[] { value });
                return;
            }

            sideBar.Enabled = value;
            // Disabling leaves the tab colors as they are, so a busy color stays visible while the
            // bar is off.
            if (!value)
                return;

            // Re-enabling puts back the normal active colors and overrides any busy color set by
            // SetSideBarBusyFlag.
            sideBar.ActiveTabBackColor = Theme.SideBarActiveBack;
            sideBar.ActiveTabForeColor = Theme.SideBarActiveFore;
        }

        /// <summary>
        /// Colors the active tab according to the busy status.
        /// </summary>
        public void SetSideBarBusyFlag(BusyStatus busyStatus)
        {
            // Building and trading use different active-tab colors, and any other status leaves
            // the color unchanged.
            if (busyStatus == BusyStatus.Optimizing ||
                busyStatus == BusyStatus.MultipleBacktest ||
                busyStatus == BusyStatus.Generating)
                sideBar.ActiveTabBackColor = Theme.MainTabControlActiveBuildingBack;

            if (busyStatus == BusyStatus.Trading)
                sideBar.ActiveTabBackColor = Theme.MainTabControlActiveTradingBack;
        }

        /// <summary>
        /// Overrides the ActivatePage entry
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            // The side bar is filled before the theme is applied and the view is handed to the
            // presenter. The presenter can then activate a tab that already exists.
            InitializeSideBar();
            SetTheme();
            presenter.SetView(this);
        }

        /// <summary>
        /// Fills the side bar.
        /// </summary>
        protected virtual void InitializeSideBar()
        {
        }

        /// <summary>
        /// Moves the focus to the content.
        /// </summary>
        protected void SideBarClick(object sender, EventArgs e)
        {
            // This assumes a sub page is hosted; with an empty panel, Controls[0] throws.
            pnlContent.Controls[0].Focus();
        }

        /// <summary>
        /// Changes the sub page.
        /// </summary>
        protected void SideBar_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            // Passing null as the page data lets the presenter pick the defaults for a tab chosen
            // by the user.
            presenter.SubPageChanged(e.NewTabName, null);
            pnlContent.Controls[0].Focus();
        }

        /// <summary>
        /// Sets the theme colors and fonts
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            sideBar.BackColor = Theme.SideBarBack;
            sideBar.ForeColor = Theme.SideBarFore;
            sideBar.ActiveTabBackColor = Theme.SideBarActiveBack;
            sideBar.ActiveTabForeColor = Theme.SideBarActiveFore;
            sideBar.HoverTabBackColor = Theme.SideBarHoverBack;
            sideBar.HoverTabForeColor = Theme.SideBarHoverFore;
            sideBar.LabelForeColor = Theme.SideBarLabelFore;
            sideBar.PageBackColor = Theme.PageBack;
            sideBar.DisabledForeColor = Theme.SideBarDisabledFore;
        }

        /// <summary>
        /// Overrides the OnClosing entry.
        /// </summary>
        public override void OnClosing()
        {
            // Handlers added in InitializeSideBar are removed here, so a later activation does not
            // subscribe them twice.
            sideBar.ActiveTabChanged -= SideBar_ActiveTabChanged;
            sideBar.Click -= SideBarClick;
            presenter.OnPageClosing();
        }

        #region Disposable

        /// <summary>
        /// Releases the unmanaged resources used by the ContainerPage and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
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
            this.pnlContent = new System.Windows.Forms.Panel();
            this.sideBar = new ForexStrategyBuilder.Presentation.Controls.SideTabBar();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(128, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(437, 358);
            this.pnlContent.TabIndex = 6;
            // 
            // sideBar
            // 
            this.sideBar.ActiveItem = null;
            this.sideBar.ActiveTabBackColor = System.Drawing.Color.FromArgb(28, 151, 234);
            this.sideBar.ActiveTabForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.sideBar.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.sideBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.sideBar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sideBar.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.sideBar.HoverTabBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.sideBar.HoverTabForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.sideBar.LabelForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.sideBar.Location = new System.Drawing.Point(0, 0);
            this.sideBar.Name = "sideBar";
            this.sideBar.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.sideBar.PageBackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.sideBar.Size = new System.Drawing.Size(128, 358);
            this.sideBar.TabIndex = 5;
            this.sideBar.TabStop = false;
            // 
            // ContainerPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.sideBar);
            this.Name = "RepoPage";
            this.Size = new System.Drawing.Size(565, 358);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Panel pnlContent;
        private SideTabBar sideBar;
        #endregion
    }
}
