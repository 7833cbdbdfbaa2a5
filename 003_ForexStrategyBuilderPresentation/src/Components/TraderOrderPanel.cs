/*
 * Windows Forms order panel that passes every button click and numeric field change to an
 * order-panel presenter, and takes values back from it through setters. The two-argument
 * constructor builds the controls, gives the presenter this view through SetView, and then applies
 * the theme's page colours. The Set methods and the text and enabled properties check
 * InvokeRequired; when called off the UI thread they re-post themselves with BeginInvoke and
 * return at once. The parameterless constructor only builds the controls and leaves presenter and
 * theme unset.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Components
{
	public partial class TraderOrderPanel : UserControl, ITraderOrderPanel
	{
		#region Fields
		private readonly IOrderPanelPresenter presenter;
		private readonly IThemeManager themeManager;
		#endregion

		#region Constructor

		public TraderOrderPanel()
		{
		  this.InitializeComponent();
		}

		/// <summary>
		/// Chaining to this() means InitializeComponent has already created the controls before the
		/// null checks run.
		/// </summary>
		public TraderOrderPanel(IOrderPanelPresenter presenter, IThemeManager themeManager)
		  : this()
		{
		  if (presenter == null)
		    throw new ArgumentNullException("presenter");
		  if (themeManager == null)
		    throw new ArgumentNullException("themeManager");

		  this.presenter = presenter;
		  this.themeManager = themeManager;

		  this.presenter.SetView(this);
		  this.InitializeForm();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Write-only; the name goes to the presenter and no control on the panel is touched here.
		/// </summary>
		public string StrategyName
		{
		  set
		  {
		    this.presenter.SetStrategyName(value);
		  }
		}

		/// <summary>
		/// Explicit interface setter, so the view's parent can be set through ITraderOrderPanel.
		/// </summary>
		Control ITraderOrderPanel.Parent
		{
		  set
		  {
		    this.Parent = value;
		  }
		}
		#endregion

		#region ITraderOrderPanel
		public void CloseControl()
		{
		  this.presenter.CloseControl();
		}
		#endregion

		#region Event Handlers

		private void InitializeForm()
		{
		  ITheme theme = this.themeManager.Theme;

		  this.BackColor = theme.PageBack;
		  this.ForeColor = theme.PageFore;
		}

		private void btnSell_Click(System.Object sender, System.EventArgs e)
		{
		  this.presenter.SellClicked();
		}

		private void btnBuy_Click(System.Object sender, System.EventArgs e)
		{
		  this.presenter.BuyClicked();
		}

		private void btnModify_Click(object sender, EventArgs e)
		{
		  this.presenter.ModifyClicked();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
		  this.presenter.CloseClicked();
		}

		private void nudLots_ValueChanged(object sender, EventArgs e)
		{
		  // The lots field holds a decimal, which is converted to double for the presenter.
		  this.presenter.LotsValueChanged((double) this.nudLots.Value);
		}

		private void nudStopLoss_ValueChanged(object sender, EventArgs e)
		{
		  // The cast to int drops any fractional part, e.g. 25.7 becomes 25.
		  this.presenter.StopLossChanged((int) this.nudStopLoss.Value);
		}

		private void nudTakeProfit_ValueChanged(object sender, EventArgs e)
		{
		  this.presenter.TakeProfitChanged((int) this.nudTakeProfit.Value);
		}

		private void nudBreakEven_ValueChanged(object sender, EventArgs e)
		{
		  this.presenter.BreakEvenChanged((int) this.nudBreakEven.Value);
		}

		private void nudTrailingStop_ValueChanged(object sender, EventArgs e)
		{
		  this.presenter.TrailingStopChanged((int) this.nudTrailingStop.Value);
		}

		/// <summary>
		/// Ignores scroll events whose new position is zero or below, and only acts on vertical
		/// scrolling, where it moves the control's vertical scroll position to the new value.
		/// </summary>
		private void TraderOrderPanel_Scroll(object sender, ScrollEventArgs e)
		{
		  if (e.NewValue <= 0)
		  {
		    return;
		  }
		  if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
		  {
		    this.VerticalScroll.Value = e.NewValue;
		  }
		}
		#endregion

		#region Helpers
		public void SetLots(double minLot, double lotStep, double maxLot)
		{
		  if (this.nudLots.InvokeRequired)
		  {
		    nudLots.BeginInvoke(new Action<double, double, double>(SetLots), new object[] { minLot, lotStep, maxLot });
		    return;
		  }

		  // BeginInit and EndInit wrap the range, step and value changes so they are applied as
		  // one batch rather than one by one.
		  this.nudLots.BeginInit();
		  this.nudLots.Minimum = (decimal)minLot;
		  this.nudLots.Maximum = (decimal)maxLot;
		  this.nudLots.Increment = (decimal)lotStep;
		  // Decimal places follow the step: a step of 0.01 gives 2, a step of 0.5 gives 1, and a
		  // step of 1 or more gives 0.
		  this.nudLots.DecimalPlaces = lotStep < 0.1 ? 2 : (lotStep < 1 ? 1 : 0);
		  // Raises the value to a new minimum that is higher, e.g. 0 becomes 0.01 when minLot is
		  // 0.01.
		  if (this.nudLots.Value < (decimal)minLot)
		    this.nudLots.Value = (decimal)minLot;
		  this.nudLots.EndInit();
		}

		/// <summary>
		/// Passes the same stopLoss again through BeginInvoke when called off the UI thread, so the
		/// value is set later on the control's own thread.
		/// </summary>
		public void SetStopLoss(decimal stopLoss)
		{
		  if (this.nudStopLoss.InvokeRequired)
		  {
		    nudStopLoss.BeginInvoke(new Action<decimal>(SetStopLoss), new object[] {stopLoss});
		    return;
		  }

		  this.nudStopLoss.BeginInit();
		  this.nudStopLoss.Value = stopLoss;
		  this.nudStopLoss.EndInit();
		}

		public void SetTakeProfit(decimal takeProfit)
		{
		  if (this.nudTakeProfit.InvokeRequired)
		  {
		    nudTakeProfit.BeginInvoke(new Action<decimal>(SetTakeProfit), new object[] { takeProfit });
		    return;
		  }

		  this.nudTakeProfit.BeginInit();
		  this.nudTakeProfit.Value = takeProfit;
		  this.nudTakeProfit.EndInit();
		}

		public void SetBreakEven(decimal breakEven)
		{
		  if (this.nudBreakEven.InvokeRequired)
		  {
		    nudBreakEven.BeginInvoke(new Action<decimal>(SetBreakEven), new object[] { breakEven });
		    return;
		  }

		  this.nudBreakEven.BeginInit();
		  this.nudBreakEven.Value = breakEven;
		  this.nudBreakEven.EndInit();
		}

		public void SetTrailingStop(decimal trailingStop)
		{
		  if (this.nudTrailingStop.InvokeRequired)
		  {
		    nudTrailingStop.BeginInvoke(new Action<decimal>(SetTrailingStop), new object[] { trailingStop });
		    return;
		  }

		  this.nudTrailingStop.BeginInit();
		  this.nudTrailingStop.Value = trailingStop;
		  this.nudTrailingStop.EndInit();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Shared by the text properties; a call from another thread is queued with BeginInvoke and
		/// runs after the caller has returned.
		/// </summary>
		private void SetControlText(Control control, string controlText)
		{
		  if (control.InvokeRequired)
		  {
		    control.BeginInvoke(new Action<Control, string>(SetControlText), new object[] {control, controlText});
		    return;
		  }

		  control.Text = controlText;
		}

		private void SetControlEnabled(Control control, bool enabled)
		{
		  if (control.InvokeRequired)
		  {
		    control.BeginInvoke(new Action<Control, bool>(SetControlEnabled), new object[] {control, enabled});
		    return;
		  }

		  control.Enabled = enabled;
		}
		#endregion
	}
}
