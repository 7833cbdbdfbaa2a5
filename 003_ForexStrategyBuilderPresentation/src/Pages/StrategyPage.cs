/*
 * Hosts one sub-page control at a time in a content panel beside a side tab bar whose tabs depend
 * on a Builder/Trader drop-down. Every tab change, mode switch and close is reported to the
 * injected presenter, with StrategyName passed as the page data on tab changes. ActivatePage fills
 * the tabs, applies the theme and hands the presenter its view before the tab-bar handlers are
 * attached, and OnClosing detaches them. The two enable setters re-post themselves to the UI
 * thread when called from another thread.
 */
namespace ForexStrategyBuilder.Presentation.Pages
{
	using ForexStrategyBuilder.Infrastructure;
	using ForexStrategyBuilder.Infrastructure.Entities;
	using ForexStrategyBuilder.Infrastructure.Enums;
	using ForexStrategyBuilder.Presentation;
	using ForexStrategyBuilder.Presentation.Controls;
	using ForexStrategyBuilder.Presentation.Entities;
	using ForexStrategyBuilder.Presentation.Events;
	using ForexStrategyBuilder.Presentation.Helpers;
	using ForexStrategyBuilder.Presentation.Interfaces;
	using ForexStrategyBuilder.Presentation.Properties;
	using ForexStrategyBuilder.Presentation.Utilis;
	using Unity;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A page with tabs for Editor, Generator, Optimizer, Overview, Balance Chart, Journal...
	/// </summary>
	public sealed class StrategyPage : BasePage, IContainerPage, IStrategyPage
	{
		// Controls
		private IContainer components;
		private SideTabBar sideBar;
		private Panel pnlContent;
		private Panel pnlLeft;
		private ToolStrip toolStripSideBar;
		private ToolStripDropDownButton ddbBuilderTrader;
		private ToolStripMenuItem builderToolStripMenuItem;
		private ToolStripMenuItem traderToolStripMenuItem;

		// Member variables
		readonly IStrategyPagePresenter presenter;

		// Holds the strategy name
		private string strategyName;
		/// <summary>
		/// Starts true to match the designer's "Builder" button text, so the first IsBuilderMode =
		/// true is a no-op.
		/// </summary>
		private bool isBuilderMode = true;

		// Returns the strategy name
		public string StrategyName
		{
			get { return strategyName; }
			set { strategyName = value; }
		}

		// Sets and Gets the Panel content
		public object Content
		{
			// Returns the first control in the panel, or null when the panel is empty.
			get { return pnlContent.Controls.Count > 0 ? pnlContent.Controls[0] : null; }
			set
			{
				// Each previous sub-page is disposed before removal, so a replaced control cannot
				// be shown again.
				foreach (Control control in pnlContent.Controls)
					control.Dispose();

				pnlContent.Controls.Clear();
				pnlContent.PerformLayout();

				// Null leaves the panel empty, so the getter then returns null.
				if (value == null) return;

				SuspendLayout();

				// A value that is not a Control throws InvalidCastException here, after the old
				// content is already gone.
				Control control2 = (Control) value;
				TranslateControl(control2);
				control2.ClientSize = pnlContent.ClientSize;
				control2.Dock = DockStyle.Fill;
				pnlContent.Controls.Add(control2);

				ResumeLayout();
			}
		}

		public StrategyPage()
		{
			InitializeComponent();
		}

		public StrategyPage(IStrategyPagePresenter presenter) : this()
		{
			if (presenter == null) throw new ArgumentNullException("presenter");
			this.presenter = presenter;
			PageName = "Strategy Page";
			RegionName = "CentralRegion";
			IsSavable = true;
			IsContainer = true;
		}

		public void SetBuilderTraderSwitchEnabled(bool value)
		{
			// BeginInvoke queues the call on the UI thread and returns at once, so the change is
			// not yet visible when this method returns.
			if (InvokeRequired)
			{
				BeginInvoke(new Action<bool>(SetBuilderTraderSwitchEnabled), value);
				return;
			}
			ddbBuilderTrader.Enabled = value;
		}

		public bool GetBuilderTraderSwitchEnabled()
		{
			return ddbBuilderTrader.Enabled;
		}

		public void SetSideBarEnabled(bool value)
        {
			if (sideBar.InvokeRequired)
			{
				sideBar.BeginInvoke(new Action<bool>(SetSideBarEnabled), value);
				return;
			}

			sideBar.Enabled = value;

			// Enabling resets the active-tab colours to the theme, which also removes any busy
			// colour set by SetSideBarBusyFlag.
			if (value == false)
				return;

            sideBar.ActiveTabBackColor = Theme.SideBarActiveBack;
            sideBar.ActiveTabForeColor = Theme.SideBarActiveFore;
		}

		public void SetActivePage(string knownPageName, object pageDto)
		{
			presenter.SubPageChanged(knownPageName, pageDto);
		}

		// The Names of the tabs
		public string[] SideBarItems
		{
			get { return sideBar.TabItems; }
		}

		// Returns the Name of the sub-page
		public override string SubPageName
		{
			get { return sideBar.ActiveItem; }
			set { sideBar.ActiveItem = value; }
		}

		public bool IsBuilderMode
		{
			// Reads the button label rather than the field, so it reports whatever text the button
			// shows.
			get { return ddbBuilderTrader.Text == "Builder"; }
			set
			{
				// Choosing the current mode again does not rebuild the tabs or notify the
				// presenter.
				if (isBuilderMode == value) return;

				isBuilderMode = value;
				ddbBuilderTrader.Text = value ? "Builder" : "Trader";
				ddbBuilderTrader.Image = value ? Resources.builder : Resources.trader;

				if (value)
				{
					InitializeBuilderTabs();
				}
				else
				{
					InitializeTraderTabs();
				}

				// Selects the first entry of TabItems and reports it to the presenter, passing
				// StrategyName as the page data.
				sideBar.ActiveItem = sideBar.TabItems[0];
				sideBar.Invalidate();
				presenter.SubPageChanged(sideBar.ActiveItem, StrategyName);

                // The mode change is only reported once a strategy name has been set.
                if (!string.IsNullOrEmpty(StrategyName))
                    presenter.BuilderTraderModeChanged();
			}
		}

		public void SetSideBarBusyFlag(BusyStatus busyStatus)
		{
			// Building, Calculating and Optimizing share one colour and Trading has another; any
			// other status leaves the colour unchanged.
			if (busyStatus == BusyStatus.Building || busyStatus == BusyStatus.Calculating || busyStatus == BusyStatus.Optimizing)
				sideBar.ActiveTabBackColor = Theme.MainTabControlActiveBuildingBack;

			if (busyStatus == BusyStatus.Trading)
				sideBar.ActiveTabBackColor = Theme.MainTabControlActiveTradingBack;
		}

		/// <summary>
		/// Sets up the tabs, the theme and the presenter's view
		/// </summary>
		public override void ActivatePage(object pageDto)
		{
			pnlLeft.Width = (DpiHelper.FixWidth(pnlLeft.Width));
			// On the first activation this setter returns early because the field is already true,
			// so the builder tabs are filled explicitly below.
			IsBuilderMode = true;
			InitializeBuilderTabs();
			sideBar.ActiveItem = sideBar.TabItems[0];
			SetTheme();

			presenter.SetView(this);

			// Called last, so the initial tab selection above happens before
			// sideBar_ActiveTabChanged is subscribed.
			InitializeHandlers();
		}

		private void InitializeHandlers()
        {
			sideBar.ActiveTabChanged += sideBar_ActiveTabChanged;
			sideBar.Click += sideBar_Click;
			sideBar.Padding = new Padding(10, 5, 0, 0);
		}

		private void InitializeBuilderTabs()
		{
			sideBar.ClearItems();
			// The first argument is the fixed tab name, the second its text from Tm.T; AddLabel
			// entries are group headings.
			sideBar.AddTab("Editor", Tm.T("Navigation", "Editor"));
			sideBar.AddTab("Generator", Tm.T("Navigation", "Generator"));
			sideBar.AddTab("Optimizer", Tm.T("Navigation", "Optimizer"));
			sideBar.AddLabel("Review", Tm.T("Navigation", "Review"));
			sideBar.AddTab("Overview", Tm.T("Navigation", "Overview"));
			sideBar.AddTab("Balance Chart", Tm.T("Navigation", "Balance Chart"));
			sideBar.AddTab("Indicator Chart", Tm.T("Navigation", "Indicator Chart"));
			sideBar.AddTab("Journal", Tm.T("Navigation", "Journal"));
			sideBar.AddTab("Bar Explorer", Tm.T("Navigation", "Bar Explorer"));
			sideBar.AddLabel("Analysis", Tm.T("Navigation", "Analysis"));
			sideBar.AddTab("Comparator", Tm.T("Navigation", "Comparator"));
			sideBar.AddTab("Multi Markets", Tm.T("Navigation", "Multi Markets"));
			sideBar.AddTab("Monte Carlo", Tm.T("Navigation", "Monte Carlo"));
		}

		private void InitializeTraderTabs()
		{
			sideBar.ClearItems();
			// Trader tabs are added without translated text.
			sideBar.AddTab("Auto Trader");
			sideBar.AddTab("Market Chart");
		}

        private void sideBar_Click(object sender, EventArgs e)
		{
			// Expects Content to hold a control; with an empty panel Controls[0] throws.
			pnlContent.Controls[0].Focus();
		}

		private void sideBar_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
		{
			// Focus is set after the presenter call, so it goes to whatever control the panel
			// holds by then.
			presenter.SubPageChanged(e.NewTabName, StrategyName);
			pnlContent.Controls[0].Focus();
		}

		protected override void SetTheme()
		{
			// The base theme is applied first so the side-bar colours below take precedence.
			base.SetTheme();
			pnlLeft.BackColor = Theme.SideBarBack;
			ddbBuilderTrader.BackColor = Theme.PageBack;
			toolStripSideBar.BackColor = Theme.SideBarBack;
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

		///<summary>
		/// Removes the event connections and notifies the presenter.
		///</summary>
		public override void OnClosing()
		{
			// Mirrors InitializeHandlers, then lets the presenter release its own state.
			sideBar.ActiveTabChanged -= sideBar_ActiveTabChanged;
			sideBar.Click -= sideBar_Click;
			presenter.OnPageClosing();
		}

		private void pnlLeft_Resize(object sender, EventArgs e)
		{
			// The strip is 10 px wider and starts at x = -5, so it overhangs 5 px on each side; a
			// 123 px panel gives a 133 px strip.
			toolStripSideBar.Width = pnlLeft.Width + 10;
			toolStripSideBar.Location = new Point(-5, 3);
			ddbBuilderTrader.Margin = new Padding(8, 1, 0, 0);
			// Mono adds 9 to the button's width for its drop-down arrow, which leaves it 6 narrower than the panel.
			ddbBuilderTrader.Width = pnlLeft.Width - 15;

			// The side bar overlaps the strip's bottom by one pixel; with the strip at y 3 and 25
			// px high (bottom 28) and a 355 px panel, it sits at y 27 with height 328.
			sideBar.Width = pnlLeft.Width;
			sideBar.Height = pnlLeft.Height - toolStripSideBar.Bottom + 1;
			sideBar.Location = new Point(0, (toolStripSideBar.Bottom - 1));
		}

		private void ddbBuilderTrader_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Any clicked item whose text is not "Builder" switches to Trader mode.
			IsBuilderMode = e.ClickedItem.Text == "Builder";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches the handler the designer code attached in InitializeComponent.
				ddbBuilderTrader.DropDownItemClicked -= ddbBuilderTrader_DropDownItemClicked;

				DisposeHelper.DisposeToolStripOverflowButton(toolStripSideBar);
			}

			if (disposing && (components != null))
				components.Dispose();
			
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			sideBar = new ForexStrategyBuilder.Presentation.Controls.SideTabBar();
			pnlContent = new System.Windows.Forms.Panel();
			pnlLeft = new System.Windows.Forms.Panel();
			toolStripSideBar = new System.Windows.Forms.ToolStrip();
			ddbBuilderTrader = new System.Windows.Forms.ToolStripDropDownButton();
			builderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			traderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			pnlLeft.SuspendLayout();
			toolStripSideBar.SuspendLayout();
			SuspendLayout();
			// 
			// sideBar
			// 
			sideBar.ActiveItem = null;
			sideBar.ActiveTabBackColor = System.Drawing.Color.FromArgb(28, 151, 234);
			sideBar.ActiveTabForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
			sideBar.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
			sideBar.DisabledForeColor = System.Drawing.Color.FromArgb(85, 85, 85);
			sideBar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			sideBar.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
			sideBar.HoverTabBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			sideBar.HoverTabForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
			sideBar.LabelForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
			sideBar.Location = new System.Drawing.Point(3, 32);
			sideBar.Name = "sideBar";
			sideBar.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			sideBar.PageBackColor = System.Drawing.Color.FromArgb(246, 246, 246);
			sideBar.Size = new System.Drawing.Size(117, 320);
			sideBar.TabIndex = 3;
			sideBar.TabStop = false;
			// 
			// pnlContent
			// 
			pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlContent.Location = new System.Drawing.Point(123, 0);
			pnlContent.Name = "pnlContent";
			pnlContent.Size = new System.Drawing.Size(631, 355);
			pnlContent.TabIndex = 4;
			// 
			// pnlLeft
			// 
			pnlLeft.BackColor = System.Drawing.Color.DimGray;
			pnlLeft.Controls.Add(this.sideBar);
			pnlLeft.Controls.Add(this.toolStripSideBar);
			pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			pnlLeft.Location = new System.Drawing.Point(0, 0);
			pnlLeft.Name = "pnlLeft";
			pnlLeft.Size = new System.Drawing.Size(123, 355);
			pnlLeft.TabIndex = 6;
			pnlLeft.Resize += new System.EventHandler(pnlLeft_Resize);
			// 
			// toolStripSideBar
			// 
			toolStripSideBar.AutoSize = false;
			toolStripSideBar.BackColor = System.Drawing.SystemColors.MenuBar;
			toolStripSideBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			toolStripSideBar.CanOverflow = false;
			toolStripSideBar.Dock = System.Windows.Forms.DockStyle.None;
			toolStripSideBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStripSideBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						 this.ddbBuilderTrader});
			toolStripSideBar.Location = new System.Drawing.Point(0, 0);
			toolStripSideBar.Name = "toolStripSideBar";
			toolStripSideBar.Size = new System.Drawing.Size(123, 25);
			toolStripSideBar.TabIndex = 4;
			// 
			// ddbBuilderTrader
			// 
			ddbBuilderTrader.AutoSize = false;
			ddbBuilderTrader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																								 this.builderToolStripMenuItem,
																								 this.traderToolStripMenuItem});
			ddbBuilderTrader.Image = Resources.builder;
			ddbBuilderTrader.ImageTransparentColor = System.Drawing.Color.Magenta;
			ddbBuilderTrader.Name = "ddbBuilderTrader";
			ddbBuilderTrader.Size = new System.Drawing.Size(100, 22);
			ddbBuilderTrader.Text = "Builder";
			ddbBuilderTrader.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(ddbBuilderTrader_DropDownItemClicked);
			// 
			// builderToolStripMenuItem
			// 
			builderToolStripMenuItem.Image = Resources.builder;
			builderToolStripMenuItem.Name = "builderToolStripMenuItem";
			builderToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
			builderToolStripMenuItem.Text = "Builder";
			// 
			// traderToolStripMenuItem
			// 
			traderToolStripMenuItem.Image = Resources.trader;
			traderToolStripMenuItem.Name = "traderToolStripMenuItem";
			traderToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
			traderToolStripMenuItem.Text = "Trader";
			// 
			// StrategyPage
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			BackColor = System.Drawing.SystemColors.ControlLightLight;
			Controls.Add(pnlContent);
			Controls.Add(pnlLeft);
			Name = "StrategyPage";
			Size = new System.Drawing.Size(754, 355);
			pnlLeft.ResumeLayout(false);
			toolStripSideBar.ResumeLayout(false);
			toolStripSideBar.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
	}
}
