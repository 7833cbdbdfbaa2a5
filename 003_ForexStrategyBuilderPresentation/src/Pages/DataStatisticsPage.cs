/*
 * Shows loaded history data: a list of data ids, three info panels for statistics, data settings
 * and symbol parameters, a loading-output box and a toolbar. The page is a passive view: the
 * presenter fills it through the public setters, and load, enter, leave, closing, list selection
 * and button clicks are forwarded to the presenter. Setters may be called from any thread; each
 * one that checks InvokeRequired re-enters itself on the UI thread, some waiting through Invoke
 * and others queued through BeginInvoke. Handlers use _presenter, so the page must be built with
 * the presenter-taking constructor.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed partial class DataStatisticsPage : BasePage, IDataStatisticsPage
    {
        #region Members

        /// <summary>
        /// Receives every forwarded user event; stays null when the parameterless constructor is
        /// used alone.
        /// </summary>
        private readonly IDataStatisticsPagePresenter _presenter;
        /// <summary>
        /// Gate for selection reports; while false, list selection changes, including the one
        /// SetLoadedDataList makes, are not passed to the presenter.
        /// </summary>
        private bool _isReportChanges;

        #endregion

        #region Constructor

        public DataStatisticsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the designer controls exist before the presenter and page names are
        /// set.
        /// </summary>
        public DataStatisticsPage(IDataStatisticsPagePresenter presenter)
            : this()
        {
            if (presenter is null)
            {
                throw new ArgumentNullException(nameof(presenter));
            }

            _presenter = presenter;
            PageName = "Data Statistics";
            RegionName = "History Center";
        }

        #endregion

        /// <summary>
        /// Invoke is synchronous, so a worker-thread caller waits until the UI thread has redrawn
        /// the panel; the re-entered call finds InvokeRequired false and takes the else branch.
        /// </summary>
        public void SetDataStatistics(InfoRecord[] infoRecords)
        {
            if (ipStatistics.InvokeRequired)
            {
                ipStatistics.Invoke(new Action<InfoRecord[]>(SetDataStatistics), new object[] {infoRecords});
            }
            else
            {
                ipStatistics.Update(infoRecords);
            }
        }

        public void SetDataParameters(InfoRecord[] infoRecords)
        {
            if (ipDataParams.InvokeRequired)
            {
                ipDataParams.Invoke(new Action<InfoRecord[]>(SetDataParameters), new object[] {infoRecords});
            }
            else
            {
                ipDataParams.Update(infoRecords);
            }
        }

        public void SetSymbolParameters(InfoRecord[] infoRecords)
        {
            if (ipInstrumentParams.InvokeRequired)
            {
                ipInstrumentParams.Invoke(new Action<InfoRecord[]>(SetSymbolParameters), new object[] {infoRecords});
            }
            else
            {
                ipInstrumentParams.Update(infoRecords);
            }
        }

        public void SetLoadingOutput(string value)
        {
            tbxLoadingOutput.SetTextThreadSafe(value);
        }

        /// <summary>
        /// Writable from outside but readable only inside the page, where the selection handler
        /// checks it.
        /// </summary>
        public bool IsReportChanges
        {
            set => _isReportChanges = value;
            private get => _isReportChanges;
        }

        /// <summary>
        /// From a worker thread this waits for the UI thread to run the private reader and returns
        /// its string; with no selection the result is an empty string, not null.
        /// </summary>
        public string GetSelectedData()
        {
            return lbxData.InvokeRequired
                ? lbxData.Invoke(new Func<string>(GetSelectedData)).ToString()
                : GetSelectedDataPrivate();
        }

        /// <summary>
        /// Queued with BeginInvoke, so a worker-thread caller returns before the list is refilled.
        /// </summary>
        public void SetLoadedDataList(string[] dataIdList)
        {
            if (lbxData.InvokeRequired)
            {
                lbxData.BeginInvoke(new Action<string[]>(SetLoadedDataList), new object[] {dataIdList});
                return;
            }

            // Clearing and then setting index 0 both fire SelectedIndexChanged, reported only
            // while IsReportChanges is true.
            lbxData.Items.Clear();

            // A null or empty array leaves the list empty with no selection.
            if (dataIdList != null && dataIdList.Length > 0)
            {
                foreach (var dataId in dataIdList)
                {
                    lbxData.Items.Add(dataId);
                }

                lbxData.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Checks the page's own InvokeRequired because ToolStripButton is not a Control; the
        /// change is queued and applied later.
        /// </summary>
        public void SetReleaseUnusedDataEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetReleaseUnusedDataEnabled), new object[] {value});
            }
            else
            {
                btnRelease.Enabled = value;
            }
        }

        public void SetReloadSelectedDataEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetReloadSelectedDataEnabled), new object[] {value});
            }
            else
            {
                btnReloadSelected.Enabled = value;
            }
        }

        public void SetReloadAllDataEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetReloadAllDataEnabled), new object[] {value});
            }
            else
            {
                btnReloadAll.Enabled = value;
            }
        }

        /// <summary>
        /// Theme colours are applied before the presenter gets the view and the page data object.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            _presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// The three info panels get the same themed colours; their Info colours keep the designer
        /// values, as the theme sets none.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            ipStatistics.BackColor = Theme.PageBack;
            ipStatistics.ForeColor = Theme.PageFore;
            ipStatistics.BackColorWarning = Theme.InfoPanelWarningBack;
            ipStatistics.ForeColorWarning = Theme.InfoPanelWarningFore;
            ipStatistics.BackColorBad = Theme.InfoPanelBadBack;
            ipStatistics.ForeColorBad = Theme.InfoPanelBadFore;
            ipStatistics.BackColorVeryBad = Theme.InfoPanelVeryBadBack;
            ipStatistics.ForeColorVeryBad = Theme.InfoPanelVeryBadFore;
            ipStatistics.BackColorGood = Theme.InfoPanelGoodBack;
            ipStatistics.ForeColorGood = Theme.InfoPanelGoodFore;
            ipStatistics.BackColorVeryGood = Theme.InfoPanelVeryGoodBack;
            ipStatistics.ForeColorVeryGood = Theme.InfoPanelVeryGoodFore;

            ipDataParams.BackColor = Theme.PageBack;
            ipDataParams.ForeColor = Theme.PageFore;
            ipDataParams.BackColorWarning = Theme.InfoPanelWarningBack;
            ipDataParams.ForeColorWarning = Theme.InfoPanelWarningFore;
            ipDataParams.BackColorBad = Theme.InfoPanelBadBack;
            ipDataParams.ForeColorBad = Theme.InfoPanelBadFore;
            ipDataParams.BackColorVeryBad = Theme.InfoPanelVeryBadBack;
            ipDataParams.ForeColorVeryBad = Theme.InfoPanelVeryBadFore;
            ipDataParams.BackColorGood = Theme.InfoPanelGoodBack;
            ipDataParams.ForeColorGood = Theme.InfoPanelGoodFore;
            ipDataParams.BackColorVeryGood = Theme.InfoPanelVeryGoodBack;
            ipDataParams.ForeColorVeryGood = Theme.InfoPanelVeryGoodFore;

            ipInstrumentParams.BackColor = Theme.PageBack;
            ipInstrumentParams.ForeColor = Theme.PageFore;
            ipInstrumentParams.BackColorWarning = Theme.InfoPanelWarningBack;
            ipInstrumentParams.ForeColorWarning = Theme.InfoPanelWarningFore;
            ipInstrumentParams.BackColorBad = Theme.InfoPanelBadBack;
            ipInstrumentParams.ForeColorBad = Theme.InfoPanelBadFore;
            ipInstrumentParams.BackColorVeryBad = Theme.InfoPanelVeryBadBack;
            ipInstrumentParams.ForeColorVeryBad = Theme.InfoPanelVeryBadFore;
            ipInstrumentParams.BackColorGood = Theme.InfoPanelGoodBack;
            ipInstrumentParams.ForeColorGood = Theme.InfoPanelGoodFore;
            ipInstrumentParams.BackColorVeryGood = Theme.InfoPanelVeryGoodBack;
            ipInstrumentParams.ForeColorVeryGood = Theme.InfoPanelVeryGoodFore;

            tbxLoadingOutput.BackColor = Theme.PageBack;
            tbxLoadingOutput.ForeColor = Theme.PageFore;
        }

        private void DataStatisticsPage_Load(object sender, EventArgs e)
        {
            _presenter.View_Load();
        }

        /// <summary>
        /// AutoScrollPosition reads back negative offsets but is set with positive ones, so the
        /// untouched axis is negated to keep it. Example: scrolled 40 down, the position reads (0,
        /// -40); a horizontal scroll to 30 sets (30, 40), keeping the vertical offset.
        /// </summary>
        private void DataStatisticsPage_Scroll(object sender, ScrollEventArgs e)
        {
            Point pos;

            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                pos = AutoScrollPosition;
                AutoScrollPosition = new Point(-pos.X, e.NewValue);
            }

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                pos = AutoScrollPosition;
                AutoScrollPosition = new Point(e.NewValue, -pos.Y);
            }
        }

        private void DataStatisticsPage_Leave(object sender, EventArgs e)
        {
            _presenter.View_Leave();
        }

        private void DataStatisticsPage_Enter(object sender, EventArgs e)
        {
            _presenter.View_Enter();
        }

        public override void OnClosing()
        {
            _presenter.View_Closing();
        }

        /// <summary>
        /// Passes the new selection, read through GetSelectedData, to the presenter.
        /// </summary>
        private void lbxData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsReportChanges)
            {
                _presenter.SelectedDataChanged(GetSelectedData());
            }
        }

        private string GetSelectedDataPrivate()
        {
            // Empty string when nothing is selected, so callers never receive null.
            return lbxData.SelectedItem?.ToString() ?? string.Empty;
        }

        private void btnRelease_Click(object sender, EventArgs e)
        {
            _presenter.ReleaseUnusedData();
        }

        /// <summary>
        /// Sends the current selection, possibly an empty string when the list has none.
        /// </summary>
        private void btnReloadSelected_Click(object sender, EventArgs e)
        {
            _presenter.ReloadSelectedFile(GetSelectedData());
        }

        private void btnReloadAll_Click(object sender, EventArgs e)
        {
            _presenter.ReloadAllFiles();
        }

        private void btnOpenDataFolder_Click(object sender, EventArgs e)
        {
            _presenter.OpenDataDir(GetSelectedData());
        }

        /// <summary>
        /// Releases the tool strip overflow button through the helper before the designer container
        /// and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeToolStripOverflowButton(toolStrip);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
