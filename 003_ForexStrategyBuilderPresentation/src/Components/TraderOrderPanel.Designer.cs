namespace ForexStrategyBuilder.Presentation.Components
{
	public partial class TraderOrderPanel
	{
		#region Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblSymbol;
		private System.Windows.Forms.Label lblLots;
		private System.Windows.Forms.NumericUpDown nudLots;
		private System.Windows.Forms.Button btnBuy;
		private System.Windows.Forms.Button btnSell;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudStopLoss;
		private System.Windows.Forms.NumericUpDown nudTakeProfit;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudBreakEven;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.NumericUpDown nudTrailingStop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ErrorProvider errorProvider;
		#endregion

		#region Properties

		public string Symbol
		{
		  set
		  {
		    this.SetControlText(this.lblSymbol, value);
		  }
		}

		public string BuyText
		{
		  set
		  {
		    this.SetControlText(this.btnBuy, value);
		  }
		}

		public string SellText
		{
		  set
		  {
		    this.SetControlText(this.btnSell, value);
		  }
		}

		public bool BuyEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.btnBuy, value);
		  }
		}

		public bool SellEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.btnSell, value);
		  }
		}

		public bool ModifyEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.btnModify, value);
		  }
		}

		public bool CloseEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.btnClose, value);
		  }
		}

		public bool LotsEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.nudLots, value);
		  }
		}

		public bool StopLossEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.nudStopLoss, value);
		  }
		}

		public bool TakeProfitEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.nudTakeProfit, value);
		  }
		}

		public bool BreakEvenEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.nudBreakEven, value);
		  }
		}

		public bool TrailingStopEnabled
		{
		  set
		  {
		    this.SetControlEnabled(this.nudTrailingStop, value);
		  }
		}

		public string StopLossErrorText
		{
		  set
		  {
		    this.errorProvider.SetError(this.nudStopLoss, value);
		  }
		}

		public string TakeProfitErrorText
		{
		  set
		  {
		    this.errorProvider.SetError(this.nudTakeProfit, value);
		  }
		}

		public string BreakEvenErrorText
		{
		  set
		  {
		    this.errorProvider.SetError(this.nudBreakEven, value);
		  }
		}

		public string TrailingStopErrorText
		{
		  set
		  {
		    this.errorProvider.SetError(this.nudTrailingStop, value);
		  }
		}

		#endregion

		#region Methods

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
		  if (disposing && (this.components != null))
		    this.components.Dispose();
		  base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		  this.components = new System.ComponentModel.Container();
		  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraderOrderPanel));
		  this.lblSymbol = new System.Windows.Forms.Label();
		  this.lblLots = new System.Windows.Forms.Label();
		  this.nudLots = new System.Windows.Forms.NumericUpDown();
		  this.label1 = new System.Windows.Forms.Label();
		  this.nudStopLoss = new System.Windows.Forms.NumericUpDown();
		  this.nudTakeProfit = new System.Windows.Forms.NumericUpDown();
		  this.label3 = new System.Windows.Forms.Label();
		  this.nudBreakEven = new System.Windows.Forms.NumericUpDown();
		  this.label5 = new System.Windows.Forms.Label();
		  this.nudTrailingStop = new System.Windows.Forms.NumericUpDown();
		  this.label4 = new System.Windows.Forms.Label();
		  this.btnClose = new System.Windows.Forms.Button();
		  this.btnModify = new System.Windows.Forms.Button();
		  this.btnSell = new System.Windows.Forms.Button();
		  this.btnBuy = new System.Windows.Forms.Button();
		  this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
		  ((System.ComponentModel.ISupportInitialize) this.nudLots).BeginInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudStopLoss).BeginInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudTakeProfit).BeginInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudBreakEven).BeginInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudTrailingStop).BeginInit();
		  ((System.ComponentModel.ISupportInitialize) this.errorProvider).BeginInit();
		  this.SuspendLayout();
		  // 
		  // lblSymbol
		  // 
		  this.lblSymbol.AutoSize = true;
		  this.lblSymbol.Location = new System.Drawing.Point(192, 10);
		  this.lblSymbol.Name = "lblSymbol";
		  this.lblSymbol.Size = new System.Drawing.Size(47, 15);
		  this.lblSymbol.TabIndex = 0;
		  this.lblSymbol.Text = "Symbol";
		  // 
		  // lblLots
		  // 
		  this.lblLots.AutoSize = true;
		  this.lblLots.Location = new System.Drawing.Point(14, 10);
		  this.lblLots.Name = "lblLots";
		  this.lblLots.Size = new System.Drawing.Size(59, 15);
		  this.lblLots.TabIndex = 1;
		  this.lblLots.Text = "Trade lots";
		  // 
		  // nudLots
		  // 
		  this.nudLots.DecimalPlaces = 2;
		  this.nudLots.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
		  this.nudLots.Location = new System.Drawing.Point(108, 8);
		  this.nudLots.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
		  this.nudLots.Name = "nudLots";
		  this.nudLots.Size = new System.Drawing.Size(69, 23);
		  this.nudLots.TabIndex = 2;
		  this.nudLots.ValueChanged += new System.EventHandler(this.nudLots_ValueChanged);
		  // 
		  // label1
		  // 
		  this.label1.AutoSize = true;
		  this.label1.Location = new System.Drawing.Point(14, 103);
		  this.label1.Name = "label1";
		  this.label1.Size = new System.Drawing.Size(57, 15);
		  this.label1.TabIndex = 4;
		  this.label1.Text = "Stop Loss";
		  // 
		  // nudStopLoss
		  // 
		  this.nudStopLoss.Location = new System.Drawing.Point(108, 101);
		  this.nudStopLoss.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
		  this.nudStopLoss.Name = "nudStopLoss";
		  this.nudStopLoss.Size = new System.Drawing.Size(69, 23);
		  this.nudStopLoss.TabIndex = 5;
		  this.nudStopLoss.ValueChanged += new System.EventHandler(this.nudStopLoss_ValueChanged);
		  // 
		  // nudTakeProfit
		  // 
		  this.nudTakeProfit.Location = new System.Drawing.Point(108, 130);
		  this.nudTakeProfit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
		  this.nudTakeProfit.Name = "nudTakeProfit";
		  this.nudTakeProfit.Size = new System.Drawing.Size(69, 23);
		  this.nudTakeProfit.TabIndex = 8;
		  this.nudTakeProfit.ValueChanged += new System.EventHandler(this.nudTakeProfit_ValueChanged);
		  // 
		  // label3
		  // 
		  this.label3.AutoSize = true;
		  this.label3.Location = new System.Drawing.Point(14, 132);
		  this.label3.Name = "label3";
		  this.label3.Size = new System.Drawing.Size(64, 15);
		  this.label3.TabIndex = 7;
		  this.label3.Text = "Take Profit";
		  // 
		  // nudBreakEven
		  // 
		  this.nudBreakEven.Location = new System.Drawing.Point(286, 130);
		  this.nudBreakEven.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
		  this.nudBreakEven.Name = "nudBreakEven";
		  this.nudBreakEven.Size = new System.Drawing.Size(69, 23);
		  this.nudBreakEven.TabIndex = 11;
		  this.nudBreakEven.ValueChanged += new System.EventHandler(this.nudBreakEven_ValueChanged);
		  // 
		  // label5
		  // 
		  this.label5.AutoSize = true;
		  this.label5.Location = new System.Drawing.Point(192, 132);
		  this.label5.Name = "label5";
		  this.label5.Size = new System.Drawing.Size(64, 15);
		  this.label5.TabIndex = 10;
		  this.label5.Text = "Break Even";
		  // 
		  // nudTrailingStop
		  // 
		  this.nudTrailingStop.Location = new System.Drawing.Point(286, 101);
		  this.nudTrailingStop.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
		  this.nudTrailingStop.Name = "nudTrailingStop";
		  this.nudTrailingStop.Size = new System.Drawing.Size(69, 23);
		  this.nudTrailingStop.TabIndex = 14;
		  this.nudTrailingStop.ValueChanged += new System.EventHandler(this.nudTrailingStop_ValueChanged);
		  // 
		  // label4
		  // 
		  this.label4.AutoSize = true;
		  this.label4.Location = new System.Drawing.Point(192, 103);
		  this.label4.Name = "label4";
		  this.label4.Size = new System.Drawing.Size(74, 15);
		  this.label4.TabIndex = 13;
		  this.label4.Text = "Trailing Stop";
		  // 
		  // btnClose
		  // 
		  this.btnClose.BackColor = System.Drawing.Color.Yellow;
		  this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		  this.btnClose.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.ord_close;
		  this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		  this.btnClose.Location = new System.Drawing.Point(195, 175);
		  this.btnClose.Name = "btnClose";
		  this.btnClose.Size = new System.Drawing.Size(160, 27);
		  this.btnClose.TabIndex = 3;
		  this.btnClose.Text = "Close";
		  this.btnClose.UseVisualStyleBackColor = false;
		  this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
		  // 
		  // btnModify
		  // 
		  this.btnModify.BackColor = System.Drawing.Color.LightBlue;
		  this.btnModify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		  this.btnModify.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.order_modify;
		  this.btnModify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		  this.btnModify.Location = new System.Drawing.Point(17, 175);
		  this.btnModify.Name = "btnModify";
		  this.btnModify.Size = new System.Drawing.Size(160, 27);
		  this.btnModify.TabIndex = 3;
		  this.btnModify.Text = "Modify";
		  this.btnModify.UseVisualStyleBackColor = false;
		  this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
		  // 
		  // btnSell
		  // 
		  this.btnSell.BackColor = System.Drawing.Color.Tomato;
		  this.btnSell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		  this.btnSell.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.ord_sell;
		  this.btnSell.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		  this.btnSell.Location = new System.Drawing.Point(17, 39);
		  this.btnSell.Name = "btnSell";
		  this.btnSell.Size = new System.Drawing.Size(160, 45);
		  this.btnSell.TabIndex = 3;
		  this.btnSell.Text = "Sell";
		  this.btnSell.UseVisualStyleBackColor = false;
		  this.btnSell.Click += new System.EventHandler(this.btnSell_Click);
		  // 
		  // btnBuy
		  // 
		  this.btnBuy.BackColor = System.Drawing.Color.LightGreen;
		  this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		  this.btnBuy.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.ord_buy;
		  this.btnBuy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		  this.btnBuy.Location = new System.Drawing.Point(195, 39);
		  this.btnBuy.Name = "btnBuy";
		  this.btnBuy.Size = new System.Drawing.Size(160, 45);
		  this.btnBuy.TabIndex = 3;
		  this.btnBuy.Text = "Buy";
		  this.btnBuy.UseVisualStyleBackColor = false;
		  this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
		  // 
		  // errorProvider
		  // 
		  this.errorProvider.ContainerControl = this;
		  this.errorProvider.Icon = ((System.Drawing.Icon) (resources.GetObject("errorProvider.Icon")));
		  // 
		  // TraderOrderPanel
		  // 
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		  this.AutoScroll = true;
		  this.AutoScrollMinSize = new System.Drawing.Size(370, 220);
		  this.Controls.Add(this.nudTrailingStop);
		  this.Controls.Add(this.label4);
		  this.Controls.Add(this.nudBreakEven);
		  this.Controls.Add(this.label5);
		  this.Controls.Add(this.nudTakeProfit);
		  this.Controls.Add(this.label3);
		  this.Controls.Add(this.nudStopLoss);
		  this.Controls.Add(this.label1);
		  this.Controls.Add(this.btnClose);
		  this.Controls.Add(this.btnModify);
		  this.Controls.Add(this.btnSell);
		  this.Controls.Add(this.btnBuy);
		  this.Controls.Add(this.nudLots);
		  this.Controls.Add(this.lblLots);
		  this.Controls.Add(this.lblSymbol);
		  this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
		  this.Name = "TraderOrderPanel";
		  this.Size = new System.Drawing.Size(388, 223);
		  this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.TraderOrderPanel_Scroll);
		  ((System.ComponentModel.ISupportInitialize) this.nudLots).EndInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudStopLoss).EndInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudTakeProfit).EndInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudBreakEven).EndInit();
		  ((System.ComponentModel.ISupportInitialize) this.nudTrailingStop).EndInit();
		  ((System.ComponentModel.ISupportInitialize) this.errorProvider).EndInit();
		  this.ResumeLayout(false);
		  this.PerformLayout();
		}
		#endregion

		#endregion

	}
}
