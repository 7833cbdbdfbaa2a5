namespace ForexStrategyBuilder.Presentation.Components
{
    partial class GeneratorIndicatorsDialog
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneratorIndicatorsDialog));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnAllowAll = new System.Windows.Forms.ToolStripButton();
            this.btnBanAll = new System.Windows.Forms.ToolStripButton();
            this.ddbSlotType = new System.Windows.Forms.ToolStripDropDownButton();
            this.openingPointOfThePositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openingLogicConditionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closingPointOfThePositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closingLogicConditionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblBanned = new System.Windows.Forms.ToolStripLabel();
            this.contentPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // scrollFlowPanel
            // 
            this.scrollFlowPanel.Size = new System.Drawing.Size(312, 410);
            // 
            // contentPanel
            // 
            this.contentPanel.Location = new System.Drawing.Point(4, 56);
            this.contentPanel.Size = new System.Drawing.Size(312, 410);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.Location = new System.Drawing.Point(294, 1);
            // 
            // btnReset
            // 
            this.btnReset.FlatAppearance.BorderSize = 0;
            this.toolTip.SetToolTip(this.btnReset, "Reset all parameters to their default values.");
            // 
            // btnAccept
            // 
            this.btnAccept.FlatAppearance.BorderSize = 0;
            this.btnAccept.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 24, 143);
            this.btnAccept.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 117, 187);
            this.btnAccept.Location = new System.Drawing.Point(193, 474);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 24, 143);
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 117, 187);
            this.btnCancel.Location = new System.Drawing.Point(256, 474);
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAllowAll,
            this.btnBanAll,
            this.ddbSlotType,
            this.lblBanned});
            this.toolStrip.Location = new System.Drawing.Point(3, 28);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(314, 25);
            this.toolStrip.TabIndex = 1003;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnAllowAll
            // 
            this.btnAllowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAllowAll.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.optimizer_select_all;
            this.btnAllowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAllowAll.Name = "btnAllowAll";
            this.btnAllowAll.Size = new System.Drawing.Size(23, 22);
            this.btnAllowAll.Text = "Allow all indicators.";
            this.btnAllowAll.Click += new System.EventHandler(this.AllowAll_Click);
            // 
            // btnBanAll
            // 
            this.btnBanAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBanAll.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.optimizer_select_none;
            this.btnBanAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBanAll.Name = "btnBanAll";
            this.btnBanAll.Size = new System.Drawing.Size(23, 22);
            this.btnBanAll.Text = "Ban all indicators.";
            this.btnBanAll.Click += new System.EventHandler(this.BanAll_Click);
            // 
            // ddbSlotType
            // 
            this.ddbSlotType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbSlotType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openingPointOfThePositionToolStripMenuItem,
            this.openingLogicConditionToolStripMenuItem,
            this.closingPointOfThePositionToolStripMenuItem,
            this.closingLogicConditionToolStripMenuItem});
            this.ddbSlotType.Image = ((System.Drawing.Image)(resources.GetObject("ddbSlotType.Image")));
            this.ddbSlotType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbSlotType.Name = "ddbSlotType";
            this.ddbSlotType.Size = new System.Drawing.Size(177, 22);
            this.ddbSlotType.Text = "Opening Point of the Position";
            this.ddbSlotType.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.SlotType_DropDownItemClicked);
            // 
            // openingPointOfThePositionToolStripMenuItem
            // 
            this.openingPointOfThePositionToolStripMenuItem.Name = "openingPointOfThePositionToolStripMenuItem";
            this.openingPointOfThePositionToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.openingPointOfThePositionToolStripMenuItem.Text = "Opening Point of the Position";
            // 
            // openingLogicConditionToolStripMenuItem
            // 
            this.openingLogicConditionToolStripMenuItem.Name = "openingLogicConditionToolStripMenuItem";
            this.openingLogicConditionToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.openingLogicConditionToolStripMenuItem.Text = "Opening Logic Condition";
            // 
            // closingPointOfThePositionToolStripMenuItem
            // 
            this.closingPointOfThePositionToolStripMenuItem.Name = "closingPointOfThePositionToolStripMenuItem";
            this.closingPointOfThePositionToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.closingPointOfThePositionToolStripMenuItem.Text = "Closing Point of the Position";
            // 
            // closingLogicConditionToolStripMenuItem
            // 
            this.closingLogicConditionToolStripMenuItem.Name = "closingLogicConditionToolStripMenuItem";
            this.closingLogicConditionToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.closingLogicConditionToolStripMenuItem.Text = "Closing Logic Condition";
            // 
            // lblBanned
            // 
            this.lblBanned.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblBanned.Name = "lblBanned";
            this.lblBanned.Size = new System.Drawing.Size(56, 22);
            this.lblBanned.Text = "0 banned";
            // 
            // GeneratorIndicatorsDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.toolStrip);
            this.Name = "GeneratorIndicatorsDialog";
            this.Size = new System.Drawing.Size(320, 500);
            this.Resize += new System.EventHandler(this.View_Resize);
            this.Controls.SetChildIndex(this.contentPanel, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.btnReset, 0);
            this.Controls.SetChildIndex(this.btnAccept, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.toolStrip, 0);
            this.contentPanel.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton ddbSlotType;
        private System.Windows.Forms.ToolStripButton btnAllowAll;
        private System.Windows.Forms.ToolStripButton btnBanAll;
        private System.Windows.Forms.ToolStripLabel lblBanned;
        private System.Windows.Forms.ToolStripMenuItem openingPointOfThePositionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openingLogicConditionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closingPointOfThePositionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closingLogicConditionToolStripMenuItem;
    }
}
