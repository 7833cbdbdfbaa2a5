namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class CustomCodePage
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
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chbxShowCustomIndicators = new System.Windows.Forms.CheckBox();
            this.chbxUseCustomIndicators = new System.Windows.Forms.CheckBox();
            this.groupSeparator1 = new Presentation.Controls.GroupSeparator();
            this.linkReloadFiles = new System.Windows.Forms.LinkLabel();
            this.linkTestCustomIndicators = new System.Windows.Forms.LinkLabel();
            this.linkOpenFolder = new System.Windows.Forms.LinkLabel();
            this.linkGoForum = new System.Windows.Forms.LinkLabel();
            this.chbxOverrideMainIndicator = new System.Windows.Forms.CheckBox();
            this.groupSeparator2 = new Presentation.Controls.GroupSeparator();
            this.chbxUseCustomAccountStats = new System.Windows.Forms.CheckBox();
            this.linkReloadSelectedCustomCode = new System.Windows.Forms.LinkLabel();
            this.linkOpenCodeFolder = new System.Windows.Forms.LinkLabel();
            this.linkGotToDevForum = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // chbxShowCustomIndicators
            // 
            this.chbxShowCustomIndicators.AutoSize = true;
            this.chbxShowCustomIndicators.Location = new System.Drawing.Point(35, 76);
            this.chbxShowCustomIndicators.Name = "chbxShowCustomIndicators";
            this.chbxShowCustomIndicators.Size = new System.Drawing.Size(225, 19);
            this.chbxShowCustomIndicators.TabIndex = 1;
            this.chbxShowCustomIndicators.Text = "Show custom indicators in output log";
            this.chbxShowCustomIndicators.UseVisualStyleBackColor = true;
            this.chbxShowCustomIndicators.CheckedChanged += new System.EventHandler(this.ShowCustomIndicators_CheckedChanged);
            // 
            // chbxUseCustomIndicators
            // 
            this.chbxUseCustomIndicators.AutoSize = true;
            this.chbxUseCustomIndicators.Location = new System.Drawing.Point(35, 51);
            this.chbxUseCustomIndicators.Name = "chbxUseCustomIndicators";
            this.chbxUseCustomIndicators.Size = new System.Drawing.Size(203, 19);
            this.chbxUseCustomIndicators.TabIndex = 0;
            this.chbxUseCustomIndicators.Text = "Load custom indicators at startup";
            this.chbxUseCustomIndicators.UseVisualStyleBackColor = true;
            this.chbxUseCustomIndicators.CheckedChanged += new System.EventHandler(this.UseCustomIndicators_CheckedChanged);
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator1.Location = new System.Drawing.Point(26, 18);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(432, 27);
            this.groupSeparator1.TabIndex = 108;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Custom Indicators";
            // 
            // linkReloadFiles
            // 
            this.linkReloadFiles.AutoSize = true;
            this.linkReloadFiles.Location = new System.Drawing.Point(32, 143);
            this.linkReloadFiles.Name = "linkReloadFiles";
            this.linkReloadFiles.Size = new System.Drawing.Size(141, 15);
            this.linkReloadFiles.TabIndex = 3;
            this.linkReloadFiles.TabStop = true;
            this.linkReloadFiles.Text = "Reload custom indicators";
            this.linkReloadFiles.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ReloadCustomIndicators_LinkClicked);
            // 
            // linkTestCustomIndicators
            // 
            this.linkTestCustomIndicators.AutoSize = true;
            this.linkTestCustomIndicators.Location = new System.Drawing.Point(32, 168);
            this.linkTestCustomIndicators.Name = "linkTestCustomIndicators";
            this.linkTestCustomIndicators.Size = new System.Drawing.Size(132, 15);
            this.linkTestCustomIndicators.TabIndex = 4;
            this.linkTestCustomIndicators.TabStop = true;
            this.linkTestCustomIndicators.Text = "Test custom indicators...";
            this.linkTestCustomIndicators.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TestCustomIndicators_LinkClicked);
            // 
            // linkOpenFolder
            // 
            this.linkOpenFolder.AutoSize = true;
            this.linkOpenFolder.Location = new System.Drawing.Point(32, 193);
            this.linkOpenFolder.Name = "linkOpenFolder";
            this.linkOpenFolder.Size = new System.Drawing.Size(134, 15);
            this.linkOpenFolder.TabIndex = 5;
            this.linkOpenFolder.TabStop = true;
            this.linkOpenFolder.Text = "Open indicators folder...";
            this.linkOpenFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOpenFolder_LinkClicked);
            // 
            // linkGoForum
            // 
            this.linkGoForum.AutoSize = true;
            this.linkGoForum.Location = new System.Drawing.Point(32, 220);
            this.linkGoForum.Name = "linkGoForum";
            this.linkGoForum.Size = new System.Drawing.Size(136, 15);
            this.linkGoForum.TabIndex = 6;
            this.linkGoForum.TabStop = true;
            this.linkGoForum.Text = "Go to indicators forum...";
            this.linkGoForum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGoForum_LinkClicked);
            // 
            // chbxOverrideMainIndicator
            // 
            this.chbxOverrideMainIndicator.AutoSize = true;
            this.chbxOverrideMainIndicator.Location = new System.Drawing.Point(35, 101);
            this.chbxOverrideMainIndicator.Name = "chbxOverrideMainIndicator";
            this.chbxOverrideMainIndicator.Size = new System.Drawing.Size(212, 19);
            this.chbxOverrideMainIndicator.TabIndex = 2;
            this.chbxOverrideMainIndicator.Text = "Allow overriding of main indicators";
            this.chbxOverrideMainIndicator.UseVisualStyleBackColor = true;
            this.chbxOverrideMainIndicator.CheckedChanged += new System.EventHandler(this.OverrideMainIndicator_CheckedChanged);
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator2.Location = new System.Drawing.Point(26, 256);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new System.Drawing.Size(432, 27);
            this.groupSeparator2.TabIndex = 108;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Custom Code";
            // 
            // chbxUseCustomAccountStats
            // 
            this.chbxUseCustomAccountStats.AutoSize = true;
            this.chbxUseCustomAccountStats.Location = new System.Drawing.Point(35, 289);
            this.chbxUseCustomAccountStats.Name = "chbxUseCustomAccountStats";
            this.chbxUseCustomAccountStats.Size = new System.Drawing.Size(242, 19);
            this.chbxUseCustomAccountStats.TabIndex = 7;
            this.chbxUseCustomAccountStats.Text = "Load custom account statistics at startup";
            this.chbxUseCustomAccountStats.UseVisualStyleBackColor = true;
            this.chbxUseCustomAccountStats.CheckedChanged += new System.EventHandler(this.UseCustomIndicators_CheckedChanged);
            // 
            // linkReloadSelectedCustomCode
            // 
            this.linkReloadSelectedCustomCode.AutoSize = true;
            this.linkReloadSelectedCustomCode.Location = new System.Drawing.Point(32, 329);
            this.linkReloadSelectedCustomCode.Name = "linkReloadSelectedCustomCode";
            this.linkReloadSelectedCustomCode.Size = new System.Drawing.Size(161, 15);
            this.linkReloadSelectedCustomCode.TabIndex = 8;
            this.linkReloadSelectedCustomCode.TabStop = true;
            this.linkReloadSelectedCustomCode.Text = "Reload selected custom code";
            this.linkReloadSelectedCustomCode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReloadSelectedCustomCode_LinkClicked);
            // 
            // linkOpenCodeFolder
            // 
            this.linkOpenCodeFolder.AutoSize = true;
            this.linkOpenCodeFolder.Location = new System.Drawing.Point(32, 354);
            this.linkOpenCodeFolder.Name = "linkOpenCodeFolder";
            this.linkOpenCodeFolder.Size = new System.Drawing.Size(151, 15);
            this.linkOpenCodeFolder.TabIndex = 9;
            this.linkOpenCodeFolder.TabStop = true;
            this.linkOpenCodeFolder.Text = "Open custom code folder...";
            this.linkOpenCodeFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOpenCodeFolder_LinkClicked);
            // 
            // linkGotToDevForum
            // 
            this.linkGotToDevForum.AutoSize = true;
            this.linkGotToDevForum.Location = new System.Drawing.Point(32, 381);
            this.linkGotToDevForum.Name = "linkGotToDevForum";
            this.linkGotToDevForum.Size = new System.Drawing.Size(141, 15);
            this.linkGotToDevForum.TabIndex = 10;
            this.linkGotToDevForum.TabStop = true;
            this.linkGotToDevForum.Text = "Go to developers forum...";
            this.linkGotToDevForum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGotToDevForum_LinkClicked);
            // 
            // CustomCodePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.chbxOverrideMainIndicator);
            this.Controls.Add(this.chbxShowCustomIndicators);
            this.Controls.Add(this.chbxUseCustomAccountStats);
            this.Controls.Add(this.chbxUseCustomIndicators);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.linkGotToDevForum);
            this.Controls.Add(this.linkOpenCodeFolder);
            this.Controls.Add(this.linkGoForum);
            this.Controls.Add(this.linkOpenFolder);
            this.Controls.Add(this.linkReloadSelectedCustomCode);
            this.Controls.Add(this.linkTestCustomIndicators);
            this.Controls.Add(this.linkReloadFiles);
            this.Name = "CustomCodePage";
            this.Size = new System.Drawing.Size(518, 427);
            this.Load += new System.EventHandler(this.CustomCodePage_Load);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.CustomCodePage_Scroll);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chbxShowCustomIndicators;
        private System.Windows.Forms.CheckBox chbxUseCustomIndicators;
        private Controls.GroupSeparator groupSeparator1;
        private System.Windows.Forms.LinkLabel linkReloadFiles;
        private System.Windows.Forms.LinkLabel linkTestCustomIndicators;
        private System.Windows.Forms.LinkLabel linkOpenFolder;
        private System.Windows.Forms.LinkLabel linkGoForum;
        private System.Windows.Forms.CheckBox chbxOverrideMainIndicator;
        private Controls.GroupSeparator groupSeparator2;
        private System.Windows.Forms.CheckBox chbxUseCustomAccountStats;
        private System.Windows.Forms.LinkLabel linkReloadSelectedCustomCode;
        private System.Windows.Forms.LinkLabel linkOpenCodeFolder;
        private System.Windows.Forms.LinkLabel linkGotToDevForum;
    }
}
