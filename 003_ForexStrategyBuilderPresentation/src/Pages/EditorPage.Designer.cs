using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class EditorPage
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlRightBase = new System.Windows.Forms.Panel();
            this.splitter2 = new ForexStrategyBuilder.Presentation.Controls.VerticalSplitter();
            this.pnlCentralBase = new System.Windows.Forms.Panel();
            this.pnlStrategyBase = new System.Windows.Forms.Panel();
            this.toolStripStrategy = new System.Windows.Forms.ToolStrip();
            this.btnDescription = new System.Windows.Forms.ToolStripButton();
            this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.sepStrategy = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.splitter1 = new ForexStrategyBuilder.Presentation.Controls.VerticalSplitter();
            this.pnlLeftBase = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.ddbProfile = new System.Windows.Forms.ToolStripDropDownButton();
            this.ddbDataSource = new System.Windows.Forms.ToolStripDropDownButton();
            this.ddbSymbol = new System.Windows.Forms.ToolStripDropDownButton();
            this.ddbPeriod = new System.Windows.Forms.ToolStripDropDownButton();
            this.m1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m15ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m30ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.d1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.w1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.ddbInterpMethod = new System.Windows.Forms.ToolStripDropDownButton();
            this.pessimisticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optimisticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shortestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nearestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.randomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tbxCollectionId = new System.Windows.Forms.ToolStripTextBox();
            this.btnAddToCollection = new System.Windows.Forms.ToolStripButton();
            this.pnlCentralBase.SuspendLayout();
            this.toolStripStrategy.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRightBase
            // 
            this.pnlRightBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRightBase.Location = new System.Drawing.Point(549, 25);
            this.pnlRightBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlRightBase.Name = "pnlRightBase";
            this.pnlRightBase.Padding = new System.Windows.Forms.Padding(2, 7, 3, 2);
            this.pnlRightBase.Size = new System.Drawing.Size(311, 473);
            this.pnlRightBase.TabIndex = 11;
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(543, 25);
            this.splitter2.Name = "splitter2";
            this.splitter2.PageColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.splitter2.Size = new System.Drawing.Size(6, 473);
            this.splitter2.TabIndex = 10;
            this.splitter2.TabStop = false;
            // 
            // pnlCentralBase
            // 
            this.pnlCentralBase.Controls.Add(this.pnlStrategyBase);
            this.pnlCentralBase.Controls.Add(this.toolStripStrategy);
            this.pnlCentralBase.Controls.Add(this.sepStrategy);
            this.pnlCentralBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlCentralBase.Location = new System.Drawing.Point(262, 25);
            this.pnlCentralBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlCentralBase.Name = "pnlCentralBase";
            this.pnlCentralBase.Padding = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.pnlCentralBase.Size = new System.Drawing.Size(281, 473);
            this.pnlCentralBase.TabIndex = 9;
            // 
            // pnlStrategyBase
            // 
            this.pnlStrategyBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStrategyBase.Location = new System.Drawing.Point(3, 55);
            this.pnlStrategyBase.Name = "pnlStrategyBase";
            this.pnlStrategyBase.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlStrategyBase.Size = new System.Drawing.Size(275, 415);
            this.pnlStrategyBase.TabIndex = 2;
            this.pnlStrategyBase.Click += new System.EventHandler(this.pnlLeftBase_Click);
            // 
            // toolStripStrategy
            // 
            this.toolStripStrategy.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStrategy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDescription,
            this.btnZoomOut,
            this.btnZoomIn});
            this.toolStripStrategy.Location = new System.Drawing.Point(3, 30);
            this.toolStripStrategy.Name = "toolStripStrategy";
            this.toolStripStrategy.Size = new System.Drawing.Size(275, 25);
            this.toolStripStrategy.TabIndex = 0;
            this.toolStripStrategy.Tag = "";
            // 
            // btnDescription
            // 
            this.btnDescription.Image = Resources.book;
            this.btnDescription.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDescription.Name = "btnDescription";
            this.btnDescription.Size = new System.Drawing.Size(87, 22);
            this.btnDescription.Text = "Description";
            this.btnDescription.ToolTipText = "See or edit strategy description";
            this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnZoomOut.AutoToolTip = false;
            this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomOut.Image = Resources.strategy_zoom_out;
            this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
            this.btnZoomOut.Text = "Zoom Out";
            this.btnZoomOut.ToolTipText = "Zoom out strategy slots";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnZoomIn.AutoToolTip = false;
            this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomIn.Image = Resources.strategy_zoom_in;
            this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
            this.btnZoomIn.Text = "Zoom In";
            this.btnZoomIn.ToolTipText = "Zoom in strategy slots";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // sepStrategy
            // 
            this.sepStrategy.Dock = System.Windows.Forms.DockStyle.Top;
            this.sepStrategy.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sepStrategy.ForeColor = System.Drawing.Color.DodgerBlue;
            this.sepStrategy.Location = new System.Drawing.Point(3, 5);
            this.sepStrategy.Name = "sepStrategy";
            this.sepStrategy.Size = new System.Drawing.Size(275, 25);
            this.sepStrategy.TabIndex = 1;
            this.sepStrategy.TabStop = false;
            this.sepStrategy.Text = "Strategy";
            this.sepStrategy.Click += new System.EventHandler(this.pnlLeftBase_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(256, 25);
            this.splitter1.Name = "splitter1";
            this.splitter1.PageColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.splitter1.Size = new System.Drawing.Size(6, 473);
            this.splitter1.TabIndex = 8;
            this.splitter1.TabStop = false;
            // 
            // pnlLeftBase
            // 
            this.pnlLeftBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftBase.Location = new System.Drawing.Point(0, 25);
            this.pnlLeftBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlLeftBase.Name = "pnlLeftBase";
            this.pnlLeftBase.Padding = new System.Windows.Forms.Padding(6, 7, 0, 2);
            this.pnlLeftBase.Size = new System.Drawing.Size(256, 473);
            this.pnlLeftBase.TabIndex = 1;
            this.pnlLeftBase.Click += new System.EventHandler(this.pnlLeftBase_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ddbProfile,
            this.ddbDataSource,
            this.ddbSymbol,
            this.ddbPeriod,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.ddbInterpMethod,
            this.toolStripSeparator3,
            this.toolStripLabel2,
            this.tbxCollectionId,
            this.btnAddToCollection});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(860, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Tag = "";
            // 
            // ddbProfile
            // 
            this.ddbProfile.AutoToolTip = false;
            this.ddbProfile.Image = Resources.user;
            this.ddbProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbProfile.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.ddbProfile.Name = "ddbProfile";
            this.ddbProfile.Size = new System.Drawing.Size(111, 22);
            this.ddbProfile.Text = "Default profile";
            this.ddbProfile.ToolTipText = "Profile";
            this.ddbProfile.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbProfile_DropDownItemClicked);
            // 
            // ddbDataSource
            // 
            this.ddbDataSource.AutoToolTip = false;
            this.ddbDataSource.Image = Resources.data_directory;
            this.ddbDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbDataSource.Name = "ddbDataSource";
            this.ddbDataSource.Size = new System.Drawing.Size(117, 22);
            this.ddbDataSource.Text = "FSB Demo Data";
            this.ddbDataSource.ToolTipText = "Data Source";
            this.ddbDataSource.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbDataSource_DropDownItemClicked);
            // 
            // ddbSymbol
            // 
            this.ddbSymbol.AutoToolTip = false;
            this.ddbSymbol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbSymbol.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbSymbol.Name = "ddbSymbol";
            this.ddbSymbol.Size = new System.Drawing.Size(63, 22);
            this.ddbSymbol.Text = "EURUSD";
            this.ddbSymbol.ToolTipText = "Symbol";
            this.ddbSymbol.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbSymbol_DropDownItemClicked);
            // 
            // ddbPeriod
            // 
            this.ddbPeriod.AutoToolTip = false;
            this.ddbPeriod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbPeriod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m1ToolStripMenuItem,
            this.m5ToolStripMenuItem,
            this.m15ToolStripMenuItem,
            this.m30ToolStripMenuItem,
            this.h1ToolStripMenuItem,
            this.h4ToolStripMenuItem,
            this.d1ToolStripMenuItem,
            this.w1ToolStripMenuItem});
            this.ddbPeriod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbPeriod.Name = "ddbPeriod";
            this.ddbPeriod.Size = new System.Drawing.Size(43, 22);
            this.ddbPeriod.Text = "M30";
            this.ddbPeriod.ToolTipText = "Period";
            this.ddbPeriod.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbPeriod_DropDownItemClicked);
            // 
            // m1ToolStripMenuItem
            // 
            this.m1ToolStripMenuItem.Name = "m1ToolStripMenuItem";
            this.m1ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.m1ToolStripMenuItem.Tag = "1";
            this.m1ToolStripMenuItem.Text = "M1";
            // 
            // m5ToolStripMenuItem
            // 
            this.m5ToolStripMenuItem.Name = "m5ToolStripMenuItem";
            this.m5ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.m5ToolStripMenuItem.Tag = "5";
            this.m5ToolStripMenuItem.Text = "M5";
            // 
            // m15ToolStripMenuItem
            // 
            this.m15ToolStripMenuItem.Name = "m15ToolStripMenuItem";
            this.m15ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.m15ToolStripMenuItem.Tag = "15";
            this.m15ToolStripMenuItem.Text = "M15";
            // 
            // m30ToolStripMenuItem
            // 
            this.m30ToolStripMenuItem.Name = "m30ToolStripMenuItem";
            this.m30ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.m30ToolStripMenuItem.Tag = "30";
            this.m30ToolStripMenuItem.Text = "M30";
            // 
            // h1ToolStripMenuItem
            // 
            this.h1ToolStripMenuItem.Name = "h1ToolStripMenuItem";
            this.h1ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.h1ToolStripMenuItem.Tag = "60";
            this.h1ToolStripMenuItem.Text = "H1";
            // 
            // h4ToolStripMenuItem
            // 
            this.h4ToolStripMenuItem.Name = "h4ToolStripMenuItem";
            this.h4ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.h4ToolStripMenuItem.Tag = "240";
            this.h4ToolStripMenuItem.Text = "H4";
            // 
            // d1ToolStripMenuItem
            // 
            this.d1ToolStripMenuItem.Name = "d1ToolStripMenuItem";
            this.d1ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.d1ToolStripMenuItem.Tag = "1440";
            this.d1ToolStripMenuItem.Text = "D1";
            // 
            // w1ToolStripMenuItem
            // 
            this.w1ToolStripMenuItem.Name = "w1ToolStripMenuItem";
            this.w1ToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.w1ToolStripMenuItem.Tag = "10080";
            this.w1ToolStripMenuItem.Text = "W1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(52, 22);
            this.toolStripLabel1.Text = "Method:";
            // 
            // ddbInterpMethod
            // 
            this.ddbInterpMethod.AutoToolTip = false;
            this.ddbInterpMethod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbInterpMethod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pessimisticToolStripMenuItem,
            this.optimisticToolStripMenuItem,
            this.shortestToolStripMenuItem,
            this.nearestToolStripMenuItem,
            this.randomToolStripMenuItem});
            this.ddbInterpMethod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbInterpMethod.Name = "ddbInterpMethod";
            this.ddbInterpMethod.Size = new System.Drawing.Size(78, 22);
            this.ddbInterpMethod.Text = "Pessimistic";
            this.ddbInterpMethod.ToolTipText = "Backtesting method";
            this.ddbInterpMethod.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbInterpMethod_DropDownItemClicked);
            // 
            // pessimisticToolStripMenuItem
            // 
            this.pessimisticToolStripMenuItem.Name = "pessimisticToolStripMenuItem";
            this.pessimisticToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.pessimisticToolStripMenuItem.Text = "Pessimistic";
            // 
            // optimisticToolStripMenuItem
            // 
            this.optimisticToolStripMenuItem.Name = "optimisticToolStripMenuItem";
            this.optimisticToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.optimisticToolStripMenuItem.Text = "Optimistic";
            // 
            // shortestToolStripMenuItem
            // 
            this.shortestToolStripMenuItem.Name = "shortestToolStripMenuItem";
            this.shortestToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.shortestToolStripMenuItem.Text = "Shortest";
            // 
            // nearestToolStripMenuItem
            // 
            this.nearestToolStripMenuItem.Name = "nearestToolStripMenuItem";
            this.nearestToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.nearestToolStripMenuItem.Text = "Nearest";
            // 
            // randomToolStripMenuItem
            // 
            this.randomToolStripMenuItem.Name = "randomToolStripMenuItem";
            this.randomToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.randomToolStripMenuItem.Text = "Random";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(64, 22);
            this.toolStripLabel2.Text = "Collection:";
            // 
            // tbxCollectionId
            // 
            this.tbxCollectionId.Name = "tbxCollectionId";
            this.tbxCollectionId.Size = new System.Drawing.Size(125, 25);
            this.tbxCollectionId.TextBox.MinimumSize = this.tbxCollectionId.TextBox.MaximumSize = new System.Drawing.Size(125, 0);
            this.tbxCollectionId.ToolTipText = "Collection name";
            // 
            // btnAddToCollection
            // 
            this.btnAddToCollection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddToCollection.Image = Resources.repo_add;
            this.btnAddToCollection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddToCollection.Name = "btnAddToCollection";
            this.btnAddToCollection.Size = new System.Drawing.Size(23, 22);
            this.btnAddToCollection.Text = "Add the strategy to a collection";
            this.btnAddToCollection.Click += new System.EventHandler(this.btnAddToCollection_Click);
            // 
            // EditorPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlRightBase);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.pnlCentralBase);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnlLeftBase);
            this.Controls.Add(this.toolStrip);
            this.Name = "EditorPage";
            this.Size = new System.Drawing.Size(860, 498);
            this.Load += new System.EventHandler(this.EditorPage_Load);
            this.Enter += new System.EventHandler(this.EditorPage_Enter);
            this.Leave += new System.EventHandler(this.EditorPage_Leave);
            this.Resize += new System.EventHandler(this.EditorPage_Resize);
            this.pnlCentralBase.ResumeLayout(false);
            this.pnlCentralBase.PerformLayout();
            this.toolStripStrategy.ResumeLayout(false);
            this.toolStripStrategy.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel pnlLeftBase;
        private ForexStrategyBuilder.Presentation.Controls.VerticalSplitter splitter1;
        private System.Windows.Forms.Panel pnlCentralBase;
        private ForexStrategyBuilder.Presentation.Controls.VerticalSplitter splitter2;
        private System.Windows.Forms.Panel pnlRightBase;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton ddbSymbol;
        private System.Windows.Forms.ToolStripDropDownButton ddbPeriod;
        private System.Windows.Forms.ToolStripMenuItem m1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m5ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m15ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m30ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem h1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem h4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem d1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem w1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton ddbProfile;
        private System.Windows.Forms.ToolStripDropDownButton ddbDataSource;
        private System.Windows.Forms.ToolStripDropDownButton ddbInterpMethod;
        private System.Windows.Forms.ToolStripMenuItem pessimisticToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optimisticToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shortestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nearestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem randomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnAddToCollection;
        private System.Windows.Forms.ToolStripTextBox tbxCollectionId;
        private System.Windows.Forms.ToolStrip toolStripStrategy;
        private System.Windows.Forms.ToolStripButton btnDescription;
        private System.Windows.Forms.ToolStripButton btnZoomIn;
        private System.Windows.Forms.ToolStripButton btnZoomOut;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.Panel pnlStrategyBase;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator sepStrategy;
    }
}
