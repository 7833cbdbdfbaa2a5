namespace ForexStrategyBuilder.Presentation.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ForexStrategyBuilder.Presentation.Helpers;
    using ForexStrategyBuilder.Presentation.Interfaces;
    using ForexStrategyBuilder.Presentation.Properties;

    /// <summary>
    /// This page provides navigation through the local folders to select
    /// strategy files
    /// </summary>
    public sealed class StrategyExplorerPage : BasePage, IStrategyExplorerPage
    {
        private readonly IStrategyExplorerPresenter _strategyExplorerPresenter;

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton btnBrowse;
        private ListView listView;
        private ImageList imageList;
        private ToolStripButton btnRefresh;
        private ToolStripButton btnSync;
        private ToolStripButton btnFolderUp;
        private ToolStripButton btnHome;
        private ToolStripButton btnOpenFolder;

        /// <summary>
        /// Provides default instance of the class to use in IDE
        /// </summary>
        public StrategyExplorerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// New instance of the class
        /// </summary>
        /// <param name="presenter">Presenter</param>
        public StrategyExplorerPage(IStrategyExplorerPresenter presenter)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            _strategyExplorerPresenter = presenter;
            PageName = "Explorer";
            RegionName = "RightRegion";
        }

        #region IStrategyExplorerPage view members

        /// <summary>
        /// Clears all items from the list view
        /// </summary>
        public void ResetStrategyIcons()
        {
            if (listView.InvokeRequired)
            {
                listView.Invoke(new Action(ResetStrategyIcons));
                return;
            }
            listView.Items.Clear();
        }

        /// <summary>
        /// Sets the list view with folders
        /// </summary>
        /// <param name="dirs">The list of folders</param>
        public void SetDirectories(string[] dirs)
        {
            if (listView.InvokeRequired)
            {
                listView.Invoke(new Action<string[]>(SetDirectories), dirs);
                return;
            }

            var items =
                (from dir in dirs.ToList() orderby dir select new ListViewItem(dir, 0)).ToArray();

            listView.Items.AddRange(items);
        }

        /// <summary>
        /// Sets the list view with strategies
        /// </summary>
        /// <param name="strategies">The list of files</param>
        public void SetStrategies(string[] strategies)
        {
            if (listView.InvokeRequired)
            {
                listView.Invoke(new Action<string[]>(SetStrategies), strategies);
                return;
            }

            var items =
                (from file in strategies.ToList() orderby file select new ListViewItem(file, 1)).ToArray();

            listView.Items.AddRange(items);
        }

        /// <summary>
        /// Selects an item in the list view
        /// </summary>
        /// <param name="itemText">Item text</param>
        public void SelectItem(string itemText)
        {
            if (listView.InvokeRequired)
            {
                listView.Invoke(new Action<string>(SelectItem), itemText);
                return;
            }

            int index = -1;
            foreach (ListViewItem item in listView.Items)
            {
                item.Selected = false;
                if (item.Text == itemText)
                {
                    index = item.Index;
                }
            }

            if (index > -1)
            {
                listView.Items[index].Selected = true;
            }
        }

        #endregion IStrategyExplorerPage view members

        private void StrategyExplorerPage_Load(object sender, EventArgs e)
        {
        }

        #region IPage - methods necessary for views implementing the IPage interface

        /// <summary>
        /// Sets theme colors
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();
            listView.BackColor = Theme.PageBack;
            listView.ForeColor = Theme.PageFore;

            imageList.Images.Add(Resources.folder_plain);
            imageList.Images.Add(Resources.document);
        }

        /// <summary>
        /// Activates the page
        /// </summary>
        /// <param name="pageDto">Activation data transfer object</param>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            _strategyExplorerPresenter.SetView(this);
        }

        /// <summary>
        /// Notifies the presenter that the page is closing
        /// </summary>
        public override void OnClosing()
        {
            _strategyExplorerPresenter.View_Closing();
        }
        #endregion IPage - methods necessary for views implementing the IPage interface

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.BrowseFolderClicked();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.RefreshClicked();
        }

        private void btnSync_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.SyncClicked();
        }

        private void btnFolderUp_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.FolderUpClicked();
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.GoHomeClicked();
        }

        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            _strategyExplorerPresenter.OpenFolderClicked();
        }

        #region Event handling

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView_Action();
        }

        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                ListView_Action();
            }
        }

        private void ListView_Action()
        {
            var selectedItems = listView.SelectedItems;
            if (selectedItems.Count == 0)
            {
                return;
            }

            var items = selectedItems.Cast<ListViewItem>().Select(listViewItem => listViewItem.Text);
            _strategyExplorerPresenter.ListView_Action(items.ToArray());
        }
        #endregion Event handling

        #region IDisposable Methods

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable Methods

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            toolStrip = new ToolStrip();
            btnHome = new ToolStripButton();
            btnFolderUp = new ToolStripButton();
            btnSync = new ToolStripButton();
            btnRefresh = new ToolStripButton();
            btnOpenFolder = new ToolStripButton();
            btnBrowse = new ToolStripButton();
            listView = new ListView();
            imageList = new ImageList(components);
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.CanOverflow = false;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[]
                {
                    btnHome,
                    btnFolderUp,
                    btnSync,
                    btnRefresh,
                    btnOpenFolder,
                    btnBrowse
                });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(229, 25);
            toolStrip.TabIndex = 10;
            toolStrip.Text = "toolStrip";
            // 
            // btnHome
            // 
            btnHome.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnHome.Image = Resources.home_black;
            btnHome.ImageTransparentColor = Color.Magenta;
            btnHome.Name = "btnHome";
            btnHome.Size = new Size(23, 22);
            btnHome.Text = "Go to the default Strategy folder";
            btnHome.Click += btnHome_Click;
            // 
            // btnFolderUp
            // 
            btnFolderUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFolderUp.Image = Resources.arrow_up;
            btnFolderUp.ImageTransparentColor = Color.Magenta;
            btnFolderUp.Name = "btnFolderUp";
            btnFolderUp.Size = new Size(23, 22);
            btnFolderUp.Text = "Up to the parent folder";
            btnFolderUp.Click += btnFolderUp_Click;
            // 
            // btnSync
            // 
            btnSync.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSync.Image = Resources.arrow_sync;
            btnSync.ImageTransparentColor = Color.Magenta;
            btnSync.Name = "btnSync";
            btnSync.Size = new Size(23, 22);
            btnSync.Text = "Sync with Active Strategy";
            btnSync.Click += btnSync_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnRefresh.Image = Resources.refresh_black;
            btnRefresh.ImageTransparentColor = Color.Magenta;
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(23, 22);
            btnRefresh.Text = "Refresh";
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnOpenFolder
            // 
            btnOpenFolder.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpenFolder.Image = Resources.arrow_open;
            btnOpenFolder.ImageTransparentColor = Color.Magenta;
            btnOpenFolder.Name = "btnOpenFolder";
            btnOpenFolder.Size = new Size(23, 22);
            btnOpenFolder.Text = "Open folder in File Explorer";
            btnOpenFolder.Click += btnOpenFolder_Click;
            // 
            // btnBrowse
            // 
            btnBrowse.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnBrowse.Image = Resources.folder_black;
            btnBrowse.ImageTransparentColor = Color.Magenta;
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(23, 22);
            btnBrowse.Text = "Browse to a strategy folder";
            btnBrowse.Click += btnBrowse_Click;
            // 
            // listView
            // 
            listView.AutoArrange = false;
            listView.BorderStyle = BorderStyle.None;
            listView.Dock = DockStyle.Fill;
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.HideSelection = false;
            listView.LabelWrap = false;
            listView.Location = new Point(0, 25);
            listView.Name = "listView";
            listView.ShowGroups = false;
            listView.Size = new Size(229, 381);
            listView.SmallImageList = imageList;
            listView.TabIndex = 0;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.List;
            listView.KeyUp += listView_KeyUp;
            listView.MouseDoubleClick += listView_MouseDoubleClick;
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth8Bit;
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Transparent;
            // 
            // StrategyExplorerPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(listView);
            Controls.Add(toolStrip);
            Name = "StrategyExplorerPage";
            Size = new Size(229, 406);
            Load += StrategyExplorerPage_Load;
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer generated code
    }
}
