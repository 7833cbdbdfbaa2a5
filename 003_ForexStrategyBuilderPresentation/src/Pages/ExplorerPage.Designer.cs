namespace ForexStrategyBuilder.Presentation.Pages
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ForexStrategyBuilder.Presentation.Controls;
	using ForexStrategyBuilder.Presentation.Properties;

	/// <summary>
	/// ExplorerPage partial.
	/// </summary>
	public partial class ExplorerPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private Panel pnlRightBase;
		private VerticalSplitter verticalSplitterBottom;
		private JournalByBars journal;
		private JournalOrders journalOrders;
		private JournalPositions journalPositions;
		private HorizontalSplitter horizontalSplitter2;
		private ExplorerChart explorerChart;
		private Panel pnlRightLower;
		private HorizontalSplitter horizontalSplitter1;
		private ToolStrip toolStrip;
		private ToolStripButton btnPrevAmb;
		private ToolStripButton btnPrevDeal;
		private ToolStripButton btnNextDeal;
		private ToolStripButton btnNextAmb;
		private ToolStripLabel lblGoTo;
		private ToolStripTextBox tbxBar;
		private ToolStripButton btnGo;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton btnExport;

		#region Component Designer generated code

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			try 
			{
				pnlRightBase = new Panel();
				pnlRightLower = new Panel();
				journalPositions = new JournalPositions();
				horizontalSplitter1 = new HorizontalSplitter();
				journalOrders = new JournalOrders();
				horizontalSplitter2 = new HorizontalSplitter();
				explorerChart = new ExplorerChart();
				verticalSplitterBottom = new VerticalSplitter();
				journal = new JournalByBars();
				toolStrip = new ToolStrip();
				lblGoTo = new ToolStripLabel();
				tbxBar = new ToolStripTextBox();
				btnGo = new ToolStripButton();
				toolStripSeparator1 = new ToolStripSeparator();
				btnPrevAmb = new ToolStripButton();
				btnPrevDeal = new ToolStripButton();
				btnNextDeal = new ToolStripButton();
				btnNextAmb = new ToolStripButton();
				toolStripSeparator2 = new ToolStripSeparator();
				btnExport = new ToolStripButton();
				pnlRightBase.SuspendLayout();
				pnlRightLower.SuspendLayout();
				toolStrip.SuspendLayout();
				SuspendLayout();
				// 
				// pnlRightBase
				// 
				pnlRightBase.Controls.Add(pnlRightLower);
				pnlRightBase.Controls.Add(horizontalSplitter2);
				pnlRightBase.Controls.Add(explorerChart);
				pnlRightBase.Dock = DockStyle.Fill;
				pnlRightBase.Location = new Point(311, 25);
				pnlRightBase.Name = "pnlRightBase";
				pnlRightBase.Size = new Size(378, 361);
				pnlRightBase.TabIndex = 0;
				// 
				// pnlRightLower
				// 
				pnlRightLower.Controls.Add(journalPositions);
				pnlRightLower.Controls.Add(horizontalSplitter1);
				pnlRightLower.Controls.Add(journalOrders);
				pnlRightLower.Dock = DockStyle.Fill;
				pnlRightLower.Location = new Point(0, 106);
				pnlRightLower.Name = "pnlRightLower";
				pnlRightLower.Size = new Size(378, 255);
				pnlRightLower.TabIndex = 5;
				pnlRightLower.Resize += pnlRightLower_Resize;
				// 
				// journalPositions
				// 
				journalPositions.Dock = DockStyle.Fill;
				journalPositions.Font = new Font("Microsoft Sans Serif", 9F);
				journalPositions.GridColor = Color.FromArgb(153, 163, 204);
				journalPositions.IsInfoInCurrency = false;
				journalPositions.Location = new Point(0, 149);
				journalPositions.Name = "journalPositions";
				journalPositions.SelectedBar = 0;
				journalPositions.SelectedRowBackColor = Color.FromArgb(215, 215, 255);
				journalPositions.SelectedRowForeColor = Color.FromArgb(0, 0, 0);
				journalPositions.Size = new Size(378, 106);
				journalPositions.TabIndex = 2;
				journalPositions.TableHeaderBack = Color.FromArgb(102, 153, 204);
				journalPositions.TableHeaderFore = Color.FromArgb(255, 255, 255);
				journalPositions.Text = "Journal Positions";
				// 
				// horizontalSplitter1
				// 
				horizontalSplitter1.BackColor = SystemColors.ControlDark;
				horizontalSplitter1.Dock = DockStyle.Top;
				horizontalSplitter1.Location = new Point(0, 144);
				horizontalSplitter1.Name = "horizontalSplitter1";
				horizontalSplitter1.PageColor = Color.FromArgb(246, 246, 246);
				horizontalSplitter1.Size = new Size(378, 5);
				horizontalSplitter1.TabIndex = 3;
				horizontalSplitter1.TabStop = false;
				// 
				// journalOrders
				// 
				journalOrders.Dock = DockStyle.Top;
				journalOrders.Font = new Font("Microsoft Sans Serif", 9F);
				journalOrders.GridColor = Color.FromArgb(153, 163, 204);
				journalOrders.IsInfoInCurrency = false;
				journalOrders.Location = new Point(0, 0);
				journalOrders.Name = "journalOrders";
				journalOrders.SelectedBar = 0;
				journalOrders.SelectedRowBackColor = Color.FromArgb(215, 215, 255);
				journalOrders.SelectedRowForeColor = Color.FromArgb(0, 0, 0);
				journalOrders.Size = new Size(378, 144);
				journalOrders.TabIndex = 0;
				journalOrders.TableHeaderBack = Color.FromArgb(102, 153, 204);
				journalOrders.TableHeaderFore = Color.FromArgb(255, 255, 255);
				journalOrders.Text = "Orders";
				// 
				// horizontalSplitter2
				// 
				horizontalSplitter2.BackColor = SystemColors.ControlDark;
				horizontalSplitter2.Dock = DockStyle.Top;
				horizontalSplitter2.Location = new Point(0, 101);
				horizontalSplitter2.Name = "horizontalSplitter2";
				horizontalSplitter2.PageColor = Color.FromArgb(246, 246, 246);
				horizontalSplitter2.Size = new Size(378, 5);
				horizontalSplitter2.TabIndex = 3;
				horizontalSplitter2.TabStop = false;
				// 
				// explorerChart
				// 
				explorerChart.ColorBarBlack = Color.Empty;
				explorerChart.ColorBarWhite = Color.Empty;
				explorerChart.ColorChartGrid = Color.Empty;
				explorerChart.ColorSignalRed = Color.Empty;
				explorerChart.ColorTradeClose = Color.Empty;
				explorerChart.ColorTradeLong = Color.Empty;
				explorerChart.ColorTradeShort = Color.Empty;
				explorerChart.Dock = DockStyle.Top;
				explorerChart.Font = new Font("Microsoft Sans Serif", 9F);
				explorerChart.Location = new Point(0, 0);
				explorerChart.Name = "explorerChart";
				explorerChart.SelectedBar = 0;
				explorerChart.Size = new Size(378, 101);
				explorerChart.TabIndex = 4;
				explorerChart.TableHeaderBack = Color.FromArgb(102, 153, 204);
				explorerChart.TableHeaderFore = Color.FromArgb(255, 255, 255);
				explorerChart.Text = "explorerChart1";
				// 
				// verticalSplitterBottom
				// 
				verticalSplitterBottom.BackColor = SystemColors.ControlDark;
				verticalSplitterBottom.Location = new Point(305, 25);
				verticalSplitterBottom.Name = "verticalSplitterBottom";
				verticalSplitterBottom.PageColor = Color.FromArgb(246, 246, 246);
				verticalSplitterBottom.Size = new Size(6, 361);
				verticalSplitterBottom.TabIndex = 1;
				verticalSplitterBottom.TabStop = false;
				// 
				// journal
				// 
				journal.Dock = DockStyle.Left;
				journal.Font = new Font("Microsoft Sans Serif", 9F);
				journal.GridColor = Color.FromArgb(153, 163, 204);
				journal.IsInfoInCurrency = false;
				journal.Location = new Point(0, 25);
				journal.Name = "journal";
				journal.SelectedRowBackColor = Color.FromArgb(215, 215, 255);
				journal.SelectedRowForeColor = Color.FromArgb(0, 0, 0);
				journal.Size = new Size(305, 361);
				journal.TabIndex = 1;
				journal.TableHeaderBack = Color.FromArgb(102, 153, 204);
				journal.TableHeaderFore = Color.FromArgb(255, 255, 255);
				journal.Text = "Journal by Bars";
				journal.WarningRowBackColor = Color.FromArgb(243, 213, 189);
				journal.WarningRowForeColor = Color.FromArgb(0, 0, 0);
				// 
				// toolStrip
				// 
				toolStrip.GripStyle = ToolStripGripStyle.Hidden;
				toolStrip.Items.AddRange(new ToolStripItem[] {
            lblGoTo,
            tbxBar,
            btnGo,
            toolStripSeparator1,
            btnPrevAmb,
            btnPrevDeal,
            btnNextDeal,
            btnNextAmb,
            toolStripSeparator2,
            btnExport});
				toolStrip.Location = new Point(0, 0);
				toolStrip.Name = "toolStrip";
				toolStrip.Size = new Size(689, 25);
				toolStrip.TabIndex = 2;
				toolStrip.Text = "toolStrip1";
				// 
				// lblGoTo
				// 
				lblGoTo.Margin = new Padding(10, 1, 0, 2);
				lblGoTo.Name = "lblGoTo";
				lblGoTo.Size = new Size(72, 22);
				lblGoTo.Text = "Bar number:";
				// 
				// tbxBar
				// 
				tbxBar.Name = "tbxBar";
				tbxBar.Size = new Size(100, 25);
				tbxBar.TextBox.MinimumSize = tbxBar.TextBox.MaximumSize = new Size(100, 0);
				tbxBar.ToolTipText = "Bar number";
				tbxBar.KeyUp += tbxBar_KeyUp;
				tbxBar.TextChanged += tbxBar_TextChanged;
				// 
				// btnGo
				// 
				btnGo.DisplayStyle = ToolStripItemDisplayStyle.Image;
				btnGo.Image = Resources.goto_next;
				btnGo.ImageTransparentColor = Color.Magenta;
				btnGo.Name = "btnGo";
				btnGo.Size = new Size(23, 22);
				btnGo.Text = "Go";
				btnGo.ToolTipText = "Go to the entered bar";
				btnGo.Click += btnGo_Click;
				// 
				// toolStripSeparator1
				// 
				toolStripSeparator1.Name = "toolStripSeparator1";
				toolStripSeparator1.Size = new Size(6, 25);
				// 
				// btnPrevAmb
				// 
				btnPrevAmb.ForeColor = SystemColors.ControlText;
				btnPrevAmb.Image = Resources.goto_prev_red;
				btnPrevAmb.ImageTransparentColor = Color.Magenta;
				btnPrevAmb.Name = "btnPrevAmb";
				btnPrevAmb.Size = new Size(115, 22);
				btnPrevAmb.Text = "Prev Ambiguous";
				btnPrevAmb.ToolTipText = "Scroll to previous ambiguous bar";
				btnPrevAmb.Click += btnPrevAmb_Click;
				// 
				// btnPrevDeal
				// 
				btnPrevDeal.Image = Resources.goto_prev;
				btnPrevDeal.ImageTransparentColor = Color.Magenta;
				btnPrevDeal.Name = "btnPrevDeal";
				btnPrevDeal.Size = new Size(76, 22);
				btnPrevDeal.Text = "Prev Deal";
				btnPrevDeal.ToolTipText = "Scroll to previous deal";
				btnPrevDeal.Click += btnPrevDeal_Click;
				// 
				// btnNextDeal
				// 
				btnNextDeal.Image = Resources.goto_next;
				btnNextDeal.ImageTransparentColor = Color.Magenta;
				btnNextDeal.Name = "btnNextDeal";
				btnNextDeal.Size = new Size(77, 22);
				btnNextDeal.Text = "Next Deal";
				btnNextDeal.TextImageRelation = TextImageRelation.TextBeforeImage;
				btnNextDeal.ToolTipText = "Scroll to next deal";
				btnNextDeal.Click += btnNextDeal_Click;
				// 
				// btnNextAmb
				// 
				btnNextAmb.Image = Resources.goto_next_red;
				btnNextAmb.ImageTransparentColor = Color.Magenta;
				btnNextAmb.Name = "btnNextAmb";
				btnNextAmb.Size = new Size(116, 22);
				btnNextAmb.Text = "Next Ambiguous";
				btnNextAmb.TextImageRelation = TextImageRelation.TextBeforeImage;
				btnNextAmb.ToolTipText = "Scroll to next ambiguous bar";
				btnNextAmb.Click += btnNextAmb_Click;
				// 
				// toolStripSeparator2
				// 
				toolStripSeparator2.Name = "toolStripSeparator2";
				toolStripSeparator2.Size = new Size(6, 25);
				// 
				// btnExport
				// 
				btnExport.Image = Resources.excel;
				btnExport.ImageTransparentColor = Color.Magenta;
				btnExport.Name = "btnExport";
				btnExport.Size = new Size(60, 22);
				btnExport.Text = "Export";
				btnExport.ToolTipText = "Export the Journal to an Excel spreadsheet";
				btnExport.Click += btnExport_Click;
				// 
				// ExplorerPage
				// 
				AutoScaleMode = AutoScaleMode.Inherit;
				Controls.Add(pnlRightBase);
				Controls.Add(verticalSplitterBottom);
				Controls.Add(journal);
				Controls.Add(toolStrip);
				Name = "ExplorerPage";
				Size = new Size(689, 386);
				Load += ExplorerPage_Load;
				Enter += ExplorerPage_Enter;
				Leave += ExplorerPage_Leave;
				Resize += ExplorerPage_Resize;
				pnlRightBase.ResumeLayout(false);
				pnlRightLower.ResumeLayout(false);
				toolStrip.ResumeLayout(false);
				toolStrip.PerformLayout();
				ResumeLayout(false);
				PerformLayout();
			}
			catch (Exception)
			{
				throw;
			}
		}

		#endregion
	}
}
