namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class DataStatisticsPage
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ipStatistics = new ForexStrategyBuilder.Presentation.Controls.InfoPanel();
            this.lbxData = new System.Windows.Forms.ListBox();
            this.ipDataParams = new ForexStrategyBuilder.Presentation.Controls.InfoPanel();
            this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator3 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator4 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.ipInstrumentParams = new ForexStrategyBuilder.Presentation.Controls.InfoPanel();
            this.groupSeparator5 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.tbxLoadingOutput = new System.Windows.Forms.TextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnRelease = new System.Windows.Forms.ToolStripButton();
            this.btnOpenDataFolder = new System.Windows.Forms.ToolStripButton();
            this.btnReloadSelected = new System.Windows.Forms.ToolStripButton();
            this.btnReloadAll = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ipStatistics
            // 
            this.ipStatistics.BackColor = System.Drawing.Color.White;
            this.ipStatistics.BackColorBad = System.Drawing.Color.FromArgb(255, 192, 192);
            this.ipStatistics.BackColorGood = System.Drawing.Color.FromArgb(199, 225, 186);
            this.ipStatistics.BackColorInfo = System.Drawing.Color.FromArgb(0, 184, 230);
            this.ipStatistics.BackColorVeryBad = System.Drawing.Color.FromArgb(228, 77, 46);
            this.ipStatistics.BackColorVeryGood = System.Drawing.Color.FromArgb(98, 139, 97);
            this.ipStatistics.BackColorWarning = System.Drawing.Color.FromArgb(249, 214, 84);
            this.ipStatistics.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.ipStatistics.ForeColorBad = System.Drawing.Color.White;
            this.ipStatistics.ForeColorGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipStatistics.ForeColorInfo = System.Drawing.Color.FromArgb(255, 255, 255);
            this.ipStatistics.ForeColorVeryBad = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipStatistics.ForeColorVeryGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipStatistics.ForeColorWarning = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipStatistics.Location = new System.Drawing.Point(251, 61);
            this.ipStatistics.Name = "ipStatistics";
            this.ipStatistics.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.ipStatistics.Size = new System.Drawing.Size(277, 240);
            this.ipStatistics.TabIndex = 0;
            this.ipStatistics.Text = "Data Statistics";
            // 
            // lbxData
            // 
            this.lbxData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbxData.FormattingEnabled = true;
            this.lbxData.ItemHeight = 15;
            this.lbxData.Location = new System.Drawing.Point(20, 61);
            this.lbxData.Name = "lbxData";
            this.lbxData.Size = new System.Drawing.Size(209, 240);
            this.lbxData.TabIndex = 0;
            this.lbxData.SelectedIndexChanged += new System.EventHandler(this.lbxData_SelectedIndexChanged);
            // 
            // ipDataParams
            // 
            this.ipDataParams.BackColor = System.Drawing.Color.White;
            this.ipDataParams.BackColorBad = System.Drawing.Color.FromArgb(255, 192, 192);
            this.ipDataParams.BackColorGood = System.Drawing.Color.FromArgb(199, 225, 186);
            this.ipDataParams.BackColorInfo = System.Drawing.Color.FromArgb(0, 184, 230);
            this.ipDataParams.BackColorVeryBad = System.Drawing.Color.FromArgb(228, 77, 46);
            this.ipDataParams.BackColorVeryGood = System.Drawing.Color.FromArgb(98, 139, 97);
            this.ipDataParams.BackColorWarning = System.Drawing.Color.FromArgb(249, 214, 84);
            this.ipDataParams.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.ipDataParams.ForeColorBad = System.Drawing.Color.White;
            this.ipDataParams.ForeColorGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipDataParams.ForeColorInfo = System.Drawing.Color.FromArgb(255, 255, 255);
            this.ipDataParams.ForeColorVeryBad = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipDataParams.ForeColorVeryGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipDataParams.ForeColorWarning = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipDataParams.Location = new System.Drawing.Point(549, 61);
            this.ipDataParams.Name = "ipDataParams";
            this.ipDataParams.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.ipDataParams.Size = new System.Drawing.Size(297, 198);
            this.ipDataParams.TabIndex = 0;
            this.ipDataParams.Text = "Data Statistics";
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator1.Location = new System.Drawing.Point(20, 35);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(209, 18);
            this.groupSeparator1.TabIndex = 9;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Loaded Data";
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator2.Location = new System.Drawing.Point(251, 35);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new System.Drawing.Size(277, 18);
            this.groupSeparator2.TabIndex = 9;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Data Statistics";
            // 
            // groupSeparator3
            // 
            this.groupSeparator3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator3.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator3.Location = new System.Drawing.Point(549, 34);
            this.groupSeparator3.Name = "groupSeparator3";
            this.groupSeparator3.Size = new System.Drawing.Size(297, 18);
            this.groupSeparator3.TabIndex = 9;
            this.groupSeparator3.TabStop = false;
            this.groupSeparator3.Text = "Data Settings";
            // 
            // groupSeparator4
            // 
            this.groupSeparator4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator4.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator4.Location = new System.Drawing.Point(549, 265);
            this.groupSeparator4.Name = "groupSeparator4";
            this.groupSeparator4.Size = new System.Drawing.Size(297, 18);
            this.groupSeparator4.TabIndex = 9;
            this.groupSeparator4.TabStop = false;
            this.groupSeparator4.Text = "Symbol Parameters";
            // 
            // ipInstrumentParams
            // 
            this.ipInstrumentParams.BackColor = System.Drawing.Color.White;
            this.ipInstrumentParams.BackColorBad = System.Drawing.Color.FromArgb(239, 239, 242);
            this.ipInstrumentParams.BackColorGood = System.Drawing.Color.FromArgb(199, 225, 186);
            this.ipInstrumentParams.BackColorInfo = System.Drawing.Color.FromArgb(0, 184, 230);
            this.ipInstrumentParams.BackColorVeryBad = System.Drawing.Color.FromArgb(228, 77, 46);
            this.ipInstrumentParams.BackColorVeryGood = System.Drawing.Color.FromArgb(98, 139, 97);
            this.ipInstrumentParams.BackColorWarning = System.Drawing.Color.FromArgb(249, 214, 84);
            this.ipInstrumentParams.ForeColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.ipInstrumentParams.ForeColorBad = System.Drawing.Color.FromArgb(239, 239, 242);
            this.ipInstrumentParams.ForeColorGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipInstrumentParams.ForeColorInfo = System.Drawing.Color.FromArgb(255, 255, 255);
            this.ipInstrumentParams.ForeColorVeryBad = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipInstrumentParams.ForeColorVeryGood = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipInstrumentParams.ForeColorWarning = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ipInstrumentParams.Location = new System.Drawing.Point(549, 289);
            this.ipInstrumentParams.Name = "ipInstrumentParams";
            this.ipInstrumentParams.Size = new System.Drawing.Size(297, 176);
            this.ipInstrumentParams.TabIndex = 10;
            this.ipInstrumentParams.Text = "infoPanel1";
            // 
            // groupSeparator5
            // 
            this.groupSeparator5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator5.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator5.Location = new System.Drawing.Point(20, 307);
            this.groupSeparator5.Name = "groupSeparator5";
            this.groupSeparator5.Size = new System.Drawing.Size(507, 18);
            this.groupSeparator5.TabIndex = 9;
            this.groupSeparator5.TabStop = false;
            this.groupSeparator5.Text = "Loading Output";
            // 
            // tbxLoadingOutput
            // 
            this.tbxLoadingOutput.Location = new System.Drawing.Point(20, 333);
            this.tbxLoadingOutput.Multiline = true;
            this.tbxLoadingOutput.Name = "tbxLoadingOutput";
            this.tbxLoadingOutput.ReadOnly = true;
            this.tbxLoadingOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxLoadingOutput.Size = new System.Drawing.Size(507, 133);
            this.tbxLoadingOutput.TabIndex = 11;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRelease,
            this.btnOpenDataFolder,
            this.btnReloadSelected,
            this.btnReloadAll});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(866, 25);
            this.toolStrip.TabIndex = 106;
            this.toolStrip.Text = "toolStrip";
            // 
            // btnRelease
            // 
            this.btnRelease.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.close_button_blue;
            this.btnRelease.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRelease.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.btnRelease.Name = "btnRelease";
            this.btnRelease.Size = new System.Drawing.Size(136, 22);
            this.btnRelease.Text = "Release Unused Data";
            this.btnRelease.Click += new System.EventHandler(this.btnRelease_Click);
            // 
            // btnOpenDataFolder
            // 
            this.btnOpenDataFolder.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.arrow_open;
            this.btnOpenDataFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenDataFolder.Name = "btnOpenDataFolder";
            this.btnOpenDataFolder.Size = new System.Drawing.Size(134, 22);
            this.btnOpenDataFolder.Text = "Open Data Directory";
            this.btnOpenDataFolder.Click += new System.EventHandler(this.btnOpenDataFolder_Click);
            // 
            // btnReloadSelected
            // 
            this.btnReloadSelected.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.refresh_black;
            this.btnReloadSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReloadSelected.Name = "btnReloadSelected";
            this.btnReloadSelected.Size = new System.Drawing.Size(131, 22);
            this.btnReloadSelected.Text = "Reload Selected File";
            this.btnReloadSelected.Click += new System.EventHandler(this.btnReloadSelected_Click);
            // 
            // btnReloadAll
            // 
            this.btnReloadAll.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.refresh_black;
            this.btnReloadAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReloadAll.Name = "btnReloadAll";
            this.btnReloadAll.Size = new System.Drawing.Size(106, 22);
            this.btnReloadAll.Text = "Reload All Files";
            this.btnReloadAll.Click += new System.EventHandler(this.btnReloadAll_Click);
            // 
            // DataStatisticsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.tbxLoadingOutput);
            this.Controls.Add(this.ipInstrumentParams);
            this.Controls.Add(this.groupSeparator4);
            this.Controls.Add(this.groupSeparator3);
            this.Controls.Add(this.groupSeparator5);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.lbxData);
            this.Controls.Add(this.ipStatistics);
            this.Controls.Add(this.ipDataParams);
            this.Name = "DataStatisticsPage";
            this.Size = new System.Drawing.Size(866, 490);
            this.Load += new System.EventHandler(this.DataStatisticsPage_Load);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DataStatisticsPage_Scroll);
            this.Enter += new System.EventHandler(this.DataStatisticsPage_Enter);
            this.Leave += new System.EventHandler(this.DataStatisticsPage_Leave);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox lbxData;
        private ForexStrategyBuilder.Presentation.Controls.InfoPanel ipStatistics;
        private ForexStrategyBuilder.Presentation.Controls.InfoPanel ipDataParams;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator1;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator2;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator3;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator4;
        private ForexStrategyBuilder.Presentation.Controls.InfoPanel ipInstrumentParams;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator5;
        private System.Windows.Forms.TextBox tbxLoadingOutput;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnRelease;
        private System.Windows.Forms.ToolStripButton btnOpenDataFolder;
        private System.Windows.Forms.ToolStripButton btnReloadSelected;
        private System.Windows.Forms.ToolStripButton btnReloadAll;
    }
}
