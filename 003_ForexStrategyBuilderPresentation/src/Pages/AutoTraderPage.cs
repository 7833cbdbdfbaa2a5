/*
 * A WinForms page for automated trading that connects user actions to an IAutoTraderPresenter and
 * shows what the presenter reports back. The left panel holds the strategy layout and two dialogs
 * that take turns being visible. The centre holds a list of ConnectionRecordPanel rows keyed by
 * ConnectionId, with one row marked active, above tabs for the injected status, order and data
 * panels. The right side has tabs for feed, market and account info. Many presenter-facing methods
 * move their work to the UI thread with Invoke or BeginInvoke before touching controls, and
 * ActivatePage must run before the info panels exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
namespace ForexStrategyBuilder.Presentation.Pages
{
	public sealed class AutoTraderPage : BasePage, IAutoTraderPage
	{
		/// <summary>
		/// The three info panels are created in InitializeInformationTabPage, not in
		/// InitializeComponent, so they stay null until ActivatePage has run and the Update*Info
		/// methods fail before then.
		/// </summary>
		private InfoPanel accountInfoPanel;

		private InfoPanel marketInfoPanel;

		private InfoPanel feedInfoPanel;

		/// <summary>
		/// Cached copy returned by the StrategyName getter; the setter also pushes the value to
		/// four child views.
		/// </summary>
		private string strategyName;

		/// <summary>
		/// The injected collaborators are assigned only by the eight-argument constructor; the
		/// parameterless one leaves them all null.
		/// </summary>
		private readonly IStrategyDescriptionDialog descriptionDialog;

		private readonly IMarketDataStatsPanel marketDataStatsPanel;

		private readonly ITraderOrderPanel orderPanel;

		private readonly IPaintService paintService;

		private readonly IAutoTraderPresenter presenter;

		private readonly IConnectionStatusPanel statusPanel;

		private readonly IStrategyLayout strategyLayout;

		private readonly ITraderSettingsDialog tradeSettingsDialog;

		/// <summary>
		/// Gates tbxConnectionId_TextChanged so text changes made by code are not reported to the
		/// presenter.
		/// </summary>
		private bool isReportChanges;

		/// <summary>
		/// Owns errorProvider, which is created with this container, and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		private ToolStrip toolStripTradeControl;

		private VerticalSplitter splitter1;

		private Panel pnlLeftBase;

		private VerticalSplitter splitter2;

		private Panel pnlCentralBase;

		private GroupSeparator sepConnections;

		private ErrorProvider errorProvider;

		/// <summary>
		/// Every control added here is a ConnectionRecordPanel; the loops and the LINQ query below
		/// cast each entry to that type, so any other control would throw.
		/// </summary>
		private ScrollFlowPanel pnlIndex;

		private Panel pnlCentralUpper;

		private HorizontalSplitter hrzSplitterCentral;

		private ToolStripButton btnDescription;

		private ToolStripButton btnZoomIn;

		private ToolStripButton btnZoomOut;

		private FsbTabControl tabControlRight;

		private ToolStripButton btnSettings;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripSeparator toolStripSeparator2;

		private FsbTabControl tabControlCentral;

		private ToolStripLabel lblConnectionId;

		private ToolStripTextBox tbxConnectionId;

		private ToolStripButton btnConnectionAdd;

		private ToolStripButton btnHelpConnect;

		/// <summary>
		/// Outside code can only set this value; ClearConnectionId switches it off and on around
		/// its own text change.
		/// </summary>
		public bool IsReportChanges
		{
			private get
			{
				return this.isReportChanges;
			}
			set
			{
				this.isReportChanges = value;
			}
		}

		public string StrategyName
		{
			get
			{
				return this.strategyName;
			}
			set
			{
				// The name goes to the status panel, order panel, data stats panel and description
				// dialog so all four show the same strategy.
				this.strategyName = value;
				this.statusPanel.StrategyName = value;
				this.orderPanel.StrategyName = value;
				this.marketDataStatsPanel.StrategyName = value;
				this.descriptionDialog.StrategyName = value;
			}
		}

		/// <summary>
		/// Delegates to the strategy layout; the zoom handlers read it after the presenter has
		/// changed the zoom.
		/// </summary>
		public SlotSize SlotSize
		{
			get
			{
				return this.strategyLayout.SlotSize;
			}
			set
			{
				this.strategyLayout.SlotSize = value;
			}
		}

		/// <summary>
		/// Write-only; the cast throws if the container page is not an IStrategyPage.
		/// </summary>
		public bool SideBarEnabled
		{
			set
			{
				((IStrategyPage)this.ContainerPage).SetSideBarEnabled(value);
			}
		}

		/// <summary>
		/// Setting this raises the textbox's TextChanged event, which reaches the presenter while
		/// IsReportChanges is true.
		/// </summary>
		public string ConnectionId
		{
			get
			{
				return this.tbxConnectionId.Text;
			}
			set
			{
				this.tbxConnectionId.Text = value;
			}
		}

		/// <summary>
		/// Builds only the designer controls; every injected field stays null.
		/// </summary>
		public AutoTraderPage()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so all designer controls exist before
		/// the arguments are checked and stored.
		/// </summary>
		public AutoTraderPage(IAutoTraderPresenter presenter, IStrategyLayout strategyLayout, IStrategyDescriptionDialog descriptionDialog, ITraderSettingsDialog strategyTradeSettings, IMarketDataStatsPanel marketDataStatsPanel, IConnectionStatusPanel statusPanel, ITraderOrderPanel orderPanel, IPaintService paintService) : this()
		{
			if (presenter == null)
			{
				throw new ArgumentException("presenter");
			}
			if (strategyLayout == null)
			{
				throw new ArgumentNullException("strategyLayout");
			}
			if (descriptionDialog == null)
			{
				throw new ArgumentNullException("descriptionDialog");
			}
			if (strategyTradeSettings == null)
			{
				throw new ArgumentNullException("strategyTradeSettings");
			}
			if (marketDataStatsPanel == null)
			{
				throw new ArgumentNullException("marketDataStatsPanel");
			}
			if (statusPanel == null)
			{
				throw new ArgumentNullException("statusPanel");
			}
			if (orderPanel == null)
			{
				throw new ArgumentNullException("orderPanel");
			}
			if (paintService == null)
			{
				throw new ArgumentNullException("paintService");
			}
			this.presenter = presenter;
			this.strategyLayout = strategyLayout;
			this.descriptionDialog = descriptionDialog;
			this.tradeSettingsDialog = strategyTradeSettings;
			this.marketDataStatsPanel = marketDataStatsPanel;
			this.statusPanel = statusPanel;
			this.orderPanel = orderPanel;
			this.paintService = paintService;
			this.PageName = "Auto Trader";
			this.RegionName = "Strategy Page";
		}

		/// <summary>
		/// Marshals synchronously to the layout's thread, then turns off the tooltip panel, padlock
		/// and add/remove slot buttons before the rebuild, and suspends mouse hover after it.
		/// </summary>
		public void SetStrategyLayout(IStrategy strategy)
		{
			Control control = (Control)this.strategyLayout;
			if (control.InvokeRequired)
			{
				object[] arg = new object[]
				{
					strategy
				};
				control.Invoke(new Action<IStrategy>(this.SetStrategyLayout), arg);
			}
			else
			{
				this.strategyLayout.ShowToolTipPanel = false;
				this.strategyLayout.ShowPadlockImg = false;
				this.strategyLayout.ShowRemoveSlotButtons = false;
				this.strategyLayout.ShowAddSlotButtons = false;
				this.strategyLayout.RebuildStrategyControls(strategy);
				this.strategyLayout.SuspendMouseHoverActivities();
			}
		}

		/// <summary>
		/// Rebuilds with whatever Show flags are already set, normally those set by
		/// SetStrategyLayout, then suspends hover again.
		/// </summary>
		public void RebuildStrategyControls(IStrategy strategy)
		{
			Control control = (Control)this.strategyLayout;
			if (control.InvokeRequired)
			{
				object[] arg = new object[]
				{
					strategy
				};
				control.Invoke(new Action<IStrategy>(this.RebuildStrategyControls), arg);
			}
			else
			{
				this.strategyLayout.RebuildStrategyControls(strategy);
				this.strategyLayout.SuspendMouseHoverActivities();
			}
		}

		/// <summary>
		/// Uses BeginInvoke, so a caller on another thread queues the update and returns without
		/// waiting. When feedInfo.IsSet is false the panel gets null, and a null feedInfo would
		/// throw on IsSet.
		/// </summary>
		public void UpdateFeedInfo(FeedInfo feedInfo)
		{
			if (this.feedInfoPanel.InvokeRequired)
			{
				object[] args = new object[]
				{
					feedInfo
				};
				this.feedInfoPanel.BeginInvoke(new Action<FeedInfo>(this.UpdateFeedInfo), args);
			}
			else
			{
				InfoRecord[] infoPanelDto = null;
				if (feedInfo.IsSet)
				{
					infoPanelDto = feedInfo.GetInfoPanelDto();
				}
				this.feedInfoPanel.Update(infoPanelDto);
			}
		}

		/// <summary>
		/// Checks the page's own InvokeRequired but posts asynchronously through marketInfoPanel.
		/// </summary>
		public void UpdateMarketInfo(InfoRecord[] infoRecords)
		{
			if (base.InvokeRequired)
			{
				object[] args = new object[]
				{
					infoRecords
				};
				this.marketInfoPanel.BeginInvoke(new Action<InfoRecord[]>(this.UpdateMarketInfo), args);
			}
			else
			{
				this.marketInfoPanel.Update(infoRecords);
			}
		}

		/// <summary>
		/// Same asynchronous pattern as UpdateMarketInfo, for the account panel.
		/// </summary>
		public void UpdateAccountInfo(InfoRecord[] infoRecords)
		{
			if (base.InvokeRequired)
			{
				object[] args = new object[]
				{
					infoRecords
				};
				this.accountInfoPanel.BeginInvoke(new Action<InfoRecord[]>(this.UpdateAccountInfo), args);
			}
			else
			{
				this.accountInfoPanel.Update(infoRecords);
			}
		}

		/// <summary>
		/// Invokes synchronously on the page's thread, then locks the builder/trader switch on the
		/// container page.
		/// </summary>
		public void DisableBuilderMode()
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new Action(this.DisableBuilderMode));
			}
			else
			{
				((IStrategyPage)base.ContainerPage).SetBuilderTraderSwitchEnabled(false);
			}
		}

		/// <summary>
		/// Mirror of DisableBuilderMode that re-enables the switch.
		/// </summary>
		public void EnableBuilderMode()
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new Action(this.EnableBuilderMode));
			}
			else
			{
				((IStrategyPage)base.ContainerPage).SetBuilderTraderSwitchEnabled(true);
			}
		}

		/// <summary>
		/// Invoke returns object, so the result is cast back to int[]. Ids come out in panel order,
		/// and the array is empty when no records exist.
		/// </summary>
		public int[] GetConnections()
		{
			if (this.pnlIndex.InvokeRequired)
			{
				return (int[])this.pnlIndex.Invoke(new Func<int[]>(this.GetConnections));
			}
			return (from panel in this.pnlIndex.FlowPanelControls.Cast<ConnectionRecordPanel>()
			select panel.ConnectionId).ToArray<int>();
		}

		public void SetTradeSettings(StrategyTradeSettings settings)
		{
			this.tradeSettingsDialog.SetSettings(settings);
		}

		/// <summary>
		/// The add button is always disabled. It is hidden when a message is given and stays
		/// visible but disabled when the message is empty. An empty message clears the error icon.
		/// </summary>
		public void SetConnectionIdError(string errorMessage)
		{
			this.btnConnectionAdd.Enabled = false;
			this.btnConnectionAdd.Visible = string.IsNullOrEmpty(errorMessage);
			this.errorProvider.SetError(this.tbxConnectionId.Control, errorMessage);
		}

		/// <summary>
		/// Clears the error by setting an empty message and makes the add button usable again.
		/// </summary>
		public void SetConnectionIdValid()
		{
			this.btnConnectionAdd.Enabled = true;
			this.btnConnectionAdd.Visible = true;
			this.errorProvider.SetError(this.tbxConnectionId.Control, string.Empty);
		}

		/// <summary>
		/// Reporting is off while the text is cleared so the presenter is not told about the empty
		/// value. Afterwards it is set to true, not back to its previous value.
		/// </summary>
		public void ClearConnectionId()
		{
			this.IsReportChanges = false;
			this.tbxConnectionId.Text = string.Empty;
			this.btnConnectionAdd.Enabled = false;
			this.IsReportChanges = true;
		}

		/// <summary>
		/// Marshals synchronously to pnlIndex's thread. The new panel starts with IsActive true,
		/// but other panels are not deactivated and the presenter is not told; only
		/// SetActiveConnection does that.
		/// </summary>
		public void AddConnectionRecord(ConnectionRecordDto dto)
		{
			if (this.pnlIndex.InvokeRequired)
			{
				object[] args = new object[]
				{
					dto
				};
				this.pnlIndex.Invoke(new Action<ConnectionRecordDto>(this.AddConnectionRecord), args);
			}
			else
			{
				ConnectionRecordPanel connectionRecordPanel = new ConnectionRecordPanel
				{
					ConnectionId = dto.ConnectionId,
					BackColor = Theme.PanelBack,
					ForeColor = Theme.PanelFore,
					PanelBorderColor = Theme.PanelBorder,
					PanelHoverColor = Theme.PanelHover,
					PanelActiveBackColor = Theme.PanelActiveBack,
					PanelActiveForeColor = Theme.PanelActiveFore,
					PanelActiveBorderColor = Theme.PanelActiveBorder,
					TradingBackColor = Theme.InfoPanelGoodBack,
					TradingForeColor = Theme.InfoPanelGoodFore,
					NotTradingBackColor = Theme.InfoPanelBadBack,
					NotTradingForeColor = Theme.InfoPanelBadFore,
					IsActive = true
				};
				// Called after the object initializer, so the id and theme colours are already set
				// when the child controls are built.
				connectionRecordPanel.InitializeControls();
				connectionRecordPanel.Click += new EventHandler(this.OnConnectionRecordPanel_Click);
				connectionRecordPanel.StartStopTradeClicked += new EventHandler<EventArgs>(this.OnConnectionRecordPanel_StartStopTradeClicked);
				connectionRecordPanel.CloseConnectionClicked += new EventHandler<EventArgs>(this.OnConnectionRecordPanel_CloseConnectionClicked);
				// Layout is suspended so adding the panel, repositioning and resizing are applied
				// in one pass.
				this.pnlIndex.SuspendLayout();
				this.pnlIndex.AddControl(connectionRecordPanel);
				this.pnlIndex.SetControls();
				this.pnlIndex.SetControlsWidth();
				this.pnlIndex.ResumeLayout();
			}
		}

		/// <summary>
		/// Does not break, so every panel with a matching id is activated in turn and the presenter
		/// is notified once per match. An unknown id changes nothing and sends no notification.
		/// </summary>
		public void SetActiveConnection(int connectionId)
		{
			foreach (ConnectionRecordPanel connectionRecordPanel in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel.ConnectionId == connectionId)
				{
					this.SetActiveConnection(connectionRecordPanel);
				}
			}
		}

		/// <summary>
		/// Only the first panel with the dto's id is updated; the helper marshals to that panel's
		/// thread.
		/// </summary>
		public void UpdateConnectionRecord(ConnectionRecordDto dto)
		{
			foreach (ConnectionRecordPanel connectionRecordPanel in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel.ConnectionId == dto.ConnectionId)
				{
					this.SetConnectionStatus(connectionRecordPanel, dto);
					break;
				}
			}
		}

		/// <summary>
		/// Same first-match lookup as UpdateConnectionRecord, passing only a status.
		/// </summary>
		public void UpdateConnectionStatus(int connectionId, ConnectionStatus status)
		{
			foreach (ConnectionRecordPanel connectionRecordPanel in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel.ConnectionId == connectionId)
				{
					this.SetConnectionStatus(connectionRecordPanel, status);
					break;
				}
			}
		}

		/// <summary>
		/// Same first-match lookup, updating the connected/trading strip.
		/// </summary>
		public void UpdateTradeStrip(int connectionId, bool isConnected, bool isTrading)
		{
			foreach (ConnectionRecordPanel connectionRecordPanel in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel.ConnectionId == connectionId)
				{
					this.SetTradeStripStatus(connectionRecordPanel, isConnected, isTrading);
					break;
				}
			}
		}

		/// <summary>
		/// The layout and both dialogs are docked Fill in pnlLeftBase, so visibility alone decides
		/// which one shows.
		/// </summary>
		public void ShowTradeSettingsDialog()
		{
			this.strategyLayout.Visible = false;
			this.descriptionDialog.Visible = false;
			this.tradeSettingsDialog.Visible = true;
		}

		/// <summary>
		/// Hides both dialogs and shows the strategy layout again.
		/// </summary>
		public void CloseTradeSettingsDialog()
		{
			this.descriptionDialog.Visible = false;
			this.tradeSettingsDialog.Visible = false;
			this.strategyLayout.Visible = true;
		}

		/// <summary>
		/// Tracks the panel just before the match and activates it after removal. Example: with ids
		/// [3,5,8], removing 5 activates 3; removing 3 then has no predecessor, so the first
		/// remaining panel (5) is activated. An id that is not found leaves the last panel as the
		/// predecessor, so it becomes active.
		/// </summary>
		public void RemoveConnectionRecord(int connectionId)
		{
			ConnectionRecordPanel connectionRecordPanel = null;
			foreach (ConnectionRecordPanel connectionRecordPanel2 in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel2.ConnectionId == connectionId)
				{
					// Handlers are detached before removal so the removed panel no longer calls
					// back into this page.
					connectionRecordPanel2.Click -= new EventHandler(this.OnConnectionRecordPanel_Click);
					connectionRecordPanel2.StartStopTradeClicked -= new EventHandler<EventArgs>(this.OnConnectionRecordPanel_StartStopTradeClicked);
					connectionRecordPanel2.CloseConnectionClicked -= new EventHandler<EventArgs>(this.OnConnectionRecordPanel_CloseConnectionClicked);
					this.pnlIndex.RemoveControl(connectionRecordPanel2);
					// Breaking straight after RemoveControl stops the enumeration before the
					// changed collection is read again.
					break;
				}
				connectionRecordPanel = connectionRecordPanel2;
			}
			this.pnlIndex.SetControls();
			if (connectionRecordPanel != null)
			{
				this.SetActiveConnection(connectionRecordPanel);
			}
			else if (this.pnlIndex.FlowPanelControls.Count > 0)
			{
				this.SetActiveConnection((ConnectionRecordPanel)this.pnlIndex.FlowPanelControls[0]);
			}
			else
			{
				// With no records left, -1 tells the presenter there is no active record.
				this.presenter.ActiveRecordChanged(-1);
			}
		}

		/// <summary>
		/// Passes no id; the presenter closes whatever connection it treats as current.
		/// </summary>
		private void OnConnectionRecordPanel_CloseConnectionClicked(object sender, EventArgs e)
		{
			this.presenter.CloseConnection();
		}

		/// <summary>
		/// Invokes synchronously on the panel's thread with both arguments boxed in order.
		/// </summary>
		private void SetConnectionStatus(ConnectionRecordPanel panel, ConnectionRecordDto dto)
		{
			if (panel.InvokeRequired)
			{
				object[] args = new object[]
				{
					panel,
					dto
				};
				panel.Invoke(new Action<ConnectionRecordPanel, ConnectionRecordDto>(this.SetConnectionStatus), args);
			}
			else
			{
				panel.UpdateRecord(dto);
			}
		}

		/// <summary>
		/// Overload for a status-only change, marshalled the same way.
		/// </summary>
		private void SetConnectionStatus(ConnectionRecordPanel panel, ConnectionStatus status)
		{
			if (panel.InvokeRequired)
			{
				object[] args = new object[]
				{
					panel,
					status
				};
				panel.Invoke(new Action<ConnectionRecordPanel, ConnectionStatus>(this.SetConnectionStatus), args);
			}
			else
			{
				panel.UpdateConnectionStatus(status);
			}
		}

		/// <summary>
		/// Boxes the two flags after the panel so Invoke matches the three-parameter delegate.
		/// </summary>
		private void SetTradeStripStatus(ConnectionRecordPanel panel, bool isConnected, bool isTrading)
		{
			if (panel.InvokeRequired)
			{
				object[] args = new object[]
				{
					panel,
					isConnected,
					isTrading
				};
				panel.Invoke(new Action<ConnectionRecordPanel, bool, bool>(this.SetTradeStripStatus), args);
			}
			else
			{
				panel.UpdateTradeStrip(isConnected, isTrading);
			}
		}

		/// <summary>
		/// Hosts the injected panels in new tabs. Tab 0 is selected before the handler is attached,
		/// so the initial selection raises no event here.
		/// </summary>
		private void InitializeExecutionTabPage()
		{
			TabPage statusPage = new TabPage("Status");
			this.statusPanel.Parent = statusPage;
			this.statusPanel.Dock = DockStyle.Fill;
			TabPage orderPage = new TabPage("Order");
			this.orderPanel.Parent = orderPage;
			this.orderPanel.Dock = DockStyle.Fill;
			TabPage dataPage = new TabPage("Data");
			this.marketDataStatsPanel.Parent = dataPage;
			this.marketDataStatsPanel.Dock = DockStyle.Fill;
			this.tabControlCentral.AddTabPage(statusPage, "Connection Status");
			this.tabControlCentral.AddTabPage(orderPage, "Place Order");
			this.tabControlCentral.AddTabPage(dataPage, "Data Stats");
			this.tabControlCentral.SelectTab(0);
			this.tabControlCentral.SelectedIndexChanged += new EventHandler(this.tabControlCentral_SelectedIndexChanged);
		}

		private void tabControlCentral_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Creates the three InfoPanels and themes them. Tab 0 is selected before the handler is
		/// attached, so the presenter is not asked for data during setup.
		/// </summary>
		private void InitializeInformationTabPage()
		{
			this.tabControlRight.BackColor = Theme.ToolTabControlBack;
			TabPage feedPage = new TabPage("Feed");
			this.feedInfoPanel = new InfoPanel
			{
				Parent = feedPage,
				Dock = DockStyle.Fill
			};
			TabPage marketPage = new TabPage("Market");
			this.marketInfoPanel = new InfoPanel
			{
				Parent = marketPage,
				Dock = DockStyle.Fill
			};
			TabPage accountPage = new TabPage("Account");
			this.accountInfoPanel = new InfoPanel
			{
				Parent = accountPage,
				Dock = DockStyle.Fill
			};
			this.InitializeInformationPanelTheme(this.feedInfoPanel, this.Theme);
			this.InitializeInformationPanelTheme(this.marketInfoPanel, this.Theme);
			this.InitializeInformationPanelTheme(this.accountInfoPanel, this.Theme);
			this.tabControlRight.AddTabPage(feedPage, "Terminal Feed");
			this.tabControlRight.AddTabPage(marketPage, "Market Info");
			this.tabControlRight.AddTabPage(accountPage, "Account Info");
			this.tabControlRight.SelectTab(0);
			this.tabControlRight.SelectedIndexChanged += new EventHandler(this.tabControlRight_SelectedIndexChanged);
		}

		/// <summary>
		/// Copies every back and fore colour for each severity level from the theme onto one panel.
		/// </summary>
		private void InitializeInformationPanelTheme(InfoPanel infoPanel, ITheme theme)
		{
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
		}

		/// <summary>
		/// Switching to Market or Account asks the presenter for fresh data; the feed tab triggers
		/// no request.
		/// </summary>
		private void tabControlRight_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.tabControlRight.SelectedTabText == "Market")
			{
				this.presenter.RequestMarketInfo();
			}
			if (this.tabControlRight.SelectedTabText == "Account")
			{
				this.presenter.RequestAccountInfo();
			}
		}

		/// <summary>
		/// The sender is the record panel whose button was pressed; its id is passed to the
		/// presenter.
		/// </summary>
		private void OnConnectionRecordPanel_StartStopTradeClicked(object sender, EventArgs e)
		{
			ConnectionRecordPanel connectionRecordPanel = (ConnectionRecordPanel)sender;
			this.presenter.StartStopTradeClicked(connectionRecordPanel.ConnectionId);
		}

		/// <summary>
		/// Moves focus to the list's scroll bar before activating the clicked record.
		/// </summary>
		private void OnConnectionRecordPanel_Click(object sender, EventArgs e)
		{
			ConnectionRecordPanel connectionRecordPanel = (ConnectionRecordPanel)sender;
			this.pnlIndex.FocusVScrollBar();
			this.SetActiveConnection(connectionRecordPanel);
		}

		/// <summary>
		/// Marks the given panel active and every panel with a different id inactive, then reports
		/// the id to the presenter.
		/// </summary>
		private void SetActiveConnection(ConnectionRecordPanel activePanel)
		{
			activePanel.IsActive = true;
			foreach (ConnectionRecordPanel connectionRecordPanel in this.pnlIndex.FlowPanelControls)
			{
				if (connectionRecordPanel.ConnectionId != activePanel.ConnectionId)
				{
					connectionRecordPanel.IsActive = false;
				}
			}
			this.presenter.ActiveRecordChanged(activePanel.ConnectionId);
		}

		/// <summary>
		/// The base theme is applied first. The horizontal splitter uses an intermediate colour
		/// between page back and fore at factor 0.2 from the paint service.
		/// </summary>
		protected override void SetTheme()
		{
			base.SetTheme();
			this.splitter1.BackColor = Theme.PageBack;
			this.splitter1.PageColor = Theme.PageBack;
			this.splitter2.BackColor = Theme.PageBack;
			this.splitter2.PageColor = Theme.PageBack;
			this.sepConnections.ForeColor = Theme.SeparatorForeColor;
			this.hrzSplitterCentral.PageColor = Theme.PageBack;
			this.hrzSplitterCentral.BackColor = this.paintService.GetIntermediateColor(Theme.PageBack, Theme.PageFore, 0.2);
			this.pnlIndex.BackColor = Theme.PageBack;
			this.tabControlRight.BackColor = Theme.PageBack;
			this.tabControlRight.TextUnderline = Theme.ToolTabControlTextUnderline;
			this.tabControlRight.TabNormalBackColor = Theme.ToolTabControlTabInactiveBack;
			this.tabControlRight.TabNormalForeColor = Theme.ToolTabControlTabInactiveFore;
			this.tabControlRight.TabSelectedBackColor = Theme.ToolTabControlTabActiveBack;
			this.tabControlRight.TabSelectedForeColor = Theme.ToolTabControlTabActiveFore;
			this.tabControlRight.TabHoverBackColor = Theme.ToolTabControlTabInactiveHoverBack;
			this.tabControlRight.TabHoverForeColor = Theme.ToolTabControlTabInactiveHoverFore;
			this.tabControlCentral.BackColor = Theme.PageBack;
			this.tabControlCentral.TextUnderline = Theme.ToolTabControlTextUnderline;
			this.tabControlCentral.TabNormalBackColor = Theme.ToolTabControlTabInactiveBack;
			this.tabControlCentral.TabNormalForeColor = Theme.ToolTabControlTabInactiveFore;
			this.tabControlCentral.TabSelectedBackColor = Theme.ToolTabControlTabActiveBack;
			this.tabControlCentral.TabSelectedForeColor = Theme.ToolTabControlTabActiveFore;
			this.tabControlCentral.TabHoverBackColor = Theme.ToolTabControlTabInactiveHoverBack;
			this.tabControlCentral.TabHoverForeColor = Theme.ToolTabControlTabInactiveHoverFore;
		}

		/// <summary>
		/// The add button starts disabled until validation enables it. The layout and both dialogs
		/// share pnlLeftBase with the dialogs hidden. View_Load is called last, so all dialog
		/// handlers are attached before the presenter reacts.
		/// </summary>
		private void AutoTraderPage_Load(object sender, EventArgs e)
		{
			this.btnConnectionAdd.Enabled = false;
			this.strategyLayout.Parent = this.pnlLeftBase;
			this.strategyLayout.Dock = DockStyle.Fill;
			this.descriptionDialog.Visible = false;
			this.descriptionDialog.Parent = this.pnlLeftBase;
			this.descriptionDialog.Dock = DockStyle.Fill;
			this.descriptionDialog.CloseClicked += new EventHandler<EventArgs>(this.OnDescriptionDialogCloseClicked);
			this.descriptionDialog.AcceptClicked += new EventHandler<EventArgs>(this.OnDescriptionDialogAcceptClicked);
			this.descriptionDialog.CancelClicked += new EventHandler<EventArgs>(this.OnDescriptionDialogCancelClicked);
			this.tradeSettingsDialog.Visible = false;
			this.tradeSettingsDialog.Parent = this.pnlLeftBase;
			this.tradeSettingsDialog.Dock = DockStyle.Fill;
			this.tradeSettingsDialog.NavigateAutoStartPageClicked += new EventHandler(this.OnTradeSettingsDialog_NavigateAutoStartPageClicked);
			this.tradeSettingsDialog.NavigateTraderSettingsClicked += new EventHandler(this.OnTradeSettingsDialog_NavigateTraderSettingsClicked);
			this.tradeSettingsDialog.CloseClicked += new EventHandler<EventArgs>(this.OnTradeSettingsDialog_CloseClicked);
			this.tradeSettingsDialog.AcceptClicked += new EventHandler<EventArgs>(this.OnTradeSettingsDialog_AcceptClicked);
			this.tradeSettingsDialog.CancelClicked += new EventHandler<EventArgs>(this.OnTradeSettingsDialog_CancelClicked);
			this.tradeSettingsDialog.ResetClicked += new EventHandler<EventArgs>(this.OnTradeSettingsDialog_ResetClicked);
			this.presenter.View_Load();
		}

		/// <summary>
		/// Focus leaving the page is forwarded to the presenter.
		/// </summary>
		private void AutoTraderPage_Leave(object sender, EventArgs e)
		{
			this.presenter.View_Leave();
		}

		/// <summary>
		/// Focus entering the page is forwarded to the presenter.
		/// </summary>
		private void AutoTraderPage_Enter(object sender, EventArgs e)
		{
			this.presenter.View_Enter();
		}

		/// <summary>
		/// Tabs and info panels are built before the presenter receives the view, so its Update*
		/// calls find the panels in place.
		/// </summary>
		public override void ActivatePage(object pageDto)
		{
			this.InitializeExecutionTabPage();
			this.InitializeInformationTabPage();
			this.SetTheme();
			this.presenter.SetView(this, pageDto);
		}

		/// <summary>
		/// Tab handlers are detached first. The layout is rebuilt with null, the injected panels
		/// are closed, removed from the tabs and disposed, the dialog handlers are detached, and
		/// the presenter is told last.
		/// </summary>
		public override void OnClosing()
		{
			this.tabControlCentral.SelectedIndexChanged -= new EventHandler(this.tabControlCentral_SelectedIndexChanged);
			this.tabControlRight.SelectedIndexChanged -= new EventHandler(this.tabControlRight_SelectedIndexChanged);
			this.strategyLayout.ClearEvents();
			this.strategyLayout.RebuildStrategyControls(null);
			this.statusPanel.ClearRecords();
			this.statusPanel.CloseControl();
			this.orderPanel.CloseControl();
			this.marketDataStatsPanel.CloseControl();
			this.tabControlCentral.Controls.Clear();
			this.tabControlCentral.PerformLayout();
			this.statusPanel.Dispose();
			this.orderPanel.Dispose();
			this.marketDataStatsPanel.Dispose();
			this.descriptionDialog.CloseControl();
			this.descriptionDialog.CloseClicked -= new EventHandler<EventArgs>(this.OnDescriptionDialogCloseClicked);
			this.descriptionDialog.AcceptClicked -= new EventHandler<EventArgs>(this.OnDescriptionDialogAcceptClicked);
			this.descriptionDialog.CancelClicked -= new EventHandler<EventArgs>(this.OnDescriptionDialogCancelClicked);
			this.tradeSettingsDialog.NavigateAutoStartPageClicked -= new EventHandler(this.OnTradeSettingsDialog_NavigateAutoStartPageClicked);
			this.tradeSettingsDialog.NavigateTraderSettingsClicked -= new EventHandler(this.OnTradeSettingsDialog_NavigateTraderSettingsClicked);
			this.tradeSettingsDialog.CloseClicked -= new EventHandler<EventArgs>(this.OnTradeSettingsDialog_CloseClicked);
			this.tradeSettingsDialog.AcceptClicked -= new EventHandler<EventArgs>(this.OnTradeSettingsDialog_AcceptClicked);
			this.tradeSettingsDialog.CancelClicked -= new EventHandler<EventArgs>(this.OnTradeSettingsDialog_CancelClicked);
			this.tradeSettingsDialog.ResetClicked -= new EventHandler<EventArgs>(this.OnTradeSettingsDialog_ResetClicked);
			this.presenter.View_Closing();
		}

		/// <summary>
		/// Below 850 px the right tabs and splitter2 are hidden and the centre fills. Otherwise
		/// left and centre get a third each, but the centre never drops below its minimum width.
		/// Example with minimum 390: width 1000 gives 333 &lt; 390, so left = (1000-390)/2 = 305
		/// and centre = 390. Narrow width 600 with splitter1 6 px gives 360 ≤ 384, so left =
		/// 600-390-6 = 204.
		/// </summary>
		private void AutoTraderPage_Resize(object sender, EventArgs e)
		{
			Size minimumSize = this.pnlCentralBase.MinimumSize;
			int minWidth = minimumSize.Width;
			bool isNarrow = this.Width < 850;
			this.tabControlRight.Visible = !isNarrow;
			this.splitter2.Visible = !isNarrow;
			if (isNarrow)
			{
				this.pnlCentralBase.Dock = DockStyle.Fill;
				if (0.6 * this.Width > minWidth - this.splitter1.Width)
				{
					this.pnlLeftBase.Width = (int)(0.4 * this.Width);
				}
				else
				{
					this.pnlLeftBase.Width = this.Width - minWidth - this.splitter1.Width;
				}
			}
			else
			{
				this.pnlCentralBase.Dock = DockStyle.Left;
				if (this.Width / 3 > minWidth)
				{
					this.pnlLeftBase.Width = this.Width / 3;
					this.pnlCentralBase.Width = this.Width / 3;
				}
				else
				{
					this.pnlLeftBase.Width = (this.Width - minWidth) / 2;
					this.pnlCentralBase.Width = minWidth;
				}
			}
		}

		/// <summary>
		/// Close, Accept and Cancel all hide the description dialog and bring back the layout.
		/// </summary>
		private void OnDescriptionDialogCloseClicked(object sender, EventArgs e)
		{
			this.descriptionDialog.Visible = false;
			this.strategyLayout.Visible = true;
		}

		private void OnDescriptionDialogAcceptClicked(object sender, EventArgs e)
		{
			this.descriptionDialog.Visible = false;
			this.strategyLayout.Visible = true;
		}

		private void OnDescriptionDialogCancelClicked(object sender, EventArgs e)
		{
			this.descriptionDialog.Visible = false;
			this.strategyLayout.Visible = true;
		}

		/// <summary>
		/// Closing the dialog is passed on exactly like Accept, with the dialog's current settings.
		/// </summary>
		private void OnTradeSettingsDialog_CloseClicked(object sender, EventArgs e)
		{
			this.presenter.StrategyTradeSettings_AcceptClicked(this.tradeSettingsDialog.TradeSettings);
		}

		private void OnTradeSettingsDialog_AcceptClicked(object sender, EventArgs e)
		{
			this.presenter.StrategyTradeSettings_AcceptClicked(this.tradeSettingsDialog.TradeSettings);
		}

		/// <summary>
		/// Cancel is reported with no settings.
		/// </summary>
		private void OnTradeSettingsDialog_CancelClicked(object sender, EventArgs e)
		{
			this.presenter.StrategyTradeSettings_CancelClicked();
		}

		/// <summary>
		/// Reset is left to the presenter, which can push new values back through SetTradeSettings.
		/// </summary>
		private void OnTradeSettingsDialog_ResetClicked(object sender, EventArgs e)
		{
			this.presenter.StrategyTradeSettings_ResetClicked();
		}

		/// <summary>
		/// Enter in the textbox has the same effect as clicking the add button.
		/// </summary>
		private void tbxConnectionId_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				this.presenter.AddConnection();
			}
		}

		private void btnConnectionAdd_Click(object sender, EventArgs e)
		{
			this.presenter.AddConnection();
		}

		/// <summary>
		/// Skips reporting while ClearConnectionId is changing the text.
		/// </summary>
		private void tbxConnectionId_TextChanged(object sender, EventArgs e)
		{
			if (!this.IsReportChanges)
			{
				return;
			}
			this.presenter.ConnectionID_TextChanged(this.tbxConnectionId.Text);
		}

		/// <summary>
		/// The presenter changes the zoom first; the buttons then follow the new SlotSize, with
		/// Large disabling zoom in and Small disabling zoom out.
		/// </summary>
		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			this.presenter.StrategyZoomInClicked();
			this.btnZoomIn.Enabled = (this.SlotSize != SlotSize.Large);
			this.btnZoomOut.Enabled = (this.SlotSize != SlotSize.Small);
		}

		/// <summary>
		/// Same button update as zoom in, after the presenter zooms out.
		/// </summary>
		private void btnZoomOut_Click(object sender, EventArgs e)
		{
			this.presenter.StrategyZoomOutClicked();
			this.btnZoomIn.Enabled = (this.SlotSize != SlotSize.Large);
			this.btnZoomOut.Enabled = (this.SlotSize != SlotSize.Small);
		}

		/// <summary>
		/// Shows the description dialog in place of the layout and hides the settings dialog.
		/// </summary>
		private void btnDescription_Click(object sender, EventArgs e)
		{
			this.strategyLayout.Visible = false;
			this.tradeSettingsDialog.Visible = false;
			this.descriptionDialog.Visible = true;
		}

		/// <summary>
		/// Showing the settings dialog is left to the presenter, which calls
		/// ShowTradeSettingsDialog.
		/// </summary>
		private void btnSettings_Click(object sender, EventArgs e)
		{
			this.presenter.BtnSettings_Clicked();
		}

		/// <summary>
		/// Widths are recalculated only when at least one record panel exists.
		/// </summary>
		private void pnlIndex_Resize(object sender, EventArgs e)
		{
			if (this.pnlIndex.FlowPanelControls.Count > 0)
			{
				this.pnlIndex.SetControlsWidth();
			}
		}

		private void OnTradeSettingsDialog_NavigateTraderSettingsClicked(object sender, EventArgs e)
		{
			this.presenter.NavigateTraderSettings();
		}

		private void OnTradeSettingsDialog_NavigateAutoStartPageClicked(object sender, EventArgs e)
		{
			this.presenter.NavigateAutoStartPage();
		}

		private void btnHelpConnect_Click(object sender, EventArgs e)
		{
			this.presenter.ConnectionHelp_Click();
		}

		/// <summary>
		/// Disposes only the components container; the injected panels are disposed in OnClosing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. WinForms docks the last added control first, so the page's
		/// controls are added in reverse: the toolbar takes the top, then the left panel, then the
		/// centre, and the right tab control fills the rest. The centre panel docks its upper list
		/// and splitter to the top and fills the remainder with tabs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AutoTraderPage));
			this.toolStripTradeControl = new ToolStrip();
			this.btnDescription = new ToolStripButton();
			this.btnSettings = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.btnZoomIn = new ToolStripButton();
			this.btnZoomOut = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.btnHelpConnect = new ToolStripButton();
			this.lblConnectionId = new ToolStripLabel();
			this.tbxConnectionId = new ToolStripTextBox();
			this.btnConnectionAdd = new ToolStripButton();
			this.splitter1 = new VerticalSplitter();
			this.pnlLeftBase = new Panel();
			this.splitter2 = new VerticalSplitter();
			this.pnlCentralBase = new Panel();
			this.tabControlCentral = new FsbTabControl();
			this.hrzSplitterCentral = new HorizontalSplitter();
			this.pnlCentralUpper = new Panel();
			this.pnlIndex = new ScrollFlowPanel();
			this.sepConnections = new GroupSeparator();
			this.tabControlRight = new FsbTabControl();
			this.errorProvider = new ErrorProvider(this.components);
			this.toolStripTradeControl.SuspendLayout();
			this.pnlCentralBase.SuspendLayout();
			this.pnlCentralUpper.SuspendLayout();
			((ISupportInitialize)this.errorProvider).BeginInit();
			base.SuspendLayout();
			this.toolStripTradeControl.Items.AddRange(new ToolStripItem[]
			{
				this.btnDescription,
				this.btnSettings,
				this.toolStripSeparator1,
				this.btnZoomIn,
				this.btnZoomOut,
				this.toolStripSeparator2,
				this.btnHelpConnect,
				this.lblConnectionId,
				this.tbxConnectionId,
				this.btnConnectionAdd
			});
			this.toolStripTradeControl.Location = new Point(0, 0);
			this.toolStripTradeControl.Name = "toolStripTradeControl";
			this.toolStripTradeControl.Size = new Size(1116, 25);
			this.toolStripTradeControl.TabIndex = 2;
			this.toolStripTradeControl.Text = "toolStrip1";
			this.btnDescription.Image = Resources.book;
			this.btnDescription.ImageTransparentColor = Color.Magenta;
			this.btnDescription.Name = "btnDescription";
			this.btnDescription.Size = new Size(87, 22);
			this.btnDescription.Text = "Description";
			this.btnDescription.ToolTipText = "See or edit strategy description";
			this.btnDescription.Click += new EventHandler(this.btnDescription_Click);
			this.btnSettings.Image = Resources.gear;
			this.btnSettings.ImageTransparentColor = Color.Magenta;
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new Size(102, 22);
			this.btnSettings.Text = "Trade Settings";
			this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			this.btnZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnZoomIn.Image = Resources.strategy_zoom_in;
			this.btnZoomIn.ImageTransparentColor = Color.Magenta;
			this.btnZoomIn.Name = "btnZoomIn";
			this.btnZoomIn.Size = new Size(23, 22);
			this.btnZoomIn.Text = "Zoom In";
			this.btnZoomIn.Click += new EventHandler(this.btnZoomIn_Click);
			this.btnZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnZoomOut.Image = Resources.strategy_zoom_out;
			this.btnZoomOut.ImageTransparentColor = Color.Magenta;
			this.btnZoomOut.Name = "btnZoomOut";
			this.btnZoomOut.Size = new Size(23, 22);
			this.btnZoomOut.Text = "Zoom Out";
			this.btnZoomOut.Click += new EventHandler(this.btnZoomOut_Click);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(6, 25);
			this.btnHelpConnect.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnHelpConnect.Image = Resources.annotations_help;
			this.btnHelpConnect.ImageTransparentColor = Color.Magenta;
			this.btnHelpConnect.Name = "btnHelpConnect";
			this.btnHelpConnect.Size = new Size(23, 22);
			this.btnHelpConnect.Text = "Help me get connected";
			this.btnHelpConnect.Click += new EventHandler(this.btnHelpConnect_Click);
			this.lblConnectionId.Name = "lblConnectionId";
			this.lblConnectionId.Size = new Size(100, 22);
			this.lblConnectionId.Text = "Set connection ID";
			this.tbxConnectionId.BorderStyle = BorderStyle.FixedSingle;
			this.tbxConnectionId.Name = "tbxConnectionId";
			this.tbxConnectionId.Size = new Size(100, 25);
			this.tbxConnectionId.TextBox.MinimumSize = this.tbxConnectionId.TextBox.MaximumSize = new Size(100, 0);
			this.tbxConnectionId.KeyPress += new KeyPressEventHandler(this.tbxConnectionId_KeyPress);
			this.tbxConnectionId.TextChanged += new EventHandler(this.tbxConnectionId_TextChanged);
			this.btnConnectionAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnConnectionAdd.Image = Resources.goto_next;
			this.btnConnectionAdd.ImageTransparentColor = Color.Magenta;
			this.btnConnectionAdd.Name = "btnConnectionAdd";
			this.btnConnectionAdd.Size = new Size(23, 22);
			this.btnConnectionAdd.Text = "Open connection";
			this.btnConnectionAdd.ToolTipText = "Open a new connection";
			this.btnConnectionAdd.Click += new EventHandler(this.btnConnectionAdd_Click);
			this.splitter1.Location = new Point(256, 25);
			this.splitter1.Name = "splitter1";
			this.splitter1.PageColor = Color.FromArgb(246, 246, 246);
			this.splitter1.Size = new Size(6, 407);
			this.splitter1.TabIndex = 10;
			this.splitter1.TabStop = false;
			this.pnlLeftBase.Dock = DockStyle.Left;
			this.pnlLeftBase.Location = new Point(0, 25);
			this.pnlLeftBase.MinimumSize = new Size(100, 100);
			this.pnlLeftBase.Name = "pnlLeftBase";
			this.pnlLeftBase.Padding = new Padding(6, 7, 0, 2);
			this.pnlLeftBase.Size = new Size(256, 407);
			this.pnlLeftBase.TabIndex = 9;
			this.splitter2.Location = new Point(682, 25);
			this.splitter2.Name = "splitter2";
			this.splitter2.PageColor = Color.FromArgb(246, 246, 246);
			this.splitter2.Size = new Size(6, 407);
			this.splitter2.TabIndex = 12;
			this.splitter2.TabStop = false;
			this.pnlCentralBase.Controls.Add(this.tabControlCentral);
			this.pnlCentralBase.Controls.Add(this.hrzSplitterCentral);
			this.pnlCentralBase.Controls.Add(this.pnlCentralUpper);
			this.pnlCentralBase.Dock = DockStyle.Left;
			this.pnlCentralBase.Location = new Point(262, 25);
			this.pnlCentralBase.MinimumSize = new Size(390, 0);
			this.pnlCentralBase.Name = "pnlCentralBase";
			this.pnlCentralBase.Size = new Size(420, 407);
			this.pnlCentralBase.TabIndex = 11;
			this.tabControlCentral.Dock = DockStyle.Fill;
			this.tabControlCentral.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.tabControlCentral.HeaderHeight = 19;
			this.tabControlCentral.Location = new Point(0, 205);
			this.tabControlCentral.Name = "tabControlCentral";
			this.tabControlCentral.Size = new Size(420, 202);
			this.tabControlCentral.TabIndex = 11;
			this.hrzSplitterCentral.Dock = DockStyle.Top;
			this.hrzSplitterCentral.Location = new Point(0, 200);
			this.hrzSplitterCentral.Name = "hrzSplitterCentral";
			this.hrzSplitterCentral.PageColor = Color.FromArgb(246, 246, 246);
			this.hrzSplitterCentral.Size = new Size(420, 5);
			this.hrzSplitterCentral.TabIndex = 10;
			this.hrzSplitterCentral.TabStop = false;
			this.pnlCentralUpper.Controls.Add(this.pnlIndex);
			this.pnlCentralUpper.Controls.Add(this.sepConnections);
			this.pnlCentralUpper.Dock = DockStyle.Top;
			this.pnlCentralUpper.Location = new Point(0, 0);
			this.pnlCentralUpper.MinimumSize = new Size(0, 135);
			this.pnlCentralUpper.Name = "pnlCentralUpper";
			this.pnlCentralUpper.Size = new Size(420, 200);
			this.pnlCentralUpper.TabIndex = 9;
			this.pnlIndex.BackColor = Color.White;
			this.pnlIndex.Dock = DockStyle.Fill;
			this.pnlIndex.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.pnlIndex.Location = new Point(0, 19);
			this.pnlIndex.MinimumSize = new Size(350, 70);
			this.pnlIndex.Name = "pnlIndex";
			this.pnlIndex.Size = new Size(420, 181);
			this.pnlIndex.TabIndex = 7;
			this.pnlIndex.Resize += new EventHandler(this.pnlIndex_Resize);
			this.sepConnections.Dock = DockStyle.Top;
			this.sepConnections.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.sepConnections.ForeColor = Color.DodgerBlue;
			this.sepConnections.Location = new Point(0, 0);
			this.sepConnections.Name = "sepConnections";
			this.sepConnections.Size = new Size(420, 19);
			this.sepConnections.TabIndex = 3;
			this.sepConnections.TabStop = false;
			this.sepConnections.Text = "Connections";
			this.tabControlRight.Dock = DockStyle.Fill;
			this.tabControlRight.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.tabControlRight.HeaderHeight = 19;
			this.tabControlRight.Location = new Point(688, 25);
			this.tabControlRight.Name = "tabControlRight";
			this.tabControlRight.Size = new Size(428, 407);
			this.tabControlRight.TabIndex = 0;
			this.errorProvider.ContainerControl = this;
			this.errorProvider.Icon = (Icon)componentResourceManager.GetObject("errorProvider.Icon");
			base.AutoScaleMode = AutoScaleMode.Inherit;
			base.Controls.Add(this.tabControlRight);
			base.Controls.Add(this.splitter2);
			base.Controls.Add(this.pnlCentralBase);
			base.Controls.Add(this.splitter1);
			base.Controls.Add(this.pnlLeftBase);
			base.Controls.Add(this.toolStripTradeControl);
			base.Name = "AutoTraderPage";
			base.Size = new Size(1116, 432);
			base.Load += new EventHandler(this.AutoTraderPage_Load);
			base.Enter += new EventHandler(this.AutoTraderPage_Enter);
			base.Leave += new EventHandler(this.AutoTraderPage_Leave);
			base.Resize += new EventHandler(this.AutoTraderPage_Resize);
			this.toolStripTradeControl.ResumeLayout(false);
			this.toolStripTradeControl.PerformLayout();
			this.pnlCentralBase.ResumeLayout(false);
			this.pnlCentralUpper.ResumeLayout(false);
			((ISupportInitialize)this.errorProvider).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
