#pragma warning disable 1591
namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class SymbolsPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolsPage));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.nudSwapShort = new System.Windows.Forms.NumericUpDown();
            this.nudSlippage = new System.Windows.Forms.NumericUpDown();
            this.nudSwapLong = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.groupSeparator4 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.cbxDataSource = new System.Windows.Forms.ComboBox();
            this.lbxSymbols = new ForexStrategyBuilder.Presentation.Controls.DragDropList.DragDropListBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cbxNewType = new System.Windows.Forms.ComboBox();
            this.lblFileExample = new System.Windows.Forms.Label();
            this.lblNewType = new System.Windows.Forms.Label();
            this.tbxNewSymbol = new System.Windows.Forms.TextBox();
            this.lblFilesBaseName = new System.Windows.Forms.Label();
            this.lblNewSymbol = new System.Windows.Forms.Label();
            this.cbxSpreadUnit = new System.Windows.Forms.ComboBox();
            this.cbxSlippageUnit = new System.Windows.Forms.ComboBox();
            this.cbxSwapUnit = new System.Windows.Forms.ComboBox();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.tbxBaseFileName = new System.Windows.Forms.TextBox();
            this.tbxSymbol = new System.Windows.Forms.TextBox();
            this.cbxCommissionUnit = new System.Windows.Forms.ComboBox();
            this.tbxType = new System.Windows.Forms.TextBox();
            this.tbxBase = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.lblBase = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblSlippage = new System.Windows.Forms.Label();
            this.tbxComment = new System.Windows.Forms.TextBox();
            this.lblCommission = new System.Windows.Forms.Label();
            this.lblDigits = new System.Windows.Forms.Label();
            this.cbxCommissionTime = new System.Windows.Forms.ComboBox();
            this.nudDigits = new System.Windows.Forms.NumericUpDown();
            this.cbxCommissionScope = new System.Windows.Forms.ComboBox();
            this.lblPointValue = new System.Windows.Forms.Label();
            this.lblLotStep = new System.Windows.Forms.Label();
            this.lblSwapShort = new System.Windows.Forms.Label();
            this.lblMinLots = new System.Windows.Forms.Label();
            this.lblSwapLong = new System.Windows.Forms.Label();
            this.tbxFileExample = new System.Windows.Forms.TextBox();
            this.nudCommission = new System.Windows.Forms.NumericUpDown();
            this.tbxPointValue = new System.Windows.Forms.TextBox();
            this.nudLotStep = new System.Windows.Forms.NumericUpDown();
            this.lblLotSize = new System.Windows.Forms.Label();
            this.nudLotSize = new System.Windows.Forms.NumericUpDown();
            this.nudMinLots = new System.Windows.Forms.NumericUpDown();
            this.lblSpread = new System.Windows.Forms.Label();
            this.nudSpread = new System.Windows.Forms.NumericUpDown();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudSwapShort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlippage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSwapLong)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommission)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLotStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLotSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinLots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // nudSwapShort
            // 
            this.nudSwapShort.DecimalPlaces = 2;
            this.nudSwapShort.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSwapShort.Location = new System.Drawing.Point(571, 312);
            this.nudSwapShort.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudSwapShort.Minimum = new decimal(new int[] {
            2000,
            0,
            0,
            -2147483648});
            this.nudSwapShort.Name = "nudSwapShort";
            this.nudSwapShort.Size = new System.Drawing.Size(93, 23);
            this.nudSwapShort.TabIndex = 8;
            this.toolTip.SetToolTip(this.nudSwapShort, "Positive swap - the trader receives interest on rollover.\r\nNegative swap - the tra" +
        "der pays interest on rollover.");
            this.nudSwapShort.ValueChanged += new System.EventHandler(this.nudSwapShort_ValueChanged);
            // 
            // nudSlippage
            // 
            this.nudSlippage.Location = new System.Drawing.Point(346, 382);
            this.nudSlippage.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudSlippage.Name = "nudSlippage";
            this.nudSlippage.Size = new System.Drawing.Size(93, 23);
            this.nudSlippage.TabIndex = 14;
            this.toolTip.SetToolTip(this.nudSlippage, "A count of points you lose due to an inaccurate order execution.");
            this.nudSlippage.ValueChanged += new System.EventHandler(this.nudSlippage_ValueChanged);
            // 
            // nudSwapLong
            // 
            this.nudSwapLong.DecimalPlaces = 2;
            this.nudSwapLong.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSwapLong.Location = new System.Drawing.Point(346, 312);
            this.nudSwapLong.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudSwapLong.Minimum = new decimal(new int[] {
            2000,
            0,
            0,
            -2147483648});
            this.nudSwapLong.Name = "nudSwapLong";
            this.nudSwapLong.Size = new System.Drawing.Size(93, 23);
            this.nudSwapLong.TabIndex = 7;
            this.toolTip.SetToolTip(this.nudSwapLong, "Positive swap - the trader receives interest on rollover.\r\nNegative swap - the tra" +
        "der pays interest on rollover.");
            this.nudSwapLong.ValueChanged += new System.EventHandler(this.nudSwapLong_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 15);
            this.label1.TabIndex = 102;
            this.label1.Text = "Active data source";
            // 
            // groupSeparator4
            // 
            this.groupSeparator4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator4.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator4.Location = new System.Drawing.Point(23, 69);
            this.groupSeparator4.Name = "groupSeparator4";
            this.groupSeparator4.Size = new System.Drawing.Size(163, 27);
            this.groupSeparator4.TabIndex = 101;
            this.groupSeparator4.TabStop = false;
            this.groupSeparator4.Text = "Available Symbols";
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator2.Location = new System.Drawing.Point(215, 497);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new System.Drawing.Size(550, 27);
            this.groupSeparator2.TabIndex = 101;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Add Symbol";
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator1.Location = new System.Drawing.Point(215, 69);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(550, 27);
            this.groupSeparator1.TabIndex = 101;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Symbol Settings";
            // 
            // cbxDataSource
            // 
            this.cbxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSource.FormattingEnabled = true;
            this.cbxDataSource.Location = new System.Drawing.Point(228, 20);
            this.cbxDataSource.Name = "cbxDataSource";
            this.cbxDataSource.Size = new System.Drawing.Size(139, 23);
            this.cbxDataSource.TabIndex = 0;
            this.cbxDataSource.SelectedIndexChanged += new System.EventHandler(this.cbxDataSource_SelectedIndexChanged);
            // 
            // lbxSymbols
            // 
            this.lbxSymbols.AllowDrop = true;
            this.lbxSymbols.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbxSymbols.FormattingEnabled = true;
            this.lbxSymbols.ItemHeight = 15;
            this.lbxSymbols.Location = new System.Drawing.Point(23, 103);
            this.lbxSymbols.Name = "lbxSymbols";
            this.lbxSymbols.Size = new System.Drawing.Size(163, 405);
            this.lbxSymbols.TabIndex = 1;
            this.lbxSymbols.Dropped += new System.EventHandler<ForexStrategyBuilder.Presentation.Controls.DragDropList.DroppedEventArgs>(this.LbxSymbols_Dropped);
            this.lbxSymbols.SelectedIndexChanged += new System.EventHandler(this.lbxSymbols_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(23, 534);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(163, 27);
            this.btnDelete.TabIndex = 21;
            this.btnDelete.Text = "Delete Symbol...";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(628, 534);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(137, 27);
            this.btnAdd.TabIndex = 20;
            this.btnAdd.Text = "Add Symbol";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cbxNewType
            // 
            this.cbxNewType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxNewType.FormattingEnabled = true;
            this.cbxNewType.Location = new System.Drawing.Point(529, 537);
            this.cbxNewType.Name = "cbxNewType";
            this.cbxNewType.Size = new System.Drawing.Size(93, 23);
            this.cbxNewType.TabIndex = 19;
            this.cbxNewType.SelectedIndexChanged += new System.EventHandler(this.cbxNewType_SelectedIndexChanged);
            // 
            // lblFileExample
            // 
            this.lblFileExample.AutoSize = true;
            this.lblFileExample.Location = new System.Drawing.Point(445, 455);
            this.lblFileExample.Name = "lblFileExample";
            this.lblFileExample.Size = new System.Drawing.Size(51, 15);
            this.lblFileExample.TabIndex = 23;
            this.lblFileExample.Text = "Example";
            // 
            // lblNewType
            // 
            this.lblNewType.AutoSize = true;
            this.lblNewType.Location = new System.Drawing.Point(445, 540);
            this.lblNewType.Name = "lblNewType";
            this.lblNewType.Size = new System.Drawing.Size(33, 15);
            this.lblNewType.TabIndex = 2;
            this.lblNewType.Text = "Type";
            // 
            // tbxNewSymbol
            // 
            this.tbxNewSymbol.Location = new System.Drawing.Point(346, 537);
            this.tbxNewSymbol.Name = "tbxNewSymbol";
            this.tbxNewSymbol.Size = new System.Drawing.Size(93, 23);
            this.tbxNewSymbol.TabIndex = 18;
            this.tbxNewSymbol.TextChanged += new System.EventHandler(this.tbxNewSymbol_TextChanged);
            this.tbxNewSymbol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxNewSymbol_KeyDown);
            // 
            // lblFilesBaseName
            // 
            this.lblFilesBaseName.AutoSize = true;
            this.lblFilesBaseName.Location = new System.Drawing.Point(225, 455);
            this.lblFilesBaseName.Name = "lblFilesBaseName";
            this.lblFilesBaseName.Size = new System.Drawing.Size(83, 15);
            this.lblFilesBaseName.TabIndex = 22;
            this.lblFilesBaseName.Text = "Base file name";
            // 
            // lblNewSymbol
            // 
            this.lblNewSymbol.AutoSize = true;
            this.lblNewSymbol.Location = new System.Drawing.Point(225, 540);
            this.lblNewSymbol.Name = "lblNewSymbol";
            this.lblNewSymbol.Size = new System.Drawing.Size(47, 15);
            this.lblNewSymbol.TabIndex = 0;
            this.lblNewSymbol.Text = "Symbol";
            // 
            // cbxSpreadUnit
            // 
            this.cbxSpreadUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSpreadUnit.FormattingEnabled = true;
            this.cbxSpreadUnit.Location = new System.Drawing.Point(445, 277);
            this.cbxSpreadUnit.Name = "cbxSpreadUnit";
            this.cbxSpreadUnit.Size = new System.Drawing.Size(119, 23);
            this.cbxSpreadUnit.TabIndex = 6;
            this.cbxSpreadUnit.SelectedIndexChanged += new System.EventHandler(this.cbxSpreadUnit_SelectedIndexChanged);
            // 
            // cbxSlippageUnit
            // 
            this.cbxSlippageUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSlippageUnit.FormattingEnabled = true;
            this.cbxSlippageUnit.Location = new System.Drawing.Point(445, 381);
            this.cbxSlippageUnit.Name = "cbxSlippageUnit";
            this.cbxSlippageUnit.Size = new System.Drawing.Size(119, 23);
            this.cbxSlippageUnit.TabIndex = 15;
            this.cbxSlippageUnit.SelectedIndexChanged += new System.EventHandler(this.cbxSlippageUnit_SelectedIndexChanged);
            // 
            // cbxSwapUnit
            // 
            this.cbxSwapUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSwapUnit.FormattingEnabled = true;
            this.cbxSwapUnit.Location = new System.Drawing.Point(672, 311);
            this.cbxSwapUnit.Name = "cbxSwapUnit";
            this.cbxSwapUnit.Size = new System.Drawing.Size(93, 23);
            this.cbxSwapUnit.TabIndex = 9;
            this.cbxSwapUnit.SelectedIndexChanged += new System.EventHandler(this.cbxSwapUnit_SelectedIndexChanged);
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new System.Drawing.Point(225, 105);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(47, 15);
            this.lblSymbol.TabIndex = 0;
            this.lblSymbol.Text = "Symbol";
            // 
            // tbxBaseFileName
            // 
            this.tbxBaseFileName.Location = new System.Drawing.Point(346, 452);
            this.tbxBaseFileName.Name = "tbxBaseFileName";
            this.tbxBaseFileName.Size = new System.Drawing.Size(93, 23);
            this.tbxBaseFileName.TabIndex = 17;
            this.tbxBaseFileName.TextChanged += new System.EventHandler(this.tbxBaseFileName_TextChanged);
            // 
            // tbxSymbol
            // 
            this.tbxSymbol.Location = new System.Drawing.Point(346, 102);
            this.tbxSymbol.Name = "tbxSymbol";
            this.tbxSymbol.ReadOnly = true;
            this.tbxSymbol.Size = new System.Drawing.Size(93, 23);
            this.tbxSymbol.TabIndex = 100;
            this.tbxSymbol.TabStop = false;
            // 
            // cbxCommissionUnit
            // 
            this.cbxCommissionUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCommissionUnit.FormattingEnabled = true;
            this.cbxCommissionUnit.Location = new System.Drawing.Point(445, 346);
            this.cbxCommissionUnit.Name = "cbxCommissionUnit";
            this.cbxCommissionUnit.Size = new System.Drawing.Size(119, 23);
            this.cbxCommissionUnit.TabIndex = 11;
            this.cbxCommissionUnit.SelectedIndexChanged += new System.EventHandler(this.cbxCommissionScope_SelectedIndexChanged);
            // 
            // tbxType
            // 
            this.tbxType.Location = new System.Drawing.Point(571, 102);
            this.tbxType.Name = "tbxType";
            this.tbxType.ReadOnly = true;
            this.tbxType.Size = new System.Drawing.Size(93, 23);
            this.tbxType.TabIndex = 100;
            this.tbxType.TabStop = false;
            // 
            // tbxBase
            // 
            this.tbxBase.Location = new System.Drawing.Point(346, 417);
            this.tbxBase.Name = "tbxBase";
            this.tbxBase.Size = new System.Drawing.Size(93, 23);
            this.tbxBase.TabIndex = 16;
            this.tbxBase.TextChanged += new System.EventHandler(this.tbxBase_TextChanged);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(445, 105);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(33, 15);
            this.lblType.TabIndex = 2;
            this.lblType.Text = "Type";
            // 
            // lblBase
            // 
            this.lblBase.AutoSize = true;
            this.lblBase.Location = new System.Drawing.Point(225, 421);
            this.lblBase.Name = "lblBase";
            this.lblBase.Size = new System.Drawing.Size(60, 15);
            this.lblBase.TabIndex = 18;
            this.lblBase.Text = "Base price";
            // 
            // lblComment
            // 
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(225, 141);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(61, 15);
            this.lblComment.TabIndex = 3;
            this.lblComment.Text = "Comment";
            // 
            // lblSlippage
            // 
            this.lblSlippage.AutoSize = true;
            this.lblSlippage.Location = new System.Drawing.Point(225, 385);
            this.lblSlippage.Name = "lblSlippage";
            this.lblSlippage.Size = new System.Drawing.Size(52, 15);
            this.lblSlippage.TabIndex = 17;
            this.lblSlippage.Text = "Slippage";
            // 
            // tbxComment
            // 
            this.tbxComment.Location = new System.Drawing.Point(346, 137);
            this.tbxComment.Name = "tbxComment";
            this.tbxComment.Size = new System.Drawing.Size(319, 23);
            this.tbxComment.TabIndex = 2;
            this.tbxComment.TextChanged += new System.EventHandler(this.tbxComment_TextChanged);
            // 
            // lblCommission
            // 
            this.lblCommission.AutoSize = true;
            this.lblCommission.Location = new System.Drawing.Point(225, 349);
            this.lblCommission.Name = "lblCommission";
            this.lblCommission.Size = new System.Drawing.Size(74, 15);
            this.lblCommission.TabIndex = 16;
            this.lblCommission.Text = "Commission";
            // 
            // lblDigits
            // 
            this.lblDigits.AutoSize = true;
            this.lblDigits.Location = new System.Drawing.Point(225, 174);
            this.lblDigits.Name = "lblDigits";
            this.lblDigits.Size = new System.Drawing.Size(37, 15);
            this.lblDigits.TabIndex = 5;
            this.lblDigits.Text = "Digits";
            // 
            // cbxCommissionTime
            // 
            this.cbxCommissionTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCommissionTime.FormattingEnabled = true;
            this.cbxCommissionTime.Location = new System.Drawing.Point(672, 346);
            this.cbxCommissionTime.Name = "cbxCommissionTime";
            this.cbxCommissionTime.Size = new System.Drawing.Size(93, 23);
            this.cbxCommissionTime.TabIndex = 13;
            this.cbxCommissionTime.SelectedIndexChanged += new System.EventHandler(this.cbxCommissionScope_SelectedIndexChanged);
            // 
            // nudDigits
            // 
            this.nudDigits.Location = new System.Drawing.Point(346, 172);
            this.nudDigits.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudDigits.Name = "nudDigits";
            this.nudDigits.Size = new System.Drawing.Size(93, 23);
            this.nudDigits.TabIndex = 3;
            this.nudDigits.ValueChanged += new System.EventHandler(this.nudDigits_ValueChanged);
            // 
            // cbxCommissionScope
            // 
            this.cbxCommissionScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCommissionScope.FormattingEnabled = true;
            this.cbxCommissionScope.Location = new System.Drawing.Point(571, 346);
            this.cbxCommissionScope.Name = "cbxCommissionScope";
            this.cbxCommissionScope.Size = new System.Drawing.Size(93, 23);
            this.cbxCommissionScope.TabIndex = 12;
            this.cbxCommissionScope.SelectedIndexChanged += new System.EventHandler(this.cbxCommissionScope_SelectedIndexChanged);
            // 
            // lblPointValue
            // 
            this.lblPointValue.AutoSize = true;
            this.lblPointValue.Location = new System.Drawing.Point(445, 174);
            this.lblPointValue.Name = "lblPointValue";
            this.lblPointValue.Size = new System.Drawing.Size(66, 15);
            this.lblPointValue.TabIndex = 7;
            this.lblPointValue.Text = "Point value";
            // 
            // lblLotStep
            // 
            this.lblLotStep.AutoSize = true;
            this.lblLotStep.Location = new System.Drawing.Point(445, 244);
            this.lblLotStep.Name = "lblLotStep";
            this.lblLotStep.Size = new System.Drawing.Size(49, 15);
            this.lblLotStep.TabIndex = 14;
            this.lblLotStep.Text = "Lot step";
            // 
            // lblSwapShort
            // 
            this.lblSwapShort.AutoSize = true;
            this.lblSwapShort.Location = new System.Drawing.Point(445, 314);
            this.lblSwapShort.Name = "lblSwapShort";
            this.lblSwapShort.Size = new System.Drawing.Size(65, 15);
            this.lblSwapShort.TabIndex = 14;
            this.lblSwapShort.Text = "Swap short";
            // 
            // lblMinLots
            // 
            this.lblMinLots.AutoSize = true;
            this.lblMinLots.Location = new System.Drawing.Point(225, 244);
            this.lblMinLots.Name = "lblMinLots";
            this.lblMinLots.Size = new System.Drawing.Size(50, 15);
            this.lblMinLots.TabIndex = 14;
            this.lblMinLots.Text = "Min lots";
            // 
            // lblSwapLong
            // 
            this.lblSwapLong.AutoSize = true;
            this.lblSwapLong.Location = new System.Drawing.Point(225, 314);
            this.lblSwapLong.Name = "lblSwapLong";
            this.lblSwapLong.Size = new System.Drawing.Size(62, 15);
            this.lblSwapLong.TabIndex = 14;
            this.lblSwapLong.Text = "Swap long";
            // 
            // tbxFileExample
            // 
            this.tbxFileExample.Location = new System.Drawing.Point(572, 452);
            this.tbxFileExample.Name = "tbxFileExample";
            this.tbxFileExample.ReadOnly = true;
            this.tbxFileExample.Size = new System.Drawing.Size(193, 23);
            this.tbxFileExample.TabIndex = 100;
            this.tbxFileExample.TabStop = false;
            // 
            // nudCommission
            // 
            this.nudCommission.DecimalPlaces = 2;
            this.nudCommission.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudCommission.Location = new System.Drawing.Point(346, 347);
            this.nudCommission.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudCommission.Name = "nudCommission";
            this.nudCommission.Size = new System.Drawing.Size(93, 23);
            this.nudCommission.TabIndex = 10;
            this.nudCommission.ValueChanged += new System.EventHandler(this.nudCommission_ValueChanged);
            // 
            // tbxPointValue
            // 
            this.tbxPointValue.Location = new System.Drawing.Point(571, 171);
            this.tbxPointValue.Name = "tbxPointValue";
            this.tbxPointValue.ReadOnly = true;
            this.tbxPointValue.Size = new System.Drawing.Size(93, 23);
            this.tbxPointValue.TabIndex = 100;
            this.tbxPointValue.TabStop = false;
            // 
            // nudLotStep
            // 
            this.nudLotStep.DecimalPlaces = 2;
            this.nudLotStep.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLotStep.Location = new System.Drawing.Point(572, 242);
            this.nudLotStep.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudLotStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLotStep.Name = "nudLotStep";
            this.nudLotStep.Size = new System.Drawing.Size(93, 23);
            this.nudLotStep.TabIndex = 8;
            this.nudLotStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLotStep.ValueChanged += new System.EventHandler(this.nudLotStep_ValueChanged);
            // 
            // lblLotSize
            // 
            this.lblLotSize.AutoSize = true;
            this.lblLotSize.Location = new System.Drawing.Point(225, 209);
            this.lblLotSize.Name = "lblLotSize";
            this.lblLotSize.Size = new System.Drawing.Size(46, 15);
            this.lblLotSize.TabIndex = 9;
            this.lblLotSize.Text = "Lot size";
            // 
            // nudLotSize
            // 
            this.nudLotSize.Location = new System.Drawing.Point(346, 207);
            this.nudLotSize.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudLotSize.Name = "nudLotSize";
            this.nudLotSize.Size = new System.Drawing.Size(93, 23);
            this.nudLotSize.TabIndex = 4;
            this.nudLotSize.ValueChanged += new System.EventHandler(this.nudLotSize_ValueChanged);
            // 
            // nudMinLots
            // 
            this.nudMinLots.DecimalPlaces = 2;
            this.nudMinLots.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudMinLots.Location = new System.Drawing.Point(346, 242);
            this.nudMinLots.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMinLots.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudMinLots.Name = "nudMinLots";
            this.nudMinLots.Size = new System.Drawing.Size(93, 23);
            this.nudMinLots.TabIndex = 7;
            this.nudMinLots.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudMinLots.ValueChanged += new System.EventHandler(this.nudMinLots_ValueChanged);
            // 
            // lblSpread
            // 
            this.lblSpread.AutoSize = true;
            this.lblSpread.Location = new System.Drawing.Point(225, 280);
            this.lblSpread.Name = "lblSpread";
            this.lblSpread.Size = new System.Drawing.Size(43, 15);
            this.lblSpread.TabIndex = 11;
            this.lblSpread.Text = "Spread";
            // 
            // nudSpread
            // 
            this.nudSpread.DecimalPlaces = 2;
            this.nudSpread.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSpread.Location = new System.Drawing.Point(346, 277);
            this.nudSpread.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudSpread.Name = "nudSpread";
            this.nudSpread.Size = new System.Drawing.Size(93, 23);
            this.nudSpread.TabIndex = 5;
            this.nudSpread.ValueChanged += new System.EventHandler(this.nudSpread_ValueChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
            // 
            // SymbolsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupSeparator4);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.cbxDataSource);
            this.Controls.Add(this.lbxSymbols);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.cbxNewType);
            this.Controls.Add(this.lblFileExample);
            this.Controls.Add(this.lblNewType);
            this.Controls.Add(this.tbxNewSymbol);
            this.Controls.Add(this.lblFilesBaseName);
            this.Controls.Add(this.lblNewSymbol);
            this.Controls.Add(this.cbxSpreadUnit);
            this.Controls.Add(this.cbxSlippageUnit);
            this.Controls.Add(this.cbxSwapUnit);
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.tbxBaseFileName);
            this.Controls.Add(this.tbxSymbol);
            this.Controls.Add(this.cbxCommissionUnit);
            this.Controls.Add(this.tbxType);
            this.Controls.Add(this.tbxBase);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblBase);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblSlippage);
            this.Controls.Add(this.tbxComment);
            this.Controls.Add(this.lblCommission);
            this.Controls.Add(this.lblDigits);
            this.Controls.Add(this.cbxCommissionTime);
            this.Controls.Add(this.nudDigits);
            this.Controls.Add(this.cbxCommissionScope);
            this.Controls.Add(this.lblPointValue);
            this.Controls.Add(this.lblLotStep);
            this.Controls.Add(this.lblSwapShort);
            this.Controls.Add(this.lblMinLots);
            this.Controls.Add(this.lblSwapLong);
            this.Controls.Add(this.tbxFileExample);
            this.Controls.Add(this.nudCommission);
            this.Controls.Add(this.tbxPointValue);
            this.Controls.Add(this.nudLotStep);
            this.Controls.Add(this.nudSwapShort);
            this.Controls.Add(this.lblLotSize);
            this.Controls.Add(this.nudSlippage);
            this.Controls.Add(this.nudLotSize);
            this.Controls.Add(this.nudMinLots);
            this.Controls.Add(this.nudSwapLong);
            this.Controls.Add(this.lblSpread);
            this.Controls.Add(this.nudSpread);
            this.Name = "SymbolsPage";
            this.Size = new System.Drawing.Size(891, 594);
            this.Load += new System.EventHandler(this.SymbolsPage_Load);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.SymbolsPage_Scroll);
            ((System.ComponentModel.ISupportInitialize)(this.nudSwapShort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlippage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSwapLong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommission)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLotStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinLots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator4;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator2;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnDelete;
        private ForexStrategyBuilder.Presentation.Controls.DragDropList.DragDropListBox lbxSymbols;
        private System.Windows.Forms.ComboBox cbxDataSource;
        private System.Windows.Forms.Label lblFileExample;
        private System.Windows.Forms.Label lblFilesBaseName;
        private System.Windows.Forms.TextBox tbxBaseFileName;
        private System.Windows.Forms.TextBox tbxBase;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.Label lblSlippage;
        private System.Windows.Forms.Label lblCommission;
        private System.Windows.Forms.ComboBox cbxCommissionTime;
        private System.Windows.Forms.ComboBox cbxCommissionScope;
        private System.Windows.Forms.ComboBox cbxCommissionUnit;
        private System.Windows.Forms.ComboBox cbxSwapUnit;
        private System.Windows.Forms.ComboBox cbxSlippageUnit;
        private System.Windows.Forms.ComboBox cbxSpreadUnit;
        private System.Windows.Forms.Label lblLotStep;
        private System.Windows.Forms.Label lblSwapShort;
        private System.Windows.Forms.Label lblMinLots;
        private System.Windows.Forms.Label lblSwapLong;
        private System.Windows.Forms.NumericUpDown nudCommission;
        private System.Windows.Forms.NumericUpDown nudSwapShort;
        private System.Windows.Forms.NumericUpDown nudSlippage;
        private System.Windows.Forms.NumericUpDown nudSwapLong;
        private System.Windows.Forms.NumericUpDown nudLotStep;
        private System.Windows.Forms.NumericUpDown nudLotSize;
        private System.Windows.Forms.NumericUpDown nudMinLots;
        private System.Windows.Forms.NumericUpDown nudSpread;
        private System.Windows.Forms.Label lblSpread;
        private System.Windows.Forms.Label lblLotSize;
        private System.Windows.Forms.TextBox tbxPointValue;
        private System.Windows.Forms.TextBox tbxFileExample;
        private System.Windows.Forms.Label lblPointValue;
        private System.Windows.Forms.NumericUpDown nudDigits;
        private System.Windows.Forms.Label lblDigits;
        private System.Windows.Forms.TextBox tbxComment;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.TextBox tbxType;
        private System.Windows.Forms.TextBox tbxSymbol;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ComboBox cbxNewType;
        private System.Windows.Forms.Label lblNewType;
        private System.Windows.Forms.TextBox tbxNewSymbol;
        private System.Windows.Forms.Label lblNewSymbol;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
#pragma warning restore 1591
