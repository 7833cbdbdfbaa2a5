/*
 * Shows one strategy as a card with a small balance and equity chart beside an info panel, and a
 * footer label along the bottom. The constructor sends the mouse events of the footer, chart,
 * panel and the card itself to the same four handlers, so the whole card changes colour as one
 * unit on hover and press. While IsActive is true, those handlers return at once and the active
 * colours stay. Paint draws a border whose colour follows isActive or isHovered, and Resize lays
 * the parts out again. A click or double-click on any part raises an event carrying Strategy and
 * its StrategyName, so Strategy must be set before the card can be clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
public class TopStrategyRecord : UserControl
{
		public TopStrategyRecord()
		{
			InitializeComponent();

			// These fill the backing fields, which have no initializers; without these lines every
			// colour would stay Color.Empty.
			PanelBackColor = ColorTranslator.FromHtml("#FFFFFF");
			PanelForeColor = ColorTranslator.FromHtml("#5E5E5E");
			PanelBorderColor = ColorTranslator.FromHtml("#DCDCDC");

			PanelHoverColor = ColorTranslator.FromHtml("#E5F3FB");

			PanelActiveBackColor = ColorTranslator.FromHtml("#D1E8FF");
			PanelActiveForeColor = ColorTranslator.FromHtml("#1E1E1E");
			PanelActiveBorderColor = ColorTranslator.FromHtml("#4AA5E2");

			// infoPanel
			infoPanel.EnableScrollbars = false;
			infoPanel.CatchFocusOnHover = false;

			// Pass the mouse events of every child control to the record
			lblFooter.MouseEnter += TopStrategyRecord_MouseEnter;
			lblFooter.MouseLeave += TopStrategyRecord_MouseLeave;
			lblFooter.MouseDown += TopStrategyRecord_MouseDown;
			lblFooter.MouseUp += TopStrategyRecord_MouseUp;

			microBalanceChart.MouseEnter += TopStrategyRecord_MouseEnter;
			microBalanceChart.MouseLeave += TopStrategyRecord_MouseLeave;
			microBalanceChart.MouseDown += TopStrategyRecord_MouseDown;
			microBalanceChart.MouseUp += TopStrategyRecord_MouseUp;

			infoPanel.MouseEnter += TopStrategyRecord_MouseEnter;
			infoPanel.MouseLeave += TopStrategyRecord_MouseLeave;
			infoPanel.MouseDown += TopStrategyRecord_MouseDown;
			infoPanel.MouseUp += TopStrategyRecord_MouseUp;

			// Each part shares the same handlers. When the pointer moves from one part to another,
			// one part raises leave and the next raises enter, and the card ends in hover colours.
			MouseEnter += TopStrategyRecord_MouseEnter;
			MouseLeave += TopStrategyRecord_MouseLeave;
			MouseDown += TopStrategyRecord_MouseDown;
			MouseUp += TopStrategyRecord_MouseUp;

			// This runs after InitializeComponent, so the layout uses the designer size and the
			// docked footer. SetColors then replaces the designer colours of the chart and panel.
			SetLocation();
			SetColors(PanelBackColor, PanelForeColor);
		}

		[Description("Back color of inactive control."), Category("Appearance")]
		[DefaultValue("#FFFFFF")]
		public Color PanelBackColor
		{
			get { return panelBackColor; }
			set { panelBackColor = value; }
		}

		[Description("Fore color of inactive control."), Category("Appearance")]
		[DefaultValue("#5E5E5E")]
		public Color PanelForeColor
		{
			get { return panelForeColor; }
			set { panelForeColor = value; }
		}

		[Description("Border color of inactive control."), Category("Appearance")]
		[DefaultValue("#FFFFFF")]
		public Color PanelBorderColor
		{
			get { return panelBorderColor; }
			set { panelBorderColor = value; }
		}

		[Description("Back color of inactive hovered control."), Category("Appearance")]
		[DefaultValue("#E5F3FB")]
		public Color PanelHoverColor
		{
			get { return panelHoverColor; }
			set { panelHoverColor = value; }
		}

		[Description("Back color of active control."), Category("Appearance")]
		[DefaultValue("#D1E8FF")]
		public Color PanelActiveBackColor
		{
			get { return panelActiveBackColor; }
			set { panelActiveBackColor = value; }
		}

		[Description("Fore color of active control."), Category("Appearance")]
		[DefaultValue("#1E1E1E")]
		public Color PanelActiveForeColor
		{
			get { return panelActiveForeColor; }
			set { panelActiveForeColor = value; }
		}

		[Description("Border color of active control."), Category("Appearance")]
		[DefaultValue("#4AA5E2")]
		public Color PanelActiveBorderColor
		{
			get { return panelActiveBorderColor; }
			set { panelActiveBorderColor = value; }
		}

		public IStrategy Strategy
		{
			get { return strategy; }
			set { strategy = value; }
		}

		public bool IsActive
		{
			get { return isActive; }
			set
			{
				// Setting the same value does nothing and does not repaint. Turning it off
				// restores the resting colours, not the hover colours, whatever isHovered holds.
				if (isActive == value)
					return;

				isActive = value;
				if (isActive)
					this.SetColors(PanelActiveBackColor, PanelActiveForeColor);
				else
					this.SetColors(PanelBackColor, PanelForeColor);

				// The repaint is needed because Paint picks the border colour from isActive.
				Invalidate();
			}
		}

		public string FooterNote
		{
			get { return this.lblFooter.Text; }
			set { this.lblFooter.Text = value; }
		}

		public void SetInfoRecord(InfoRecord[] infoRecords)
		{
			this.infoPanel.Update(infoRecords);
		}

		/// <summary>
		/// All three values are assigned before InitChart runs, and the chart is then invalidated
		/// to redraw with them.
		/// </summary>
		public void SetMicroChart(int[] balanceData, int[] equityData, int netBalance)
		{
			microBalanceChart.BalanceData = balanceData;
			microBalanceChart.EquityData = equityData;
			microBalanceChart.NetBalance = netBalance;
			microBalanceChart.InitChart();
			microBalanceChart.Invalidate();
		}

		public event EventHandler<StrategyEventArgs> TopStrategyRecordClick;
		public event EventHandler<StrategyEventArgs> TopStrategyRecordDoubleClick;

		#region Tools

		/// <summary>
		/// The footer height is set first, because the top of the docked footer fixes the height of
		/// the chart and the panel. At a width of 500 and a FixHeight result of 15, clientWidth is
		/// 494. The ratio is 0.45 because 500 is at least 340, so the chart width is (int)(0.45 *
		/// 484) = 217 and its Right is 220. The panel then starts at 230 with a width of 494 - 10 -
		/// 220 = 264. Cards narrower than 340 give the chart only 35%.
		/// </summary>
		private void SetLocation()
		{
			this.lblFooter.Height = DpiHelper.FixHeight(15);

			int clientWidth = this.Width - 6;
			int clientHeight = lblFooter.Top - 3;

			double chartWidthRatio = this.Width < 340 ? 0.35 : 0.45;

			microBalanceChart.Location = new Point(3, 3);
			microBalanceChart.Width = (int)(chartWidthRatio * (clientWidth - 10));
			microBalanceChart.Height = clientHeight;

			infoPanel.Location = new Point(microBalanceChart.Right + 10, 3);
			infoPanel.Width = clientWidth - 10 - microBalanceChart.Right;
			infoPanel.Height = clientHeight;
		}

		/// <summary>
		/// The footer label is not set here. It has no colours of its own, so it takes the card's
		/// BackColor and ForeColor as ambient values.
		/// </summary>
		private void SetColors(Color backColor, Color foreColor)
		{
			BackColor = backColor;
			ForeColor = foreColor;

			infoPanel.BackColor = backColor;
			infoPanel.ForeColor = foreColor;

			microBalanceChart.BackColor = backColor;
			microBalanceChart.ForeColor = foreColor;
			microBalanceChart.LabelBackColor = backColor;
			microBalanceChart.LabelForeColor = foreColor;
		}

		#endregion Tools

		#region Mouse Events

		/// <summary>
		/// This returns early while active, so hovering never hides the active colours.
		/// </summary>
		private void TopStrategyRecord_MouseEnter(object sender, EventArgs e)
		{
			if (isActive)
				return;

			// isHovered is read only by Paint, where it makes the border use the active border
			// colour.
			isHovered = true;
			this.SetColors(PanelHoverColor, PanelForeColor);
			Invalidate();
		}

		private void TopStrategyRecord_MouseLeave(object sender, EventArgs e)
		{
			if (isActive)
				return;

			isHovered = false;
			this.SetColors(PanelBackColor, PanelForeColor);
			Invalidate();
		}

		/// <summary>
		/// Pressing shows the active colours only as feedback. It does not set isActive, and
		/// MouseUp brings back the hover colours.
		/// </summary>
		private void TopStrategyRecord_MouseDown(object sender, MouseEventArgs e)
		{
			if (isActive)
				return;

			this.SetColors(PanelActiveBackColor, PanelActiveForeColor);
			Invalidate();
		}

		private void TopStrategyRecord_MouseUp(object sender, MouseEventArgs e)
		{
			if (isActive)
				return;

			this.SetColors(PanelHoverColor, PanelForeColor);
			Invalidate();
		}
		#endregion Mouse Events

		#region Events

		private void TopStrategyRecord_Resize(object sender, EventArgs e)
		{
			SetLocation();
			Invalidate();
		}

		private void TopStrategyRecord_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The border uses the active colour when the card is active or hovered, and the
			// resting colour otherwise.
			Color borderColor = isActive || isHovered ? PanelActiveBorderColor : PanelBorderColor;
			ControlPaint.DrawBorder(g, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
		}

		private void TopStrategyRecord_Click(object sender, EventArgs e)
		{
			// Strategy is dereferenced for its name, so a click before Strategy is set throws
			// NullReferenceException.
			this.OnTopStrategyRecordClick(new StrategyEventArgs(Strategy, Strategy.StrategyName));
		}

		private void TopStrategyRecord_DoubleClick(object sender, EventArgs e)
		{
			this.OnTopStrategyRecordDoubleClick(new StrategyEventArgs(Strategy, Strategy.StrategyName));
		}

		private void OnTopStrategyRecordClick(StrategyEventArgs eventArgs)
		{
			// Copying the delegate to a local before the null check means a handler removed
			// between the check and the call cannot cause a call on null.
			EventHandler<StrategyEventArgs> eventHandler = this.TopStrategyRecordClick;
			if (eventHandler != null)
				eventHandler(this, eventArgs);
		}

		private void OnTopStrategyRecordDoubleClick(StrategyEventArgs eventArgs)
		{
			EventHandler<StrategyEventArgs> eventHandler = this.TopStrategyRecordDoubleClick;
			if (eventHandler != null)
				eventHandler(this, eventArgs);
		}
		#endregion Events

		#region Windows Form Designer generated code

		/// <summary>Releases the unmanaged resources used and optionally releases the managed resources.</summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblFooter = new System.Windows.Forms.Label();
			this.infoPanel = new InfoPanel();
			this.microBalanceChart = new MicroBalanceChart();
			this.SuspendLayout();
			// 
			// lblFooter
			// 
			this.lblFooter.AutoEllipsis = true;
			this.lblFooter.Dock = DockStyle.Bottom;
			this.lblFooter.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblFooter.Location = new Point(3, 162);
			this.lblFooter.Margin = new Padding(3);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new Size(494, 15);
			this.lblFooter.TabIndex = 2;
			this.lblFooter.Text = "Snapshot";
			this.lblFooter.DoubleClick += TopStrategyRecord_DoubleClick;
			this.lblFooter.Click += TopStrategyRecord_Click;
			// 
			// infoPanel
			// 
			this.infoPanel.BackColor = Color.FromArgb(246, 246, 246);
			this.infoPanel.BackColorBad = Color.FromArgb(243, 213, 189);
			this.infoPanel.BackColorGood = Color.FromArgb(199, 225, 186);
			this.infoPanel.BackColorInfo = Color.FromArgb(0, 184, 230);
			this.infoPanel.BackColorVeryBad = Color.FromArgb(228, 77, 46);
			this.infoPanel.BackColorVeryGood = Color.FromArgb(98, 139, 97);
			this.infoPanel.BackColorWarning = Color.FromArgb(249, 214, 84);
			this.infoPanel.ForeColor = Color.FromArgb(30, 30, 30);
			this.infoPanel.ForeColorBad = Color.FromArgb(0, 0, 0);
			this.infoPanel.ForeColorGood = Color.FromArgb(0, 0, 0);
			this.infoPanel.ForeColorInfo = Color.FromArgb(255, 255, 255);
			this.infoPanel.ForeColorVeryBad = Color.FromArgb(0, 0, 0);
			this.infoPanel.ForeColorVeryGood = Color.FromArgb(0, 0, 0);
			this.infoPanel.ForeColorWarning = Color.FromArgb(0, 0, 0);
			this.infoPanel.Location = new Point(233, 6);
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.Size = new Size(261, 143);
			this.infoPanel.TabIndex = 0;
			this.infoPanel.Text = "infoPanel1";
			this.infoPanel.DoubleClick += TopStrategyRecord_DoubleClick;
			this.infoPanel.Click += TopStrategyRecord_Click;
			// 
			// microBalanceChart
			// 
			this.microBalanceChart.BackColor = Color.FromArgb(246, 246, 246);
			this.microBalanceChart.BalanceData = null;
			this.microBalanceChart.BalanceLineColor = Color.FromArgb(102, 102, 153);
			this.microBalanceChart.CrossColor = Color.FromArgb(153, 163, 204);
			this.microBalanceChart.EquityData = null;
			this.microBalanceChart.EquityLineColor = Color.FromArgb(225, 130, 30);
			this.microBalanceChart.ForeColor = Color.FromArgb(30, 30, 30);
			this.microBalanceChart.GridColor = Color.FromArgb(204, 204, 204);
			this.microBalanceChart.LabelBackColor = Color.FromArgb(255, 255, 255);
			this.microBalanceChart.LabelForeColor = Color.FromArgb(30, 30, 30);
			this.microBalanceChart.Location = new Point(6, 6);
			this.microBalanceChart.Name = "microBalanceChart";
			this.microBalanceChart.NetBalance = 0;
			this.microBalanceChart.Size = new Size(206, 143);
			this.microBalanceChart.TabIndex = 1;
			this.microBalanceChart.Text = "microBalanceChart1";
			this.microBalanceChart.DoubleClick += TopStrategyRecord_DoubleClick;
			this.microBalanceChart.Click += TopStrategyRecord_Click;
			// 
			// TopStrategyRecord
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.lblFooter);
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.microBalanceChart);
			this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.Name = "TopStrategyRecord";
			this.Padding = new Padding(3);
			this.Size = new Size(500, 180);
			this.DoubleClick += TopStrategyRecord_DoubleClick;
			this.Click += TopStrategyRecord_Click;
			this.Paint += TopStrategyRecord_Paint;
			this.Resize += TopStrategyRecord_Resize;
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Only the mouse enter and leave handlers change isHovered, and only Paint reads it.
		/// </summary>
		private bool isHovered;
		private bool isActive;
		private Color panelBackColor;
		private Color panelForeColor;
		private Color panelBorderColor;
		private Color panelHoverColor;
		private Color panelActiveBackColor;
		private Color panelActiveForeColor;
		private Color panelActiveBorderColor;
		private IStrategy strategy;
		private System.ComponentModel.IContainer components;
		private InfoPanel infoPanel;
		private MicroBalanceChart microBalanceChart;
		private Label lblFooter;
}
}
