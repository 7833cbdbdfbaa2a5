/*
 * Shows a bar-by-bar backtest journal on the left, with a chart, an orders journal and a positions
 * journal for one selected bar on the right, and forwards every user action to an
 * IExplorerPagePresenter. The presenter pushes data and button states back through the interface
 * methods, each of which re-posts itself to the UI thread with BeginInvoke when called from
 * another thread. A selection change in the left journal goes through a background task and back
 * onto the UI thread before the presenter hears of it. ActivatePage must run before the page is
 * used, and OnClosing detaches the selection handler.
 */
namespace ForexStrategyBuilder.Presentation.Pages
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using ForexStrategyBuilder.Infrastructure.Interfaces;
	using ForexStrategyBuilder.Presentation.Controls;
	using ForexStrategyBuilder.Presentation.Interfaces;

	/// <summary>
	/// Bar Explorer Page.
	/// </summary>
	public sealed partial class ExplorerPage : BasePage, IExplorerPage
	{
		/// <summary>
		/// Receives every user action; set only by the presenter constructor, so it is null on a
		/// page built with the parameterless constructor.
		/// </summary>
		private readonly IExplorerPagePresenter presenter;

		/// <summary>
		/// Copy of the left journal's selection, written only by journal_SelectedBarChange and read
		/// by the background task that reports the change.
		/// </summary>
		private int selectedBar;

		/// <summary>
		/// Builds the controls only; PageName, RegionName and the presenter stay unset.
		/// </summary>
		public ExplorerPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor, so the controls exist before the null check can
		/// throw ArgumentNullException.
		/// </summary>
		public ExplorerPage(IExplorerPagePresenter presenter) : this()
		{
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");    
            }

			this.presenter = presenter;
			this.PageName = "Bar Explorer";
			this.RegionName = "Strategy Page";
		}

		#region Interfaces implementation

        public void UpdateJournal(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile)
        {
            try
            {
                // BeginInvoke is asynchronous: a caller on another thread returns before the
                // journal is updated, and any exception in the update is raised on the UI thread
                // instead.
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<IDataSet, IStatsBuffer, IProfile>(this.UpdateJournal), dataSet, statsBuffer, profile);
                }
                else
                {
                    journal.IsInfoInCurrency = profile.IsInfoInCurrency;
                    journal.SetUpJournal(dataSet, statsBuffer);
                    journal.Invalidate();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gives the same bar, data set and stats buffer to the chart and both lower journals so
        /// the right side always describes one bar; the chart alone takes no currency setting.
        /// </summary>
        public void UpdateExplorer(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile, int bar)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<IDataSet, IStatsBuffer, IProfile, int>(this.UpdateExplorer), dataSet, statsBuffer, profile, bar);
                }
                else
                {
                    // SelectedBar is set before SetUpJournal on each control, and Invalidate only
                    // queues a repaint that happens after this method returns.
                    explorerChart.SelectedBar = bar;
                    explorerChart.SetUpJournal(dataSet, statsBuffer);
                    explorerChart.Invalidate();

                    journalOrders.SelectedBar = bar;
                    journalOrders.IsInfoInCurrency = profile.IsInfoInCurrency;
                    journalOrders.SetUpJournal(dataSet, statsBuffer);
                    journalOrders.Invalidate();

                    journalPositions.SelectedBar = bar;
                    journalPositions.IsInfoInCurrency = profile.IsInfoInCurrency;
                    journalPositions.SetUpJournal(dataSet, statsBuffer);
                    journalPositions.Invalidate();
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Scrolls to the specified bar.
		/// </summary>
		/// <param name="bar">The bar number to scroll to.</param>
		public void ScrollToBar(int bar)
		{
			try
			{
                // Only the left journal scrolls; the right-hand controls change when the presenter
                // calls UpdateExplorer.
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<int>(this.ScrollToBar), bar);
                }
                else
                {
                    journal.ScrollToBar(bar);
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the button enable.
		/// </summary>
		public void SetPreviousAmbiguousEnable(bool value)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<bool>(this.SetPreviousAmbiguousEnable), value);
                }
                else
                {
                    this.btnPrevAmb.Enabled = value;
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the button enable.
		/// </summary>
		public void SetNextAmbiguousEnable(bool value)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<bool>(this.SetNextAmbiguousEnable), value);
                }
                else
                {
                    this.btnNextAmb.Enabled = value;
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the button enable.
		/// </summary>
		public void SetPreviousDealEnable(bool value)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<bool>(this.SetPreviousDealEnable), value);
                }
                else
                {
                    this.btnPrevDeal.Enabled = value;
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the button enable.
		/// </summary>
		public void SetNextDealEnable(bool value)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<bool>(this.SetNextDealEnable), value);
                }
                else
                {
                    this.btnNextDeal.Enabled = value;
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Reflects journal_SelectedBarChange only; the navigation buttons read journal.SelectedBar
		/// directly, not this value.
		/// </summary>
		public int SelectedBar
		{
			get
			{
				try
				{
					return this.selectedBar;
				}
				catch (Exception)
				{
					throw;
				}
			}
			private set
			{
				try
				{
					this.selectedBar = value;
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Sets the Go button enabled by input bar number.
		/// </summary>
		public void ValidateGoButton(bool value)
		{
			try
			{
                if (this.journal.InvokeRequired)
                {
                    this.journal.BeginInvoke(new Action<bool>(this.ValidateGoButton), value);
                }
                else
                {
                    this.btnGo.Enabled = value;
                    // Shows rejected input in the theme's signal red and keeps Enter from acting
                    // on it, since tbxBar_KeyUp checks btnGo.Enabled.
                    this.tbxBar.ForeColor = value ? Theme.PageFore : Theme.SignalRed;
                }
			}
			catch (Exception)
			{
				throw;
			}
		}

		#endregion

		/// <summary>
		/// Sets the Theme to the Page and all its controls.
		/// </summary>
		protected override void SetTheme()
		{
			try
			{
				// The base theme is applied first so the colours set below for each control
				// override it.
				base.SetTheme();

				journal.ForeColor = Theme.PageFore;
				journal.BackColor = Theme.PageBack;
				journal.GridColor = Theme.ChartGrid;
				journal.WarningRowBackColor = Theme.InfoPanelBadBack;
				journal.WarningRowForeColor = Theme.InfoPanelBadFore;
				journal.TableHeaderBack = Theme.TableHeaderBack;
				journal.TableHeaderFore = Theme.TableHeaderFore;

				journalOrders.ForeColor = Theme.PageFore;
				journalOrders.BackColor = Theme.PageBack;
				journalOrders.GridColor = Theme.ChartGrid;
				journalOrders.TableHeaderBack = Theme.TableHeaderBack;
				journalOrders.TableHeaderFore = Theme.TableHeaderFore;

				journalPositions.ForeColor = Theme.PageFore;
				journalPositions.BackColor = Theme.PageBack;
				journalPositions.GridColor = Theme.ChartGrid;
				journalPositions.TableHeaderBack = Theme.TableHeaderBack;
				journalPositions.TableHeaderFore = Theme.TableHeaderFore;

				// Explorer Chart
				explorerChart.Font = Font;
				explorerChart.ForeColor = Theme.PageFore;
				explorerChart.BackColor = Theme.PageBack;
				explorerChart.TableHeaderBack = Theme.TableHeaderBack;
				explorerChart.TableHeaderFore = Theme.TableHeaderFore;

				explorerChart.ColorBarWhite = Theme.ChartBarWhite;
				explorerChart.ColorBarBlack = Theme.ChartBarBlack;
				explorerChart.ColorTradeClose = Theme.ChartTradeClose;
				explorerChart.ColorChartGrid = Theme.ChartGrid;
				explorerChart.ColorTradeShort = Theme.ChartTradeShort;
				explorerChart.ColorTradeLong = Theme.ChartTradeLong;
				explorerChart.ColorSignalRed = Theme.SignalRed;
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Called from the IDE after page presenter init.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                // Theme and header translation come before InitializeJournal, and
                // presenter.SetView is called last, so the presenter gets a view whose journals
                // are already themed and initialized.
                this.SetTheme();

                journal.TranslateHeaders(Tm);
                journal.InitializeJournal();

                journalPositions.TranslateHeaders(Tm);
                journalPositions.InitializeJournal();

                journalOrders.TranslateHeaders(Tm);
                journalOrders.InitializeJournal();

                // The chart gets translated headers but no InitializeJournal call, unlike the
                // three journals.
                explorerChart.TranslateHeaders(Tm);

                this.presenter.SetView(this, pageDto);
            }
            catch (Exception)
            {
                throw;
            }
        }

		#region User events

		/// <summary>
		/// Handles the page loading event.
		/// </summary>
		private void ExplorerPage_Load(object sender, EventArgs e)
		{
			try
			{
                // The selection handler is attached only after View_Load, so selection changes
                // raised before this point, including any during View_Load, are not forwarded.
                presenter.View_Load();
                journal.SelectedBarChange += journal_SelectedBarChange;
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Stores the selection, then starts a task and returns at once, so the handler does not
        /// wait for the presenter's work.
        /// </summary>
        private void journal_SelectedBarChange(object sender, EventArgs e)
        {
            try
            {
                this.SelectedBar = journal.SelectedBar;
                // The task's body only posts UpdateBarExplorer(int) back to the UI thread, so
                // presenter.SelectedBarChange always runs on the UI thread, after this handler and
                // any queued messages.
                Task.Factory.StartNew(this.UpdateBarExplorer);
            }
            catch (Exception)
            {
                throw;
            }            
        }

        private void UpdateBarExplorer()
        {
            try
            {
                // Reads SelectedBar on the worker thread; if the selection changes again before
                // the task runs, the newer bar is the one reported.
                this.UpdateBarExplorer(SelectedBar);
            }
            catch (Exception)
            {
                throw;
            }            
        }

        private delegate void UpdateBarExplorerDelegate(int bar);

        private void UpdateBarExplorer(int bar)
        {
            try
            {
                // Called from the background task, InvokeRequired is true and the call is
                // re-posted; the second, UI-thread pass reaches the presenter.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new UpdateBarExplorerDelegate(this.UpdateBarExplorer), bar);
                }
                else
                {
                    presenter.SelectedBarChange(bar);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

		private void ExplorerPage_Leave(object sender, EventArgs e)
		{
			try
			{
				this.presenter.View_Leave();
			}
			catch (Exception)
			{
				throw;
			}
		}

		private void ExplorerPage_Enter(object sender, EventArgs e)
		{
			try
			{
				this.presenter.View_Enter();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Called when the View is closing.
		/// </summary>
		public override void OnClosing()
		{
			try
			{
                // Detached before View_Closing so no selection change can reach the presenter
                // while or after it closes.
                journal.SelectedBarChange -= journal_SelectedBarChange;
                this.presenter.View_Closing();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Resizing handler. 
		/// </summary>
		private void ExplorerPage_Resize(object sender, EventArgs e)
		{
			try
			{
				// The journal takes 11/20 of the width by integer arithmetic, e.g. 689 * 11 =
				// 7579, / 20 = 378 pixels; the right panel fills what is left beside the splitter.
				journal.Width = this.ClientSize.Width * 11 / 20;
				// The chart, docked at the top of the right panel, takes a third of its height:
				// 361 / 3 = 120 pixels.
				explorerChart.Height = pnlRightBase.Height / 3;
				// Under Mono, items that the designer-size layout put in the overflow get their place
				// on the strip back only on a second layout at the new width.
				toolStrip.PerformLayout();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Handles the pnlRightLower panel resize event.
		/// </summary>
		private void pnlRightLower_Resize(object sender, EventArgs e)
		{
			try
			{
				// The orders journal is docked at the top and takes half the lower panel, e.g. 255
				// / 2 = 127; the positions journal fills the rest below the splitter.
				journalOrders.Height = pnlRightLower.Height / 2;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Scrolls to the previous ambigous position.
		/// </summary>
		private void btnPrevAmb_Click(object sender, EventArgs e)
		{
			try
			{
                // Passes the left journal's current selection as the starting point; the presenter
                // decides the target and reports it back through ScrollToBar and the Set...Enable
                // methods.
                presenter.GoToPrevAmbiguous(journal.SelectedBar);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Scrolls to the previous deal position.
		/// </summary>
		private void btnPrevDeal_Click(object sender, EventArgs e)
		{
			try
			{
                presenter.GoToPrevDeal(journal.SelectedBar);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Scrolls to the next deal position.
		/// </summary>
		private void btnNextDeal_Click(object sender, EventArgs e)
		{
			try
			{
                presenter.GoToNextDeal(journal.SelectedBar);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Scrolls to the next ambiguous position.
		/// </summary>
		private void btnNextAmb_Click(object sender, EventArgs e)
		{
			try
			{
                presenter.GoToNextAmbiguous(journal.SelectedBar);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Validates the input bar number.
		/// </summary>
		private void tbxBar_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Every edit is sent to the presenter as raw text; the presenter decides whether
				// it is a valid bar number and ValidateGoButton is the view's setter for the
				// result.
				presenter.ValidateBarNumber(tbxBar.Text);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Go the input bar on [Enter].
		/// </summary>
		private void tbxBar_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// Acts only when btnGo is enabled, so Enter is ignored whenever the last
				// validation turned the Go button off.
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
				{
					if (btnGo.Enabled)
					{
						presenter.GoToBar(tbxBar.Text);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Goes to the input bar.
		/// </summary>
		private void btnGo_Click(object sender, EventArgs e)
		{
			try
			{
				// No enabled check is needed here, because a disabled button raises no Click.
				presenter.GoToBar(tbxBar.Text);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Exports Excel.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			try
			{
				// Exports only the left bar journal's data; the orders and positions journals are
				// not part of the export.
				presenter.ExportData(journal.GetJournalExcelDto());
			}
			catch (Exception)
			{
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
				// The components container is disposed only on an explicit Dispose call and only
				// if it was created, then the base class releases the child controls.
				if (disposing && (components != null))
				{
					components.Dispose();
				}

				base.Dispose(disposing);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
