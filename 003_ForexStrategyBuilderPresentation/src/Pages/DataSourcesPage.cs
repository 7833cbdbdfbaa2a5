/*
 * A WinForms view that lets the user manage data sources. It shows the ordered list of sources,
 * edits the selected source's settings, adds a new source and imports symbols. The page holds no
 * data-source logic. Each user action is forwarded to the presenter, and the presenter fills the
 * controls through the IDataSourcesPage properties. Settings edits reach the presenter only while
 * IsReportChanges is true. The event handlers all call the presenter, so the page must be built
 * with the constructor that takes one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls.DragDropList;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class DataSourcesPage : BasePage, IDataSourcesPage
    {
        #region Private fields

        /// <summary>
        /// Set only by the presenter-taking constructor. It stays null when the parameterless
        /// constructor is used alone.
        /// </summary>
        private readonly IDataSourcesPagePresenter presenter;
        /// <summary>
        /// Holds the name as last validated in tbxNewDataSourceName_TextChanged, trimmed of spaces.
        /// btnAdd_Click sends this cached value rather than re-reading the text box.
        /// </summary>
        private string newDataSourceName;
        /// <summary>
        /// Gate for ApplyChanges. While false, filling the settings controls raises TextChanged or
        /// CheckedChanged without sending anything back to the presenter.
        /// </summary>
        private bool isReportChanges;
        /// <summary>
        /// Ensures the DPI height fix runs once. Without it, every activation would rescale the
        /// already rescaled button heights.
        /// </summary>
        private bool isButtonHeightFixed;

        #endregion Private fields

        /// <summary>
        /// Builds the controls only; PageName, RegionName and the presenter stay unset.
        /// </summary>
        public DataSourcesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the presenter and page names are set. A
        /// null presenter throws ArgumentNullException.
        /// </summary>
        public DataSourcesPage(IDataSourcesPagePresenter presenter)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            PageName = "Data Sources";
            RegionName = "Control Panel";
        }

        /// <summary>
        /// Reads the combo in the Add section. It needs a selected item, which the DataSourceNames
        /// setter provides by selecting index 0.
        /// </summary>
        private string SelectedDataSourceNameInAddDataSource
        {
            get { return cbxDataSources.SelectedItem.ToString(); }
        }

        #region IDataSourcesPage Members

        /// <summary>
        /// The getter is private, so only this class reads the flag; outside code can only switch
        /// reporting on or off.
        /// </summary>
        public bool IsReportChanges
        {
            private get { return isReportChanges; }
            set { isReportChanges = value; }
        }

        /// <summary>
        /// The getter copies the list in its displayed order, so after a drag the array reflects
        /// the new order. The setter fills both the list and the Add-section combo from one array,
        /// then selects the first combo entry. An empty array makes SelectedIndex = 0 throw.
        /// </summary>
        public string[] DataSourceNames
        {
            get
            {
                int count = lbxDataSources.Items.Count;
                var index = new string[count];
                int length;
                for (length = 0; length < count; length++)
                {
                    index[length] = lbxDataSources.Items[length].ToString();
                }

                return index;
            }
            set
            {
                int length = value.Length;
                lbxDataSources.Items.Clear();
                for (int index = 0; index < length; index++)
                {
                    lbxDataSources.Items.Add(value[index]);
                }

                cbxDataSources.Items.Clear();
                for (int index = 0; index < length; index++)
                {
                    cbxDataSources.Items.Add(value[index]);
                }

                cbxDataSources.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Replaces the import combo's items and selects the first one, so the array must not be
        /// empty.
        /// </summary>
        public string[] ImportDataSourceNames
        {
            set
            {
                int length = value.Length;
                cbxFromDataSource.Items.Clear();
                for (int index = 0; index < length; index++)
                {
                    cbxFromDataSource.Items.Add(value[index]);
                }

                cbxFromDataSource.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Requires a selected item in the import combo.
        /// </summary>
        public string FromDataSourceName
        {
            get { return cbxFromDataSource.SelectedItem.ToString(); }
        }

        /// <summary>
        /// The getter requires a selection in the list. The setter selects the matching item, which
        /// raises SelectedIndexChanged and so notifies the presenter.
        /// </summary>
        public string SelectedDataSourceName
        {
            get { return lbxDataSources.SelectedItem.ToString(); }
            set { lbxDataSources.SelectedItem = value; }
        }

        public string NewDataDirectory
        {
            get { return tbxNewDirectory.Text; }
            set { tbxNewDirectory.Text = value; }
        }

        public bool IsCreateDataDir
        {
            get { return chbCreateDir.Checked; }
            set { chbCreateDir.Checked = value; }
        }

        public string SettingsDataDirectory
        {
            get { return tbxSettingsDirectory.Text; }
            set { tbxSettingsDirectory.Text = value; }
        }

        public string SettingsDescription
        {
            get { return tbxSettingsDescription.Text; }
            set { tbxSettingsDescription.Text = value; }
        }

        public bool IsCheckDataAtLoad
        {
            get { return chbxCheckData.Checked; }
            set { chbxCheckData.Checked = value; }
        }

        public bool IsCutOffBadData
        {
            get { return chbxCutOffBadData.Checked; }
            set { chbxCutOffBadData.Checked = value; }
        }

        public bool IsCutOffSatSunData
        {
            get { return chnxCutSatSunData.Checked; }
            set { chnxCutSatSunData.Checked = value; }
        }

        public bool IsFillInDataGaps
        {
            get { return chbxFillGaps.Checked; }
            set { chbxFillGaps.Checked = value; }
        }

        public bool IsCacheDataFiles
        {
            get { return chbxCacheData.Checked; }
            set { chbxCacheData.Checked = value; }
        }

        public bool ImportDataSourceEnabled
        {
            set
            {
                cbxFromDataSource.Enabled = value;
                btnImportSymbols.Enabled = value;
            }
        }

        /// <summary>
        /// Callable from a non-UI thread. In that case it re-invokes itself synchronously on the
        /// button's thread, where InvokeRequired is false, and sets Enabled there.
        /// </summary>
        public void SetImportFromMT4Enabled(bool value)
        {
            if (btnImportMT4.InvokeRequired)
            {
                btnImportMT4.Invoke((MethodInvoker)(() => SetImportFromMT4Enabled(value)));
                return;
            }

            btnImportMT4.Enabled = value;
        }

        /// <summary>
        /// Blank or non-numeric text yields -1. For example, "12" gives 12, while "" and "abc" give
        /// -1. Zero and negative numbers pass through unchanged; btnImportMT4_Click rejects them.
        /// </summary>
        public int Mt4ImportConnectionId
        {
            get
            {
                string value = tbxConnectionId.Text;
                if (string.IsNullOrWhiteSpace(value))
                {
                    return -1;
                }

                int connectionId;
                if (!int.TryParse(value, out connectionId))
                {
                    return -1;
                }

                return connectionId;
            }
        }

        public void SetCanDeleteSelectedDataSource(bool status)
        {
            btnDelete.Enabled = status;
        }

        /// <summary>
        /// True only when the user presses OK; Cancel or closing the box gives false.
        /// </summary>
        public bool ConfirmDelete(string name)
        {
            return MessageBox.Show(string.Format("Are you sure you want to delete \"{0}\"?", name),
                "Delete Data Source", MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation) == DialogResult.OK;
        }

        /// <summary>
        /// Returns the chosen folder, or null when the dialog is not confirmed with OK.
        /// </summary>
        public string BrowseDataFolder(string initialPath)
        {
            var folderBrowser = new FolderBrowserDialog { SelectedPath = initialPath };
            DialogResult value = folderBrowser.ShowDialog();
            string path = null;

            if (value == DialogResult.OK)
            {
                path = folderBrowser.SelectedPath;
            }

            return path;
        }

        /// <summary>
        /// The setter enables the combo directly because CheckedChanged fires only when the value
        /// actually changes. Without this line, setting the same value would leave the combo's
        /// state stale.
        /// </summary>
        public bool IsCopySymbols
        {
            get { return chbxCopySymbols.Checked; }
            set
            {
                chbxCopySymbols.Checked = value;
                cbxDataSources.Enabled = value;
            }
        }

        #endregion

        /// <summary>
        /// Applies the theme and the one-time button height fix, which only scans direct children
        /// of the page. It then disables Add until a name is validated and hands this view and the
        /// page data to the presenter.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            if (!isButtonHeightFixed)
            {
                foreach (Control control in Controls)
                {
                    if (control is Button)
                    {
                        // Button heights are adjusted on the first activation only.
                        control.Height = DpiHelper.FixHeight(control.Height);
                    }
                }

                isButtonHeightFixed = true;
            }

            btnAdd.Enabled = false;
            presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Lets the presenter react before the page goes away.
        /// </summary>
        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        #region Events handling
        /// <summary>
        /// Sets the scrollable area from GetWantedSize of the page once it is loaded.
        /// </summary>
        private void DataSourcesPage_Load(object sender, EventArgs e)
        {
            AutoScrollMinSize = GetWantedSize(this);
        }

        /// <summary>
        /// AutoScrollPosition reads back negative offsets but is set with positive ones, hence the
        /// negations. For example, at position (-30,-100), a vertical scroll to 150 sets (30,150),
        /// keeping the horizontal offset.
        /// </summary>
        private void DataSourcesPage_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                Point location = AutoScrollPosition;
                AutoScrollPosition = new Point(-location.X, e.NewValue);
            }

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                int val = e.NewValue;
                Point location = AutoScrollPosition;
                AutoScrollPosition = new Point(val, -location.Y);
            }
        }

        /// <summary>
        /// An empty error string clears the icon. A valid name enables Add; an invalid one disables
        /// it and shows the message.
        /// </summary>
        private void ValidateNewDataSourceName(bool value)
        {
            btnAdd.Enabled = value;
            errorProvider.SetError(tbxNewDataSourceName, value ? string.Empty : "This is not a valid data source name!");
            errorProvider.SetIconAlignment(tbxNewDataSourceName, ErrorIconAlignment.MiddleLeft);
        }

        /// <summary>
        /// Skips events with no selection, so the presenter always receives a name.
        /// </summary>
        private void lbxDataSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbxDataSources.SelectedItem == null)
            {
                return;
            }

            presenter.SelectedDataSourceChanged(lbxDataSources.SelectedItem.ToString());
        }

        /// <summary>
        /// Sends the full list in its new on-screen order after a drag and drop.
        /// </summary>
        private void DataOrder_Changed(object sender, DroppedEventArgs e)
        {
            presenter.DataSourcesReordered(DataSourceNames);
        }

        /// <summary>
        /// The directory box mirrors the name while its text is a prefix of the name. For example,
        /// directory "Fx" and name "FxPro" set the directory to "FxPro". An empty directory always
        /// matches. Once the user types a different directory, mirroring stops. The untrimmed text
        /// is copied.
        /// </summary>
        private void tbxNewDataSourceName_TextChanged(object sender, EventArgs e)
        {
            newDataSourceName = tbxNewDataSourceName.Text.Trim(' ');
            bool value = presenter.CanAddDataSource(newDataSourceName);
            ValidateNewDataSourceName(value);

            // Copy name to data directory.
            if (value && tbxNewDataSourceName.Text.StartsWith(tbxNewDirectory.Text))
            {
                tbxNewDirectory.Text = tbxNewDataSourceName.Text;
            }
        }

        /// <summary>
        /// Clearing the name fires TextChanged, which re-validates the empty name. The next two
        /// lines then override that result so Add stays disabled and no error icon shows.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            presenter.AddDataSource(newDataSourceName, IsCopySymbols, SelectedDataSourceNameInAddDataSource,
                NewDataDirectory, IsCreateDataDir);

            tbxNewDataSourceName.Text = string.Empty;
            btnAdd.Enabled = false;
            errorProvider.SetError(tbxNewDataSourceName, null);
        }

        /// <summary>
        /// Selects the first remaining source after the presenter handles the delete, which assumes
        /// the list is not empty.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            presenter.DeleteDataSource(SelectedDataSourceName);
            lbxDataSources.SelectedIndex = 0;
        }

        private void chbxCopySymbols_CheckedChanged(object sender, EventArgs e)
        {
            bool value = ((CheckBox)sender).Checked;
            cbxDataSources.Enabled = value;
        }

        private void btnNewBrowse_Click(object sender, EventArgs e)
        {
            presenter.BrowseFolder();
        }

        private void tbxSettingsDirectory_TextChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void tbxSettingsDescription_TextChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void btnSettingsBrowse_Click(object sender, EventArgs e)
        {
            presenter.SettingsBrowseFolder();
        }

        private void chbxCheckData_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void chbxCutOffBadData_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void chnxCutSatSunData_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void chbxFillGaps_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void chbxCacheData_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        /// <summary>
        /// Only the name, directory and description are passed; the check-box states stay readable
        /// through the view's properties. Nothing is sent while IsReportChanges is false.
        /// </summary>
        private void ApplyChanges()
        {
            if (!IsReportChanges)
            {
                return;
            }

            presenter.ApplyChanges(SelectedDataSourceName, SettingsDataDirectory, SettingsDescription);
        }

        private void linkOpenDataDir_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.OpenDataDir(SelectedDataSourceName);
        }

        private void linkReloadFiles_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ReloadDataFiles();
        }

        private void btnImportSymbols_Click(object sender, EventArgs e)
        {
            presenter.ImportDataSource_Click(FromDataSourceName);
        }

        private void btnImportInstrumentXml_Click(object sender, EventArgs e)
        {
            presenter.ImportInstrumentXml_Clicked();
        }

        /// <summary>
        /// Blank, non-numeric, zero or negative ids (all values &lt;= 0) are ignored without
        /// notifying the presenter.
        /// </summary>
        private void btnImportMT4_Click(object sender, EventArgs e)
        {
            int connectionId = Mt4ImportConnectionId;
            if (connectionId <= 0)
            {
                return;
            }

            presenter.ImportMT4_Click(connectionId);
        }

        /// <summary>
        /// Only notifies the presenter. The id itself is read later through Mt4ImportConnectionId.
        /// </summary>
        private void tbxConnectionId_TextChanged(object sender, EventArgs e)
        {
            presenter.ConnectionIdChanged();
        }

        #endregion
    }
}
