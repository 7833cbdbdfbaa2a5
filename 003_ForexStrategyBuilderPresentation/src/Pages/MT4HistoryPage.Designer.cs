namespace ForexStrategyBuilder.Presentation.Pages
{
  partial class MT4HistoryPage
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
      this.btnStart = new System.Windows.Forms.Button();
      this.tbxInputDir = new System.Windows.Forms.TextBox();
      this.tbxOutputDir = new System.Windows.Forms.TextBox();
      this.progressBarTotal = new System.Windows.Forms.ProgressBar();
      this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
      this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
      this.tbxOutput = new System.Windows.Forms.TextBox();
      this.nudMaxBars = new System.Windows.Forms.NumericUpDown();
      this.label5 = new System.Windows.Forms.Label();
      this.btnBrowseOutput = new System.Windows.Forms.Button();
      this.btnBrowseInput = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.progressBarCurrent = new System.Windows.Forms.ProgressBar();
      this.label1 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
      this.dtpToDate = new System.Windows.Forms.DateTimePicker();
      this.linkMt4Import = new System.Windows.Forms.LinkLabel();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxBars)).BeginInit();
      this.SuspendLayout();
      // 
      // btnStart
      // 
      this.btnStart.Location = new System.Drawing.Point(20, 331);
      this.btnStart.Name = "btnStart";
      this.btnStart.Size = new System.Drawing.Size(106, 36);
      this.btnStart.TabIndex = 108;
      this.btnStart.Text = "Import";
      this.btnStart.UseVisualStyleBackColor = true;
      this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
      // 
      // tbxInputDir
      // 
      this.tbxInputDir.Location = new System.Drawing.Point(20, 73);
      this.tbxInputDir.Name = "tbxInputDir";
      this.tbxInputDir.Size = new System.Drawing.Size(260, 23);
      this.tbxInputDir.TabIndex = 101;
      this.tbxInputDir.TextChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
      // 
      // tbxOutputDir
      // 
      this.tbxOutputDir.Location = new System.Drawing.Point(20, 131);
      this.tbxOutputDir.Name = "tbxOutputDir";
      this.tbxOutputDir.Size = new System.Drawing.Size(260, 23);
      this.tbxOutputDir.TabIndex = 103;
      this.tbxOutputDir.TextChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
      // 
      // progressBarTotal
      // 
      this.progressBarTotal.Location = new System.Drawing.Point(143, 350);
      this.progressBarTotal.Name = "progressBarTotal";
      this.progressBarTotal.Size = new System.Drawing.Size(251, 17);
      this.progressBarTotal.TabIndex = 114;
      // 
      // groupSeparator2
      // 
      this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
      this.groupSeparator2.Location = new System.Drawing.Point(414, 20);
      this.groupSeparator2.Name = "groupSeparator2";
      this.groupSeparator2.Size = new System.Drawing.Size(364, 18);
      this.groupSeparator2.TabIndex = 113;
      this.groupSeparator2.TabStop = false;
      this.groupSeparator2.Text = "Output Log";
      // 
      // groupSeparator1
      // 
      this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
      this.groupSeparator1.Location = new System.Drawing.Point(20, 20);
      this.groupSeparator1.Name = "groupSeparator1";
      this.groupSeparator1.Size = new System.Drawing.Size(375, 18);
      this.groupSeparator1.TabIndex = 112;
      this.groupSeparator1.TabStop = false;
      this.groupSeparator1.Text = "MT4 History Data Import";
      // 
      // tbxOutput
      // 
      this.tbxOutput.Location = new System.Drawing.Point(414, 55);
      this.tbxOutput.Multiline = true;
      this.tbxOutput.Name = "tbxOutput";
      this.tbxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.tbxOutput.Size = new System.Drawing.Size(364, 312);
      this.tbxOutput.TabIndex = 201;
      this.tbxOutput.TabStop = false;
      // 
      // nudMaxBars
      // 
      this.nudMaxBars.Location = new System.Drawing.Point(286, 254);
      this.nudMaxBars.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
      this.nudMaxBars.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.nudMaxBars.Name = "nudMaxBars";
      this.nudMaxBars.Size = new System.Drawing.Size(108, 23);
      this.nudMaxBars.TabIndex = 107;
      this.nudMaxBars.Value = new decimal(new int[] {
            50000,
            0,
            0,
            0});
      this.nudMaxBars.ValueChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(17, 256);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(198, 15);
      this.label5.TabIndex = 106;
      this.label5.Text = "Maximum number of bars to import";
      // 
      // btnBrowseOutput
      // 
      this.btnBrowseOutput.Location = new System.Drawing.Point(286, 131);
      this.btnBrowseOutput.Name = "btnBrowseOutput";
      this.btnBrowseOutput.Size = new System.Drawing.Size(108, 24);
      this.btnBrowseOutput.TabIndex = 104;
      this.btnBrowseOutput.Text = "Browse...";
      this.btnBrowseOutput.UseVisualStyleBackColor = true;
      this.btnBrowseOutput.Click += new System.EventHandler(this.btnBrowseOutput_Click);
      // 
      // btnBrowseInput
      // 
      this.btnBrowseInput.Location = new System.Drawing.Point(286, 73);
      this.btnBrowseInput.Name = "btnBrowseInput";
      this.btnBrowseInput.Size = new System.Drawing.Size(109, 24);
      this.btnBrowseInput.TabIndex = 102;
      this.btnBrowseInput.Text = "Browse...";
      this.btnBrowseInput.UseVisualStyleBackColor = true;
      this.btnBrowseInput.Click += new System.EventHandler(this.btnBrowseInput_Click);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(17, 113);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(258, 15);
      this.label3.TabIndex = 102;
      this.label3.Text = "Output directory where to place converted files:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(17, 55);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(197, 15);
      this.label2.TabIndex = 103;
      this.label2.Text = "Input directory containing HST files:";
      // 
      // progressBarCurrent
      // 
      this.progressBarCurrent.Location = new System.Drawing.Point(143, 331);
      this.progressBarCurrent.Name = "progressBarCurrent";
      this.progressBarCurrent.Size = new System.Drawing.Size(251, 17);
      this.progressBarCurrent.TabIndex = 114;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(17, 179);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(61, 15);
      this.label1.TabIndex = 116;
      this.label1.Text = "From date";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(17, 216);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(47, 15);
      this.label4.TabIndex = 117;
      this.label4.Text = "To date";
      // 
      // dtpFromDate
      // 
      this.dtpFromDate.Location = new System.Drawing.Point(171, 173);
      this.dtpFromDate.Name = "dtpFromDate";
      this.dtpFromDate.Size = new System.Drawing.Size(223, 23);
      this.dtpFromDate.TabIndex = 105;
      this.dtpFromDate.ValueChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
      // 
      // dtpToDate
      // 
      this.dtpToDate.Location = new System.Drawing.Point(172, 210);
      this.dtpToDate.Name = "dtpToDate";
      this.dtpToDate.Size = new System.Drawing.Size(223, 23);
      this.dtpToDate.TabIndex = 106;
      this.dtpToDate.ValueChanged += new System.EventHandler(this.dtpToDate_ValueChanged);
      // 
      // linkMt4Import
      // 
      this.linkMt4Import.AutoSize = true;
      this.linkMt4Import.Location = new System.Drawing.Point(17, 294);
      this.linkMt4Import.Name = "linkMt4Import";
      this.linkMt4Import.Size = new System.Drawing.Size(123, 15);
      this.linkMt4Import.TabIndex = 202;
      this.linkMt4Import.TabStop = true;
      this.linkMt4Import.Text = "MT4 HST Import Help";
      this.linkMt4Import.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMt4Import_LinkClicked);
      // 
      // MT4HistoryPage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.AutoScroll = true;
      this.Controls.Add(this.linkMt4Import);
      this.Controls.Add(this.dtpToDate);
      this.Controls.Add(this.dtpFromDate);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnStart);
      this.Controls.Add(this.tbxInputDir);
      this.Controls.Add(this.tbxOutputDir);
      this.Controls.Add(this.progressBarCurrent);
      this.Controls.Add(this.progressBarTotal);
      this.Controls.Add(this.groupSeparator2);
      this.Controls.Add(this.groupSeparator1);
      this.Controls.Add(this.tbxOutput);
      this.Controls.Add(this.nudMaxBars);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.btnBrowseOutput);
      this.Controls.Add(this.btnBrowseInput);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Name = "MT4HistoryPage";
      this.Size = new System.Drawing.Size(808, 397);
      this.Load += new System.EventHandler(this.MT4HistoryPage_Load);
      this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.MT4HistoryPage_Scroll);
      this.Enter += new System.EventHandler(this.MT4HistoryPage_Enter);
      this.Leave += new System.EventHandler(this.MT4HistoryPage_Leave);
      this.Resize += new System.EventHandler(this.MT4HistoryPage_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxBars)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button btnStart;
    private System.Windows.Forms.TextBox tbxInputDir;
    private System.Windows.Forms.TextBox tbxOutputDir;
    private System.Windows.Forms.ProgressBar progressBarTotal;
    private Controls.GroupSeparator groupSeparator2;
    private Controls.GroupSeparator groupSeparator1;
    private System.Windows.Forms.TextBox tbxOutput;
    private System.Windows.Forms.NumericUpDown nudMaxBars;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Button btnBrowseOutput;
    private System.Windows.Forms.Button btnBrowseInput;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ProgressBar progressBarCurrent;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.DateTimePicker dtpFromDate;
    private System.Windows.Forms.DateTimePicker dtpToDate;
    private System.Windows.Forms.LinkLabel linkMt4Import;
  }
}
