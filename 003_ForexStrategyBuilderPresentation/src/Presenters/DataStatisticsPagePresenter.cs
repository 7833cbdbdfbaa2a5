/*
 * Drives the data statistics page: it fills the page's list of loaded data sets, shows the
 * statistics, data parameters, symbol properties and loading note of the selected set, and enables
 * or disables the release and reload buttons. SetView attaches the page, fills it, selects the
 * first loaded set and subscribes to data holder, strategy holder, event aggregator and page
 * factory events. View_Closing removes the same subscriptions and then drops the page reference.
 * Button state is recomputed from the data holder's loaded list and the strategy holder's used and
 * busy lists after nearly every action or event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Presenter of the Data Statistics Page.
    /// </summary>
    public class DataStatisticsPagePresenter : IDataStatisticsPagePresenter
    {
        // Fields (9)

        // The data holder
        private readonly IDataHolder _dataHolder;

        // The data source manager
        private readonly IDataSourceManager _dataSourceManager;

        // The directories structure
        private readonly IDirStructure _dirStructure;

        // Decouple any action by event aggregator methodology.
        private readonly IEventAggregator _eventAggregator;

        // The IO helper
        private readonly IIoHelper _ioHelper;

        // The translation manager
        private readonly ITranslationManager _translationManager;

        // The factory to switch between pages
        private readonly IPageFactory _pageFactory;

        // The strategy holder.
        private readonly IStrategyHolder _strategyHolder;

        // The page
        private IDataStatisticsPage _dataStatisticsPage;


        // Constructors (1)

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataStatisticsPagePresenter(IDataHolder dataHolder, IStrategyHolder strategyHolder,
            IDataSourceManager dataSourceManager, IEventAggregator eventAggregator, IPageFactory pageFactory,
            IDirStructure dirStructure, IIoHelper ioHelper, ITranslationManager translationManager)
        {
            // Every dependency is required, and a null argument throws before any field is
            // assigned.
            if (dataHolder == null) throw new ArgumentException("dataHolder");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (pageFactory == null) throw new ArgumentNullException("pageFactory");
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (translationManager == null) throw new ArgumentNullException("translationManager");

            _dataHolder = dataHolder;
            _strategyHolder = strategyHolder;
            _dataSourceManager = dataSourceManager;
            _eventAggregator = eventAggregator;
            _pageFactory = pageFactory;
            _dirStructure = dirStructure;
            _ioHelper = ioHelper;
            _translationManager = translationManager;
        }

        #region IDataStatisticsPagePresenter Members

        /// <summary>
        /// Sets the view
        /// </summary>
        public void SetView(IDataStatisticsPage dataStatisticsPage, object pageDto)
        {
            // The page is required because every later method and handler dereferences it without
            // a null check.
            if (dataStatisticsPage == null) throw new ArgumentException("dataStatisticsPage");
            _dataStatisticsPage = dataStatisticsPage;

            // The list is filled before the buttons are updated because UpdateButtons reads the
            // page's current selection.
            UpdateLoadedDataList();
            UpdateButtons();

            // Select the first quote
            if (_dataHolder.GetLoadedDataList().Any())
            {
                // The first loaded set is shown by default, and SelectedDataChanged also refreshes
                // the buttons for it.
                DataId selectedDataId = _dataHolder.GetLoadedDataList().First();
                SelectedDataChanged(selectedDataId.ToString());
            }

            // These subscriptions match one to one the removals in View_Closing; calling SetView
            // twice without closing in between would attach each handler twice.
            _dataHolder.LoadedDataListChanged += _dataHolder_LoadedDataListChanged;
            _dataHolder.DataFileReloaded += DataFileReloaded;
            _dataHolder.DataFileNotLoaded += DataFileNotLoaded;
            _eventAggregator.StrategyBusyChanged += StrategyBusyChanged;
            _pageFactory.PageClosed += PageChanged;
            _strategyHolder.StrategyBuilderModeChanged += Instance_StrategyBuilderModeChanged;
        }

        /// <summary>
        /// Performs actions when the view is loaded
        /// </summary>
        public void View_Load()
        {}

        /// <summary>
        /// Performs actions when the view is entered
        /// </summary>
        public void View_Enter()
        {
            // Button state depends on the strategy holder's lists, so it is recomputed each time
            // the page is entered.
            UpdateButtons();
        }

        /// <summary>
        /// Performs actions when the view is left
        /// </summary>
        public void View_Leave()
        {}

        /// <summary>
        /// Performs actions when the view is closing
        /// </summary>
        public void View_Closing()
        {
            // Unsubscribe events
            _dataHolder.LoadedDataListChanged -= _dataHolder_LoadedDataListChanged;
            _dataHolder.DataFileReloaded -= DataFileReloaded;
            _dataHolder.DataFileNotLoaded -= DataFileNotLoaded;
            _eventAggregator.StrategyBusyChanged -= StrategyBusyChanged;
            _pageFactory.PageClosed -= PageChanged;
            _strategyHolder.StrategyBuilderModeChanged -= Instance_StrategyBuilderModeChanged;

            // Clearing the page comes after unsubscribing because any handler still attached would
            // then dereference null.
            _dataStatisticsPage = null;
        }

        /// <summary>
        /// Selected data changed event handler
        /// </summary>
        public void SelectedDataChanged(string selectedDataId)
        {
            // The string is turned back into a DataId and looked up without a null check, so it
            // must name a currently loaded set.
            DataId dataId = new DataId(selectedDataId);
            IDataSet dataSet = _dataHolder.GetLoadedData(dataId);
            // Statistics are recalculated from the data set on every selection rather than cached.
            _dataStatisticsPage.SetDataStatistics(dataSet.CalculateStats().GetInfoRecords(_translationManager));
            _dataStatisticsPage.SetDataParameters(dataSet.DataParams.GetInfoRecords(_translationManager));
            _dataStatisticsPage.SetSymbolParameters(dataSet.Properties.GetInfoRecords(_translationManager));
            _dataStatisticsPage.SetLoadingOutput(dataSet.LoadingNote);

            UpdateButtons();
        }

        /// <summary>
        /// Releases all unused data.
        /// </summary>
        public void ReleaseUnusedData()
        {
            // Long data is released first, then sets not used by the strategy, then intrabar data
            // not needed by the used main data. Buttons are then refreshed so the release button
            // reflects the smaller loaded list, and a collection is forced to reclaim the freed
            // memory at once.
            _dataHolder.ReleaseLongData();
            _dataHolder.ReleaseUnusedData(_strategyHolder.UsedDataIdList);
            _dataHolder.ReleaseUnusedIntrabarData(_strategyHolder.UsedMainDataIdList);
            UpdateButtons();
            GC.Collect();
        }

        /// <summary>
        /// Load Data source file.
        /// </summary>
        public void ReloadSelectedFile(string selectedData)
        {
            // This release and collection run even when no data is selected; only the reload
            // itself is skipped on an empty selection.
            _dataHolder.ReleaseLongData();
            _dataHolder.ReleaseUnusedIntrabarData(_strategyHolder.BusyDataIdList);
            GC.Collect();

            if (string.IsNullOrEmpty(selectedData)) return;

            DataId dataId = new DataId(selectedData);

            // A set that is no longer held by the data holder is silently not reloaded.
            if (_dataHolder.IsData(dataId))
                _dataHolder.ReloadData(dataId);
        }

        /// <summary>
        /// Reloads all used data.
        /// </summary>
        public void ReloadAllFiles()
        {
            // The busy list is read once so that both releases and the filter below use the same
            // snapshot.
            List<DataId> busyDataIdList = _strategyHolder.BusyDataIdList;
            _dataHolder.ReleaseLongData();
            _dataHolder.ReleaseUnusedData(busyDataIdList);
            _dataHolder.ReleaseUnusedIntrabarData(busyDataIdList);
            GC.Collect();

            // After the releases, GetData is requested for each used id that is not busy. For
            // example, with used {A, B} and busy {A}, only B is requested, while A stays in memory
            // untouched.
            _strategyHolder.UsedDataIdList.Where(dataId => !busyDataIdList.Contains(dataId))
                .ToList().ForEach(dataId => _dataHolder.GetData(dataId));
        }

        /// <summary>
        /// Opens the data directory.
        /// </summary>
        public void OpenDataDir(string dataId)
        {
            // With no id the root data folder is opened; otherwise only the text before the first
            // semicolon is passed to the data source manager.
            string dir = string.IsNullOrEmpty(dataId)
                ? _dirStructure.PathData
                : _dataSourceManager.GetFullDataDirPath(dataId.Split(';')[0]);
            _ioHelper.ProcessStart(dir);
        }

        #endregion

        #region Methods (9)

        // Private Methods (9) 

        /// <summary>
        /// Updates the view.
        /// </summary>
        private void UpdateLoadedDataList()
        {
            // Change reporting is switched off while the list is rewritten and switched back on at
            // the end, on both the filled and the empty path.
            _dataStatisticsPage.IsReportChanges = false;
            DataId[] loadedDataIdList = _dataHolder.GetLoadedDataList();

            // A null or empty loaded list clears every panel instead of setting an empty list.
            if (loadedDataIdList != null && loadedDataIdList.Length > 0)
            {
                string[] loadedDataList = new string[loadedDataIdList.Length];
                for (int i = 0; i < loadedDataIdList.Length; i++)
                    loadedDataList[i] = loadedDataIdList[i].ToString();
                _dataStatisticsPage.SetLoadedDataList(loadedDataList);
            }
            else UpdateLoadedDataOnNoData();

            _dataStatisticsPage.IsReportChanges = true;
        }

        /// <summary>
        /// Updates view on no loaded data.
        /// </summary>
        private void UpdateLoadedDataOnNoData()
        {
            // Null clears the three info tables, while the loading output gets an empty string.
            _dataStatisticsPage.SetLoadedDataList(null);
            _dataStatisticsPage.SetDataStatistics(null);
            _dataStatisticsPage.SetDataParameters(null);
            _dataStatisticsPage.SetSymbolParameters(null);
            _dataStatisticsPage.SetLoadingOutput(string.Empty);
        }

        /// <summary>
        /// Updates the buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // Get the selected data
            if (string.IsNullOrEmpty(_dataStatisticsPage.GetSelectedData()))
            {
                // Without a selection no DataId can be built, so all three buttons are disabled
                // and the rest is skipped.
                _dataStatisticsPage.SetReloadSelectedDataEnabled(false);
                _dataStatisticsPage.SetReleaseUnusedDataEnabled(false);
                _dataStatisticsPage.SetReloadAllDataEnabled(false);
                return;
            }

            DataId[] loadedDataIdList = _dataHolder.GetLoadedDataList();
            List<DataId> usedDataIdList = _strategyHolder.UsedDataIdList;

            // Release is enabled when more sets are loaded than used, or when one set is loaded
            // and one used but they differ. Loaded {A, B} with used {A} gives 2 > 1, enabled;
            // loaded {A} with used {B} has equal counts but different ids, enabled; loaded {A}
            // with used {A} is disabled.
            bool releaseUnusedData = loadedDataIdList.Length > usedDataIdList.Count ||
                                     (loadedDataIdList.Length == 1 && usedDataIdList.Count == 1 && !loadedDataIdList[0].Equal(usedDataIdList[0]));
            _dataStatisticsPage.SetReleaseUnusedDataEnabled(releaseUnusedData);

            List<DataId> busyDataIdList = _strategyHolder.BusyDataIdList;

            DataId selectedDataId = new DataId(_dataStatisticsPage.GetSelectedData());
            // A busy selected set cannot be reloaded, so its reload button is disabled.
            bool isBusySelectedData = busyDataIdList.Contains(selectedDataId);
            _dataStatisticsPage.SetReloadSelectedDataEnabled(!isBusySelectedData);

            // Reload all is enabled when at least one loaded set is not busy, because only such
            // sets are affected by ReloadAllFiles.
            bool reloadAllData = loadedDataIdList.Any(dataId => !busyDataIdList.Contains(dataId));
            _dataStatisticsPage.SetReloadAllDataEnabled(reloadAllData);
        }

        /// <summary>
        /// Updates the view on strategy builder mode changed.
        /// </summary>
        private void Instance_StrategyBuilderModeChanged(object sender, StrategyBuilderModeEventArgs e)
        {
            // Mode changes can alter the used and busy lists that drive the buttons.
            UpdateButtons();
        }

        /// <summary>
        /// Updates the view on data loaded.
        /// </summary>
        private void DataFileReloaded(object sender, DataIdEventArgs e)
        {
            // The loading note is cleared on every reload, but the panels are refreshed only when
            // the reloaded id, compared as a string, is the one currently shown.
            _dataStatisticsPage.SetLoadingOutput(string.Empty);

            if (_dataStatisticsPage.GetSelectedData() == e.DataId.ToString())
                SelectedDataChanged(e.DataId.ToString());
        }

        /// <summary>
        /// Updates the view on loaded data list changed.
        /// </summary>
        private void _dataHolder_LoadedDataListChanged(object sender, EventArgs e)
        {
            // After the list is rebuilt the first set is selected again, so any previous selection
            // is not kept.
            UpdateLoadedDataList();

            // Select the first quote
            if (_dataHolder.GetLoadedDataList().Any())
            {
                DataId selectedDataId = _dataHolder.GetLoadedDataList().First();
                SelectedDataChanged(selectedDataId.ToString());
            }
        }

        /// <summary>
        /// Updates buttons on strategy busy changed
        /// </summary>
        private void StrategyBusyChanged(object sender, StrategyBusyEventArgs e)
        {
            // Busy state decides the reload buttons, so they are recomputed whenever it changes.
            UpdateButtons();
        }

        /// <summary>
        /// Updates the view on page closed
        /// </summary>
        private void PageChanged(object sender, PageNavigationEventArgs e)
        {
            // Closing another page can change which data the strategy uses, so the buttons are
            // recomputed.
            UpdateButtons();
        }

        /// <summary>
        /// Updates the view
        /// </summary>
        private void DataFileNotLoaded(object sender, DataIdEventArgs e)
        {
            // A failed load changes no panel; only the buttons are recomputed.
            UpdateButtons();
        }

        #endregion
    }
}
