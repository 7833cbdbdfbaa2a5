namespace ForexStrategyBuilder.Presentation.Pages
{
    sealed partial class DataSourcesPage
    {
        private System.ComponentModel.IContainer components;
        private Controls.DragDropList.DragDropListBox lbxDataSources;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.Label lblNewName;
        private System.Windows.Forms.TextBox tbxNewDirectory;
        private System.Windows.Forms.TextBox tbxNewDataSourceName;
        private System.Windows.Forms.Button btnNewBrowse;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.CheckBox chbxCopySymbols;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ComboBox cbxDataSources;
        private System.Windows.Forms.Label lblSettingsDirectory;
        private System.Windows.Forms.TextBox tbxSettingsDescription;
        private System.Windows.Forms.Button btnSettingsBrowse;
        private System.Windows.Forms.Label lblSettingsDescription;
        private System.Windows.Forms.TextBox tbxSettingsDirectory;
        private System.Windows.Forms.CheckBox chnxCutSatSunData;
        private System.Windows.Forms.CheckBox chbxFillGaps;
        private System.Windows.Forms.CheckBox chbxCutOffBadData;
        private System.Windows.Forms.CheckBox chbxCheckData;
        private System.Windows.Forms.CheckBox chbCreateDir;
        private System.Windows.Forms.LinkLabel linkReloadFiles;
        private System.Windows.Forms.LinkLabel linkOpenDataDir;
        private Controls.GroupSeparator groupSeparator1;
        private Controls.GroupSeparator groupSeparator2;
        private Controls.GroupSeparator groupSeparator3;
        private System.Windows.Forms.CheckBox chbxCacheData;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox cbxFromDataSource;
        private System.Windows.Forms.Label label1;
        private Controls.GroupSeparator groupSeparator4;
        private System.Windows.Forms.Button btnImportSymbols;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnImportInstrumentXml;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxConnectionId;
        private System.Windows.Forms.Button btnImportMT4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourcesPage));
            linkReloadFiles = new System.Windows.Forms.LinkLabel();
            linkOpenDataDir = new System.Windows.Forms.LinkLabel();
            chnxCutSatSunData = new System.Windows.Forms.CheckBox();
            chbxFillGaps = new System.Windows.Forms.CheckBox();
            chbxCutOffBadData = new System.Windows.Forms.CheckBox();
            chbxCheckData = new System.Windows.Forms.CheckBox();
            lblSettingsDirectory = new System.Windows.Forms.Label();
            tbxSettingsDescription = new System.Windows.Forms.TextBox();
            btnSettingsBrowse = new System.Windows.Forms.Button();
            lblSettingsDescription = new System.Windows.Forms.Label();
            tbxSettingsDirectory = new System.Windows.Forms.TextBox();
            lbxDataSources = new Controls.DragDropList.DragDropListBox();
            btnDelete = new System.Windows.Forms.Button();
            chbCreateDir = new System.Windows.Forms.CheckBox();
            cbxDataSources = new System.Windows.Forms.ComboBox();
            chbxCopySymbols = new System.Windows.Forms.CheckBox();
            lblFolder = new System.Windows.Forms.Label();
            lblNewName = new System.Windows.Forms.Label();
            tbxNewDirectory = new System.Windows.Forms.TextBox();
            tbxNewDataSourceName = new System.Windows.Forms.TextBox();
            btnNewBrowse = new System.Windows.Forms.Button();
            btnAdd = new System.Windows.Forms.Button();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            groupSeparator1 = new Controls.GroupSeparator();
            groupSeparator2 = new Controls.GroupSeparator();
            groupSeparator3 = new Controls.GroupSeparator();
            chbxCacheData = new System.Windows.Forms.CheckBox();
            toolTip = new System.Windows.Forms.ToolTip(components);
            groupSeparator4 = new Controls.GroupSeparator();
            label1 = new System.Windows.Forms.Label();
            cbxFromDataSource = new System.Windows.Forms.ComboBox();
            btnImportSymbols = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            btnImportInstrumentXml = new System.Windows.Forms.Button();
            btnImportMT4 = new System.Windows.Forms.Button();
            tbxConnectionId = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            // 
            // linkReloadFiles
            // 
            linkReloadFiles.AutoSize = true;
            linkReloadFiles.Location = new System.Drawing.Point(483, 160);
            linkReloadFiles.Name = "linkReloadFiles";
            linkReloadFiles.Size = new System.Drawing.Size(96, 15);
            linkReloadFiles.TabIndex = 9;
            linkReloadFiles.TabStop = true;
            linkReloadFiles.Text = "Reload Data Files";
            toolTip.SetToolTip(linkReloadFiles, "Files currently used by Generator or Optimizer will not be reloaded.");
            linkReloadFiles.LinkClicked += linkReloadFiles_LinkClicked;
            // 
            // linkOpenDataDir
            // 
            linkOpenDataDir.AutoSize = true;
            linkOpenDataDir.Location = new System.Drawing.Point(483, 184);
            linkOpenDataDir.Name = "linkOpenDataDir";
            linkOpenDataDir.Size = new System.Drawing.Size(114, 15);
            linkOpenDataDir.TabIndex = 10;
            linkOpenDataDir.TabStop = true;
            linkOpenDataDir.Text = "Open Data Directory";
            linkOpenDataDir.LinkClicked += linkOpenDataDir_LinkClicked;
            // 
            // chnxCutSatSunData
            // 
            chnxCutSatSunData.AutoSize = true;
            chnxCutSatSunData.Location = new System.Drawing.Point(228, 246);
            chnxCutSatSunData.Name = "chnxCutSatSunData";
            chnxCutSatSunData.Size = new System.Drawing.Size(236, 19);
            chnxCutSatSunData.TabIndex = 6;
            chnxCutSatSunData.Text = "Cut off Sat and Sun data (off by default)";
            chnxCutSatSunData.UseVisualStyleBackColor = true;
            chnxCutSatSunData.CheckedChanged += chnxCutSatSunData_CheckedChanged;
            // 
            // chbxFillGaps
            // 
            chbxFillGaps.AutoSize = true;
            chbxFillGaps.Location = new System.Drawing.Point(228, 271);
            chbxFillGaps.Name = "chbxFillGaps";
            chbxFillGaps.Size = new System.Drawing.Size(190, 19);
            chbxFillGaps.TabIndex = 7;
            chbxFillGaps.Text = "Fill in data gaps (off by default)";
            chbxFillGaps.UseVisualStyleBackColor = true;
            chbxFillGaps.CheckedChanged += chbxFillGaps_CheckedChanged;
            // 
            // chbxCutOffBadData
            // 
            chbxCutOffBadData.AutoSize = true;
            chbxCutOffBadData.Location = new System.Drawing.Point(228, 221);
            chbxCutOffBadData.Name = "chbxCutOffBadData";
            chbxCutOffBadData.Size = new System.Drawing.Size(194, 19);
            chbxCutOffBadData.TabIndex = 5;
            chbxCutOffBadData.Text = "Cut off bad data (off by default)";
            chbxCutOffBadData.UseVisualStyleBackColor = true;
            chbxCutOffBadData.CheckedChanged += chbxCutOffBadData_CheckedChanged;
            // 
            // chbxCheckData
            // 
            chbxCheckData.AutoSize = true;
            chbxCheckData.Location = new System.Drawing.Point(229, 159);
            chbxCheckData.Name = "chbxCheckData";
            chbxCheckData.Size = new System.Drawing.Size(141, 19);
            chbxCheckData.TabIndex = 4;
            chbxCheckData.Text = "Check data at loading";
            chbxCheckData.UseVisualStyleBackColor = true;
            chbxCheckData.CheckedChanged += chbxCheckData_CheckedChanged;
            // 
            // lblSettingsDirectory
            // 
            lblSettingsDirectory.AutoSize = true;
            lblSettingsDirectory.Location = new System.Drawing.Point(225, 59);
            lblSettingsDirectory.Name = "lblSettingsDirectory";
            lblSettingsDirectory.Size = new System.Drawing.Size(81, 15);
            lblSettingsDirectory.TabIndex = 4;
            lblSettingsDirectory.Text = "Data directory";
            // 
            // tbxSettingsDescription
            // 
            tbxSettingsDescription.Location = new System.Drawing.Point(379, 87);
            tbxSettingsDescription.Multiline = true;
            tbxSettingsDescription.Name = "tbxSettingsDescription";
            tbxSettingsDescription.Size = new System.Drawing.Size(269, 51);
            tbxSettingsDescription.TabIndex = 3;
            tbxSettingsDescription.TextChanged += tbxSettingsDescription_TextChanged;
            // 
            // btnSettingsBrowse
            // 
            btnSettingsBrowse.Location = new System.Drawing.Point(546, 53);
            btnSettingsBrowse.Name = "btnSettingsBrowse";
            btnSettingsBrowse.Size = new System.Drawing.Size(102, 27);
            btnSettingsBrowse.TabIndex = 2;
            btnSettingsBrowse.Text = "Browse...";
            btnSettingsBrowse.UseVisualStyleBackColor = true;
            btnSettingsBrowse.Click += btnSettingsBrowse_Click;
            // 
            // lblSettingsDescription
            // 
            lblSettingsDescription.AutoSize = true;
            lblSettingsDescription.Location = new System.Drawing.Point(225, 90);
            lblSettingsDescription.Name = "lblSettingsDescription";
            lblSettingsDescription.Size = new System.Drawing.Size(67, 15);
            lblSettingsDescription.TabIndex = 6;
            lblSettingsDescription.Text = "Description";
            // 
            // tbxSettingsDirectory
            // 
            tbxSettingsDirectory.Location = new System.Drawing.Point(379, 55);
            tbxSettingsDirectory.Name = "tbxSettingsDirectory";
            tbxSettingsDirectory.Size = new System.Drawing.Size(159, 23);
            tbxSettingsDirectory.TabIndex = 1;
            tbxSettingsDirectory.TextChanged += tbxSettingsDirectory_TextChanged;
            // 
            // lbxDataSources
            // 
            lbxDataSources.AllowDrop = true;
            lbxDataSources.BackColor = System.Drawing.Color.White;
            lbxDataSources.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lbxDataSources.FormattingEnabled = true;
            lbxDataSources.ItemHeight = 15;
            lbxDataSources.Location = new System.Drawing.Point(23, 57);
            lbxDataSources.Name = "lbxDataSources";
            lbxDataSources.Size = new System.Drawing.Size(163, 225);
            lbxDataSources.TabIndex = 0;
            lbxDataSources.Dropped += DataOrder_Changed;
            lbxDataSources.SelectedIndexChanged += lbxDataSources_SelectedIndexChanged;
            // 
            // btnDelete
            // 
            btnDelete.Location = new System.Drawing.Point(23, 299);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(163, 27);
            btnDelete.TabIndex = 999;
            btnDelete.Text = "Delete Data Source...";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // chbCreateDir
            // 
            chbCreateDir.AutoSize = true;
            chbCreateDir.Checked = true;
            chbCreateDir.CheckState = System.Windows.Forms.CheckState.Checked;
            chbCreateDir.Location = new System.Drawing.Point(229, 457);
            chbCreateDir.Name = "chbCreateDir";
            chbCreateDir.Size = new System.Drawing.Size(221, 19);
            chbCreateDir.TabIndex = 206;
            chbCreateDir.Text = "Create data directory if does not exist";
            chbCreateDir.UseVisualStyleBackColor = true;
            // 
            // cbxDataSources
            // 
            cbxDataSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxDataSources.FormattingEnabled = true;
            cbxDataSources.Location = new System.Drawing.Point(502, 425);
            cbxDataSources.Name = "cbxDataSources";
            cbxDataSources.Size = new System.Drawing.Size(146, 23);
            cbxDataSources.TabIndex = 205;
            // 
            // chbxCopySymbols
            // 
            chbxCopySymbols.AutoSize = true;
            chbxCopySymbols.Checked = true;
            chbxCopySymbols.CheckState = System.Windows.Forms.CheckState.Checked;
            chbxCopySymbols.Location = new System.Drawing.Point(229, 427);
            chbxCopySymbols.Name = "chbxCopySymbols";
            chbxCopySymbols.Size = new System.Drawing.Size(197, 19);
            chbxCopySymbols.TabIndex = 204;
            chbxCopySymbols.Text = "Copy symbols and settings from";
            chbxCopySymbols.UseVisualStyleBackColor = true;
            chbxCopySymbols.CheckedChanged += chbxCopySymbols_CheckedChanged;
            // 
            // lblFolder
            // 
            lblFolder.AutoSize = true;
            lblFolder.Location = new System.Drawing.Point(225, 391);
            lblFolder.Name = "lblFolder";
            lblFolder.Size = new System.Drawing.Size(81, 15);
            lblFolder.TabIndex = 4;
            lblFolder.Text = "Data directory";
            // 
            // lblNewName
            // 
            lblNewName.AutoSize = true;
            lblNewName.Location = new System.Drawing.Point(225, 357);
            lblNewName.Name = "lblNewName";
            lblNewName.Size = new System.Drawing.Size(102, 15);
            lblNewName.TabIndex = 4;
            lblNewName.Text = "Data source name";
            // 
            // tbxNewDirectory
            // 
            tbxNewDirectory.Location = new System.Drawing.Point(379, 388);
            tbxNewDirectory.Name = "tbxNewDirectory";
            tbxNewDirectory.Size = new System.Drawing.Size(159, 23);
            tbxNewDirectory.TabIndex = 202;
            // 
            // tbxNewDataSourceName
            // 
            tbxNewDataSourceName.Location = new System.Drawing.Point(379, 353);
            tbxNewDataSourceName.Name = "tbxNewDataSourceName";
            tbxNewDataSourceName.Size = new System.Drawing.Size(269, 23);
            tbxNewDataSourceName.TabIndex = 201;
            tbxNewDataSourceName.TextChanged += tbxNewDataSourceName_TextChanged;
            // 
            // btnNewBrowse
            // 
            btnNewBrowse.Location = new System.Drawing.Point(546, 386);
            btnNewBrowse.Name = "btnNewBrowse";
            btnNewBrowse.Size = new System.Drawing.Size(102, 27);
            btnNewBrowse.TabIndex = 203;
            btnNewBrowse.Text = "Browse...";
            btnNewBrowse.UseVisualStyleBackColor = true;
            btnNewBrowse.Click += btnNewBrowse_Click;
            // 
            // btnAdd
            // 
            btnAdd.Location = new System.Drawing.Point(501, 486);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(147, 27);
            btnAdd.TabIndex = 207;
            btnAdd.Text = "Add Data Source";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            errorProvider.Icon = (System.Drawing.Icon)(resources.GetObject("errorProvider.Icon"));
            // 
            // groupSeparator1
            // 
            groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            groupSeparator1.Location = new System.Drawing.Point(216, 23);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new System.Drawing.Size(432, 27);
            groupSeparator1.TabIndex = 3;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "Data Source Settings";
            // 
            // groupSeparator2
            // 
            groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            groupSeparator2.Location = new System.Drawing.Point(216, 309);
            groupSeparator2.Name = "groupSeparator2";
            groupSeparator2.Size = new System.Drawing.Size(432, 27);
            groupSeparator2.TabIndex = 3;
            groupSeparator2.TabStop = false;
            groupSeparator2.Text = "Add Data Source";
            // 
            // groupSeparator3
            // 
            groupSeparator3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            groupSeparator3.ForeColor = System.Drawing.Color.DodgerBlue;
            groupSeparator3.Location = new System.Drawing.Point(23, 23);
            groupSeparator3.Name = "groupSeparator3";
            groupSeparator3.Size = new System.Drawing.Size(163, 27);
            groupSeparator3.TabIndex = 5;
            groupSeparator3.TabStop = false;
            groupSeparator3.Text = "Available Data Sources";
            // 
            // chbxCacheData
            // 
            chbxCacheData.AutoSize = true;
            chbxCacheData.Location = new System.Drawing.Point(229, 184);
            chbxCacheData.Name = "chbxCacheData";
            chbxCacheData.Size = new System.Drawing.Size(109, 19);
            chbxCacheData.TabIndex = 8;
            chbxCacheData.Text = "Cache data files";
            chbxCacheData.UseVisualStyleBackColor = true;
            chbxCacheData.CheckedChanged += chbxCacheData_CheckedChanged;
            // 
            // groupSeparator4
            // 
            groupSeparator4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            groupSeparator4.ForeColor = System.Drawing.Color.DodgerBlue;
            groupSeparator4.Location = new System.Drawing.Point(216, 537);
            groupSeparator4.Name = "groupSeparator4";
            groupSeparator4.Size = new System.Drawing.Size(432, 27);
            groupSeparator4.TabIndex = 3;
            groupSeparator4.TabStop = false;
            groupSeparator4.Text = "Import Symbols";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(226, 582);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(119, 15);
            label1.TabIndex = 4;
            label1.Text = "Import symbols from";
            // 
            // cbxFromDataSource
            // 
            cbxFromDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxFromDataSource.FormattingEnabled = true;
            cbxFromDataSource.Location = new System.Drawing.Point(427, 579);
            cbxFromDataSource.Name = "cbxFromDataSource";
            cbxFromDataSource.Size = new System.Drawing.Size(111, 23);
            cbxFromDataSource.TabIndex = 301;
            // 
            // btnImportSymbols
            // 
            btnImportSymbols.Enabled = false;
            btnImportSymbols.Location = new System.Drawing.Point(546, 575);
            btnImportSymbols.Name = "btnImportSymbols";
            btnImportSymbols.Size = new System.Drawing.Size(102, 27);
            btnImportSymbols.TabIndex = 302;
            btnImportSymbols.Text = "Import";
            btnImportSymbols.UseVisualStyleBackColor = true;
            btnImportSymbols.Click += btnImportSymbols_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(226, 628);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(217, 15);
            label2.TabIndex = 4;
            label2.Text = "Import symbols from \"Instruments.xml\"";
            // 
            // btnImportInstrumentXml
            // 
            btnImportInstrumentXml.Location = new System.Drawing.Point(546, 622);
            btnImportInstrumentXml.Name = "btnImportInstrumentXml";
            btnImportInstrumentXml.Size = new System.Drawing.Size(102, 27);
            btnImportInstrumentXml.TabIndex = 303;
            btnImportInstrumentXml.Text = "Import";
            btnImportInstrumentXml.UseVisualStyleBackColor = true;
            btnImportInstrumentXml.Click += btnImportInstrumentXml_Click;
            // 
            // btnImportMT4
            // 
            btnImportMT4.Enabled = false;
            btnImportMT4.Location = new System.Drawing.Point(546, 664);
            btnImportMT4.Name = "btnImportMT4";
            btnImportMT4.Size = new System.Drawing.Size(102, 27);
            btnImportMT4.TabIndex = 305;
            btnImportMT4.Text = "Import";
            btnImportMT4.UseVisualStyleBackColor = true;
            btnImportMT4.Click += btnImportMT4_Click;
            // 
            // tbxConnectionId
            // 
            tbxConnectionId.Location = new System.Drawing.Point(461, 668);
            tbxConnectionId.Name = "tbxConnectionId";
            tbxConnectionId.Size = new System.Drawing.Size(77, 23);
            tbxConnectionId.TabIndex = 304;
            tbxConnectionId.TextChanged += tbxConnectionId_TextChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(225, 671);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(162, 15);
            label3.TabIndex = 4;
            label3.Text = "Import from MT4 connection";
            // 
            // DataSourcesPage
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoScroll = true;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(groupSeparator3);
            Controls.Add(lbxDataSources);
            Controls.Add(chbCreateDir);
            Controls.Add(btnDelete);
            Controls.Add(linkReloadFiles);
            Controls.Add(cbxFromDataSource);
            Controls.Add(cbxDataSources);
            Controls.Add(linkOpenDataDir);
            Controls.Add(chbxCopySymbols);
            Controls.Add(chnxCutSatSunData);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(label3);
            Controls.Add(lblFolder);
            Controls.Add(groupSeparator4);
            Controls.Add(groupSeparator2);
            Controls.Add(groupSeparator1);
            Controls.Add(lblNewName);
            Controls.Add(chbxCacheData);
            Controls.Add(chbxFillGaps);
            Controls.Add(tbxConnectionId);
            Controls.Add(tbxNewDirectory);
            Controls.Add(tbxNewDataSourceName);
            Controls.Add(btnImportMT4);
            Controls.Add(chbxCutOffBadData);
            Controls.Add(btnNewBrowse);
            Controls.Add(btnImportInstrumentXml);
            Controls.Add(btnImportSymbols);
            Controls.Add(btnAdd);
            Controls.Add(tbxSettingsDirectory);
            Controls.Add(chbxCheckData);
            Controls.Add(lblSettingsDescription);
            Controls.Add(lblSettingsDirectory);
            Controls.Add(btnSettingsBrowse);
            Controls.Add(tbxSettingsDescription);
            Name = "DataSourcesPage";
            Size = new System.Drawing.Size(675, 724);
            Load += DataSourcesPage_Load;
            Scroll += DataSourcesPage_Scroll;
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
