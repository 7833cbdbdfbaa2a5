namespace ForexStrategyBuilder.Presentation.Pages
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using ForexStrategyBuilder.Presentation.Controls;

    public partial class PortfolioPage
    {
        private IContainer components = null;
        private CheckedListBox checkedListBox;
        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;
        private InfoPanel infoPanel;
        private GroupSeparator groupSeparator3;
        private Chart chart;
        private HorizontalSplitter splitter1;
        private ToolStrip toolStrip;
        private ToolStripButton btnRecalculate;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnExport;

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Series series1 = new Series();
            this.checkedListBox = new CheckedListBox();
            this.groupSeparator1 = new GroupSeparator();
            this.groupSeparator2 = new GroupSeparator();
            this.infoPanel = new InfoPanel();
            this.groupSeparator3 = new GroupSeparator();
            this.chart = new Chart();
            this.splitter1 = new HorizontalSplitter();
            this.toolStrip = new ToolStrip();
            this.btnRecalculate = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnExport = new ToolStripButton();
            ((ISupportInitialize)(this.chart)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();

            // checkedListBox
            this.checkedListBox.BorderStyle = BorderStyle.None;
            this.checkedListBox.Dock = DockStyle.Top;
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.IntegralHeight = false;
            this.checkedListBox.Location = new Point(0, 54);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new Size(258, 90);
            this.checkedListBox.TabIndex = 0;
            this.checkedListBox.ItemCheck += new ItemCheckEventHandler(this.checkedListBox_ItemCheck);
            this.checkedListBox.Resize += new System.EventHandler(this.checkedListBox_Resize);

            // groupSeparator1
            this.groupSeparator1.Dock = DockStyle.Top;
            this.groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = Color.FromArgb(64, 64, 64);
            this.groupSeparator1.Location = new Point(0, 25);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new Size(258, 29);
            this.groupSeparator1.TabIndex = 1;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Strategies";

            // groupSeparator2
            this.groupSeparator2.Dock = DockStyle.Top;
            this.groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = Color.FromArgb(64, 64, 64);
            this.groupSeparator2.Location = new Point(0, 148);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new Size(258, 29);
            this.groupSeparator2.TabIndex = 2;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Statistics";

            // infoPanel
            this.infoPanel.BackColor = Color.FromArgb(246, 246, 246);
            this.infoPanel.BackColorBad = Color.FromArgb(243, 213, 189);
            this.infoPanel.BackColorGood = Color.FromArgb(199, 225, 186);
            this.infoPanel.BackColorVeryBad = Color.FromArgb(228, 77, 46);
            this.infoPanel.BackColorVeryGood = Color.FromArgb(98, 139, 97);
            this.infoPanel.BackColorWarning = Color.FromArgb(249, 214, 84);
            this.infoPanel.CatchFocusOnHover = false;
            this.infoPanel.Dock = DockStyle.Fill;
            this.infoPanel.ForeColor = Color.FromArgb(30, 30, 30);
            this.infoPanel.ForeColorBad = Color.FromArgb(0, 0, 0);
            this.infoPanel.ForeColorGood = Color.FromArgb(0, 0, 0);
            this.infoPanel.ForeColorVeryBad = Color.FromArgb(0, 0, 0);
            this.infoPanel.ForeColorVeryGood = Color.FromArgb(0, 0, 0);
            this.infoPanel.ForeColorWarning = Color.FromArgb(0, 0, 0);
            this.infoPanel.Location = new Point(0, 177);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(258, 83);
            this.infoPanel.TabIndex = 3;
            this.infoPanel.Text = "infoPanel1";

            // groupSeparator3
            this.groupSeparator3.Dock = DockStyle.Bottom;
            this.groupSeparator3.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator3.ForeColor = Color.FromArgb(64, 64, 64);
            this.groupSeparator3.Location = new Point(0, 260);
            this.groupSeparator3.Name = "groupSeparator3";
            this.groupSeparator3.Size = new Size(258, 29);
            this.groupSeparator3.TabIndex = 4;
            this.groupSeparator3.TabStop = false;
            this.groupSeparator3.Text = "Portfolio Chart";

            // chart
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            this.chart.Dock = DockStyle.Bottom;
            this.chart.Location = new Point(0, 289);
            this.chart.Name = "chart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = SeriesChartType.FastLine;
            series1.Name = "Series1";
            series1.YAxisType = AxisType.Secondary;
            this.chart.Series.Add(series1);
            this.chart.Size = new Size(258, 157);
            this.chart.TabIndex = 5;
            this.chart.Text = "chart1";

            // splitter1
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(0, 144);
            this.splitter1.Name = "splitter1";
            this.splitter1.PageColor = Color.FromArgb(246, 246, 246);
            this.splitter1.Size = new Size(258, 4);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;

            // toolStrip
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.btnRecalculate, this.toolStripSeparator1, this.btnExport });
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(258, 25);
            this.toolStrip.TabIndex = 6;
            this.toolStrip.Text = "toolStrip";

            // btnRecalculate
            this.btnRecalculate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnRecalculate.Image = Properties.Resources.refresh_black;
            this.btnRecalculate.ImageTransparentColor = Color.Magenta;
            this.btnRecalculate.Name = "btnRecalculate";
            this.btnRecalculate.Size = new Size(23, 22);
            this.btnRecalculate.Text = "Recalculate";
            this.btnRecalculate.Click += new System.EventHandler(this.btnRecalculate_Click);

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);

            // btnExport
            this.btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = Properties.Resources.excel;
            this.btnExport.ImageTransparentColor = Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(23, 22);
            this.btnExport.Text = "Export Portfolio";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);

            // PortfolioPage
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.groupSeparator3);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.checkedListBox);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.toolStrip);
            this.Name = "PortfolioPage";
            this.Size = new Size(258, 446);
            this.Load += new System.EventHandler(this.PortfolioPage_Load);
            this.Resize += new System.EventHandler(this.PortfolioPage_Resize);
            ((ISupportInitialize)(this.chart)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
