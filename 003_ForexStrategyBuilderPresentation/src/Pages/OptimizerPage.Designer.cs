using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class OptimizerPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.Panel pnlLeftBase;
        private VerticalSplitter verticalSplitter1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private ScrollFlowPanel sfpParameters;
        private OptimizerHeaderLine optimizerHeader;
        private ControlStrip controlStrip;
        private System.Windows.Forms.Panel pnlCentralBase;
        private System.Windows.Forms.ToolStripTextBox tbxCollectionId;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnSelectAll;
        private System.Windows.Forms.ToolStripButton btnSelectNone;
        private System.Windows.Forms.ToolStripButton btnSelectRandom;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnSetStep5;
        private System.Windows.Forms.ToolStripButton btnSetStep10;
        private System.Windows.Forms.ToolStripButton btnSetStep15;
        private System.Windows.Forms.ToolStripButton btnSetStep20;
        private System.Windows.Forms.ToolStripButton btnSetStep25;
        private System.Windows.Forms.Panel pnlRightBase;
        private VerticalSplitter verticalSplitter2;
        private GroupSeparator grsepParameters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnReset;
        private System.Windows.Forms.ToolStripButton btnSettings;
        private System.Windows.Forms.ToolStripLabel lblCollection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel lblOOS;
        private System.Windows.Forms.ToolStripDropDownButton ddbOutOfSample;
        private System.Windows.Forms.ToolStripMenuItem itm20OOS;
        private System.Windows.Forms.ToolStripMenuItem itm30OOS;
        private System.Windows.Forms.ToolStripMenuItem itm40OOS;
        private System.Windows.Forms.ToolStripMenuItem itmInSample;
        private System.Windows.Forms.ToolStripMenuItem itm10OOS;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizerPage));
            this.pnlRightBase = new System.Windows.Forms.Panel();
            this.pnlCentralBase = new System.Windows.Forms.Panel();
            this.sfpParameters = new ScrollFlowPanel();
            this.optimizerHeader = new OptimizerHeaderLine();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSelectAll = new System.Windows.Forms.ToolStripButton();
            this.btnSelectNone = new System.Windows.Forms.ToolStripButton();
            this.btnSelectRandom = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetStep5 = new System.Windows.Forms.ToolStripButton();
            this.btnSetStep10 = new System.Windows.Forms.ToolStripButton();
            this.btnSetStep15 = new System.Windows.Forms.ToolStripButton();
            this.btnSetStep20 = new System.Windows.Forms.ToolStripButton();
            this.btnSetStep25 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnReset = new System.Windows.Forms.ToolStripButton();
            this.grsepParameters = new GroupSeparator();
            this.pnlLeftBase = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblOOS = new System.Windows.Forms.ToolStripLabel();
            this.ddbOutOfSample = new System.Windows.Forms.ToolStripDropDownButton();
            this.itmInSample = new System.Windows.Forms.ToolStripMenuItem();
            this.itm10OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm20OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm30OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm40OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lblCollection = new System.Windows.Forms.ToolStripLabel();
            this.tbxCollectionId = new System.Windows.Forms.ToolStripTextBox();
            this.verticalSplitter2 = new VerticalSplitter();
            this.verticalSplitter1 = new VerticalSplitter();
            this.controlStrip = new ControlStrip();
            this.pnlCentralBase.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRightBase
            // 
            this.pnlRightBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRightBase.Location = new System.Drawing.Point(790, 25);
            this.pnlRightBase.Name = "pnlRightBase";
            this.pnlRightBase.Padding = new System.Windows.Forms.Padding(2, 7, 3, 2);
            this.pnlRightBase.Size = new System.Drawing.Size(364, 492);
            this.pnlRightBase.TabIndex = 5;
            // 
            // pnlCentralBase
            // 
            this.pnlCentralBase.Controls.Add(this.sfpParameters);
            this.pnlCentralBase.Controls.Add(this.optimizerHeader);
            this.pnlCentralBase.Controls.Add(this.toolStrip1);
            this.pnlCentralBase.Controls.Add(this.grsepParameters);
            this.pnlCentralBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlCentralBase.Location = new System.Drawing.Point(272, 25);
            this.pnlCentralBase.Name = "pnlCentralBase";
            this.pnlCentralBase.Padding = new System.Windows.Forms.Padding(3, 5, 3, 2);
            this.pnlCentralBase.Size = new System.Drawing.Size(512, 492);
            this.pnlCentralBase.TabIndex = 4;
            // 
            // sfpParameters
            // 
            this.sfpParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sfpParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sfpParameters.Location = new System.Drawing.Point(3, 85);
            this.sfpParameters.Name = "sfpParameters";
            this.sfpParameters.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.sfpParameters.Size = new System.Drawing.Size(506, 405);
            this.sfpParameters.TabIndex = 0;
            // 
            // optimizerHeader
            // 
            this.optimizerHeader.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.optimizerHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.optimizerHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.optimizerHeader.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.optimizerHeader.Location = new System.Drawing.Point(3, 55);
            this.optimizerHeader.Name = "optimizerHeader";
            this.optimizerHeader.Size = new System.Drawing.Size(506, 30);
            this.optimizerHeader.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSelectAll,
            this.btnSelectNone,
            this.btnSelectRandom,
            this.toolStripSeparator4,
            this.btnSetStep5,
            this.btnSetStep10,
            this.btnSetStep15,
            this.btnSetStep20,
            this.btnSetStep25,
            this.toolStripSeparator5,
            this.btnReset});
            this.toolStrip1.Location = new System.Drawing.Point(3, 30);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(506, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectAll.Image = Properties.Resources.optimizer_select_all;
            this.btnSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(23, 22);
            this.btnSelectAll.Text = "Select all.";
            this.btnSelectAll.ToolTipText = "Select all parameters.";
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectNone.Image = Properties.Resources.optimizer_select_none;
            this.btnSelectNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(23, 22);
            this.btnSelectNone.Text = "Select none";
            this.btnSelectNone.ToolTipText = "Select none of the parameters.";
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // btnSelectRandom
            // 
            this.btnSelectRandom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectRandom.Image = Properties.Resources.optimizer_select_random;
            this.btnSelectRandom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectRandom.Name = "btnSelectRandom";
            this.btnSelectRandom.Size = new System.Drawing.Size(23, 22);
            this.btnSelectRandom.Text = "Select random";
            this.btnSelectRandom.ToolTipText = "Select random parameters.";
            this.btnSelectRandom.Click += new System.EventHandler(this.btnSelectRandom_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSetStep5
            // 
            this.btnSetStep5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSetStep5.Image = ((System.Drawing.Image)(resources.GetObject("btnSetStep5.Image")));
            this.btnSetStep5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetStep5.Name = "btnSetStep5";
            this.btnSetStep5.Size = new System.Drawing.Size(25, 22);
            this.btnSetStep5.Tag = "5";
            this.btnSetStep5.Text = "±5";
            this.btnSetStep5.ToolTipText = "Set Min / Max ± 5 steps.";
            this.btnSetStep5.Click += new System.EventHandler(this.btnSetStep25_Click);
            // 
            // btnSetStep10
            // 
            this.btnSetStep10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSetStep10.Image = ((System.Drawing.Image)(resources.GetObject("btnSetStep10.Image")));
            this.btnSetStep10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetStep10.Name = "btnSetStep10";
            this.btnSetStep10.Size = new System.Drawing.Size(31, 22);
            this.btnSetStep10.Tag = "10";
            this.btnSetStep10.Text = "±10";
            this.btnSetStep10.ToolTipText = "Set Min / Max ± 10 steps.";
            this.btnSetStep10.Click += new System.EventHandler(this.btnSetStep25_Click);
            // 
            // btnSetStep15
            // 
            this.btnSetStep15.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSetStep15.Image = ((System.Drawing.Image)(resources.GetObject("btnSetStep15.Image")));
            this.btnSetStep15.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetStep15.Name = "btnSetStep15";
            this.btnSetStep15.Size = new System.Drawing.Size(31, 22);
            this.btnSetStep15.Tag = "15";
            this.btnSetStep15.Text = "±15";
            this.btnSetStep15.ToolTipText = "Set Min / Max ± 15 steps.";
            this.btnSetStep15.Click += new System.EventHandler(this.btnSetStep25_Click);
            // 
            // btnSetStep20
            // 
            this.btnSetStep20.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSetStep20.Image = ((System.Drawing.Image)(resources.GetObject("btnSetStep20.Image")));
            this.btnSetStep20.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetStep20.Name = "btnSetStep20";
            this.btnSetStep20.Size = new System.Drawing.Size(31, 22);
            this.btnSetStep20.Tag = "20";
            this.btnSetStep20.Text = "±20";
            this.btnSetStep20.ToolTipText = "Set Min / Max ± 20 steps.";
            this.btnSetStep20.Click += new System.EventHandler(this.btnSetStep25_Click);
            // 
            // btnSetStep25
            // 
            this.btnSetStep25.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSetStep25.Image = ((System.Drawing.Image)(resources.GetObject("btnSetStep25.Image")));
            this.btnSetStep25.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetStep25.Name = "btnSetStep25";
            this.btnSetStep25.Size = new System.Drawing.Size(31, 22);
            this.btnSetStep25.Tag = "25";
            this.btnSetStep25.Text = "±25";
            this.btnSetStep25.ToolTipText = "Set Min / Max ± 25 steps.";
            this.btnSetStep25.Click += new System.EventHandler(this.btnSetStep25_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // btnReset
            // 
            this.btnReset.Image = Properties.Resources.refresh;
            this.btnReset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(117, 22);
            this.btnReset.Text = "Reset parameters";
            this.btnReset.ToolTipText = "Reset strategy parameters.";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // grsepParameters
            // 
            this.grsepParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.grsepParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grsepParameters.ForeColor = System.Drawing.Color.DodgerBlue;
            this.grsepParameters.Location = new System.Drawing.Point(3, 5);
            this.grsepParameters.Name = "grsepParameters";
            this.grsepParameters.Size = new System.Drawing.Size(506, 25);
            this.grsepParameters.TabIndex = 3;
            this.grsepParameters.TabStop = false;
            this.grsepParameters.Text = "Optimization Parameters";
            // 
            // pnlLeftBase
            // 
            this.pnlLeftBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftBase.Location = new System.Drawing.Point(0, 25);
            this.pnlLeftBase.Name = "pnlLeftBase";
            this.pnlLeftBase.Padding = new System.Windows.Forms.Padding(6, 7, 0, 2);
            this.pnlLeftBase.Size = new System.Drawing.Size(266, 492);
            this.pnlLeftBase.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSettings,
            this.toolStripSeparator1,
            this.lblOOS,
            this.ddbOutOfSample,
            this.toolStripSeparator2,
            this.lblCollection,
            this.tbxCollectionId});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1154, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnSettings
            // 
            this.btnSettings.Image = Properties.Resources.gear;
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(69, 22);
            this.btnSettings.Text = "Settings";
            this.btnSettings.ToolTipText = "Optimizer Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // lblOOS
            // 
            this.lblOOS.Name = "lblOOS";
            this.lblOOS.Size = new System.Drawing.Size(86, 22);
            this.lblOOS.Text = "Out of Sample:";
            // 
            // ddbOutOfSample
            // 
            this.ddbOutOfSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbOutOfSample.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmInSample,
            this.itm10OOS,
            this.itm20OOS,
            this.itm30OOS,
            this.itm40OOS});
            this.ddbOutOfSample.Image = ((System.Drawing.Image)(resources.GetObject("ddbOutOfSample.Image")));
            this.ddbOutOfSample.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbOutOfSample.Name = "ddbOutOfSample";
            this.ddbOutOfSample.Size = new System.Drawing.Size(72, 22);
            this.ddbOutOfSample.Text = "In Sample";
            this.ddbOutOfSample.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbOutOfSample_DropDownItemClicked);
            // 
            // itmInSample
            // 
            this.itmInSample.Name = "itmInSample";
            this.itmInSample.Size = new System.Drawing.Size(126, 22);
            this.itmInSample.Tag = "0";
            this.itmInSample.Text = "In Sample";
            // 
            // itm10OOS
            // 
            this.itm10OOS.Name = "itm10OOS";
            this.itm10OOS.Size = new System.Drawing.Size(126, 22);
            this.itm10OOS.Tag = "10";
            this.itm10OOS.Text = "10% OOS";
            // 
            // itm20OOS
            // 
            this.itm20OOS.Name = "itm20OOS";
            this.itm20OOS.Size = new System.Drawing.Size(126, 22);
            this.itm20OOS.Tag = "20";
            this.itm20OOS.Text = "20% OOS";
            // 
            // itm30OOS
            // 
            this.itm30OOS.Name = "itm30OOS";
            this.itm30OOS.Size = new System.Drawing.Size(126, 22);
            this.itm30OOS.Tag = "30";
            this.itm30OOS.Text = "30% OOS";
            // 
            // itm40OOS
            // 
            this.itm40OOS.Name = "itm40OOS";
            this.itm40OOS.Size = new System.Drawing.Size(126, 22);
            this.itm40OOS.Tag = "40";
            this.itm40OOS.Text = "40% OOS";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // lblCollection
            // 
            this.lblCollection.Name = "lblCollection";
            this.lblCollection.Size = new System.Drawing.Size(64, 22);
            this.lblCollection.Text = "Collection:";
            // 
            // tbxCollectionId
            // 
            this.tbxCollectionId.Name = "tbxCollectionId";
            this.tbxCollectionId.Size = new System.Drawing.Size(125, 25);
            this.tbxCollectionId.TextBox.MinimumSize = this.tbxCollectionId.TextBox.MaximumSize = new System.Drawing.Size(125, 0);
            this.tbxCollectionId.ToolTipText = "Optimizer will save the strategies in that collection.";
            // 
            // verticalSplitter2
            // 
            this.verticalSplitter2.Location = new System.Drawing.Point(784, 25);
            this.verticalSplitter2.Name = "verticalSplitter2";
            this.verticalSplitter2.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.verticalSplitter2.Size = new System.Drawing.Size(6, 492);
            this.verticalSplitter2.TabIndex = 6;
            this.verticalSplitter2.TabStop = false;
            // 
            // verticalSplitter1
            // 
            this.verticalSplitter1.Location = new System.Drawing.Point(266, 25);
            this.verticalSplitter1.Name = "verticalSplitter1";
            this.verticalSplitter1.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.verticalSplitter1.Size = new System.Drawing.Size(6, 492);
            this.verticalSplitter1.TabIndex = 2;
            this.verticalSplitter1.TabStop = false;
            // 
            // controlStrip
            // 
            this.controlStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.controlStrip.CollectedVisible = true;
            this.controlStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.controlStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.controlStrip.Location = new System.Drawing.Point(0, 517);
            this.controlStrip.Name = "controlStrip";
            this.controlStrip.ShownVisible = true;
            this.controlStrip.Size = new System.Drawing.Size(1154, 30);
            this.controlStrip.StartBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(238)))), ((int)(((byte)(144)))));
            this.controlStrip.StartForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.StartStopStatus = StartStopStatus.Stop;
            this.controlStrip.StopBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(69)))), ((int)(((byte)(0)))));
            this.controlStrip.StopForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.TabIndex = 3;
            // 
            // OptimizerPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlRightBase);
            this.Controls.Add(this.verticalSplitter2);
            this.Controls.Add(this.pnlCentralBase);
            this.Controls.Add(this.verticalSplitter1);
            this.Controls.Add(this.pnlLeftBase);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.controlStrip);
            this.Name = "OptimizerPage";
            this.Size = new System.Drawing.Size(1154, 547);
            this.Load += new System.EventHandler(this.OptimizerPage_Load);
            this.Enter += new System.EventHandler(this.OptimizerPage_Enter);
            this.Leave += new System.EventHandler(this.OptimizerPage_Leave);
            this.Resize += new System.EventHandler(this.OptimizerPage_Resize);
            this.pnlCentralBase.ResumeLayout(false);
            this.pnlCentralBase.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
