/*
 * Backs the page that lists the intrabar and tick data sets held in memory, shows statistics and
 * errors for the selected one, and controls whether unused data may be released. SetView fills the
 * list, sets the release button and subscribes to seven events from the data holder, event
 * aggregator, page factory and strategy holder; View_Closing removes the same seven. Loaded-list
 * changes rebuild the list through UpdateLoadedDataList. Load events refresh the stats panel only
 * for the selected id. Strategy, page and mode changes re-evaluate the release button through
 * UpdateReleaseDataEnabled. Every method publishes exceptions with its local state and rethrows.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Intrabar Stats page presenter class.
    /// </summary>
    public class IntrabarStatsPagePresenter : IIntrabarStatsPagePresenter
    {
        #region Variables

        private readonly IDataHolder dataHolder;
        private readonly IStrategyHolder strategyHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The only field set after construction; it is assigned in SetView and read by every
        /// helper, so handlers and helpers depend on SetView having run first.
        /// </summary>
        private IIntrabarStatsPage view;
        private readonly IPageFactory pageFactory;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;

        #endregion Variables

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public IntrabarStatsPagePresenter(IDataHolder dataHolder, IStrategyHolder strategyHolder,
            IDataSourceManager dataSourceManager, IEventAggregator eventAggregator,
            IPageFactory pageFactory, IDirStructure dirStructure, IIoHelper ioHelper)
        {
            if (dataHolder == null)
                throw new ArgumentException("dataHolder");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (pageFactory == null)
                throw new ArgumentNullException("pageFactory");

            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.dataSourceManager = dataSourceManager;
            this.eventAggregator = eventAggregator;
            this.pageFactory = pageFactory;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
        }

        #endregion Construction

        #region IntrabarPagePresenter Members

        /// <summary>
        /// A null page is rejected before it is stored. The list and button are then set from the
        /// holder's current state before any handler is attached. pageDto is not read except when
        /// publishing a failure.
        /// </summary>
        public void SetView(IIntrabarStatsPage intrabarStatsPage, object pageDto)
        {
            try
            {
                if (intrabarStatsPage == null)
                    throw new ArgumentNullException("intrabarStatsPage");

                view = intrabarStatsPage;

                // Initializes Intrabar data.
                UpdateLoadedDataList();
                UpdateReleaseDataEnabled();

                // Sets up helper functions in this class to respond to view-triggered events.
                dataHolder.LoadedIntrabarDataListChanged += DataHolder_LoadedIntrabarDataListChanged;
                dataHolder.IntrabarDataSetLoaded += DataHolder_IntrabarDataSetLoaded;
                dataHolder.TickDataLoaded += DataHolder_TickDataLoaded;
                dataHolder.LoadedTickDataListChanged += DataHolder_LoadedTickDataListChanged;
                eventAggregator.StrategyBusyChanged += EventAggregator_StrategyBusyChanged;
                pageFactory.PageClosed += PageFactory_PageClosed;
                strategyHolder.StrategyBuilderModeChanged +=
                    StrategyHolder_StrategyBuilderModeChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, intrabarStatsPage, pageDto);
                throw;
            }
        }

        /// <summary>
        /// View LoadPage action
        /// </summary>
        public void View_Load()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View EnterPage action
        /// </summary>
        public void View_Enter()
        {
            try
            {
                // Entering the page re-checks the release button against the strategies' current
                // used-data list.
                UpdateReleaseDataEnabled();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View LeavePage action
        /// </summary>
        public void View_Leave()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void View_Closing()
        {
            try
            {
                // Tears down helper functions in this class to respond to view-triggered events.
                dataHolder.LoadedIntrabarDataListChanged -= DataHolder_LoadedIntrabarDataListChanged;
                dataHolder.IntrabarDataSetLoaded -= DataHolder_IntrabarDataSetLoaded;
                dataHolder.TickDataLoaded -= DataHolder_TickDataLoaded;
                dataHolder.LoadedTickDataListChanged -= DataHolder_LoadedTickDataListChanged;
                eventAggregator.StrategyBusyChanged -= EventAggregator_StrategyBusyChanged;
                pageFactory.PageClosed -= PageFactory_PageClosed;
                strategyHolder.StrategyBuilderModeChanged -= StrategyHolder_StrategyBuilderModeChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Updates Intrabar stats.
        /// </summary>
        public void SelectedDataChanged(string selectedDataId)
        {
            DataId dataId=null;
            try
            {
                // The list entries come from DataId.ToString, and a DataId is rebuilt here from
                // the chosen entry; the stats lookup relies on that round trip giving an equal id.
                dataId = new DataId(selectedDataId);
                UpdateStatsPanel(dataId);
                UpdateReleaseDataEnabled();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, selectedDataId, dataId);
                throw;
            }
        }

        /// <summary>
        /// Releases the unused data from data buffer.
        /// </summary>
        public void ReleaseUnusedData()
        {
            try
            {
                // Release runs in three passes: long data first, then data not in UsedDataIdList,
                // then intrabar data whose id is not in UsedMainDataIdList.
                dataHolder.ReleaseLongData();
                dataHolder.ReleaseUnusedData(strategyHolder.UsedDataIdList);
                dataHolder.ReleaseUnusedIntrabarData(strategyHolder.UsedMainDataIdList);

                // The button is re-evaluated against what remains, and a full garbage collection
                // is then forced.
                UpdateReleaseDataEnabled();
                GC.Collect();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Opens the data directory.
        /// </summary>
        public void OpenDataDir(string dataId)
        {
            string dirPath = null;
            try
            {
                // Without an id the root data path is opened; otherwise only the text before the
                // first semicolon goes to the data source manager, so "a;b;c" becomes "a".
                dirPath = string.IsNullOrEmpty(dataId) ? dirStructure.PathData :
                          dataSourceManager.GetFullDataDirPath(dataId.Split(';')[0]);
                ioHelper.ProcessStart(dirPath);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, dirPath);
                throw;
            }
        }
        #endregion IntrabarStatsPagePresenter Members

        #region Helper functions

        /// <summary>
        /// Updates Loaded Intrabar Data List.
        /// </summary>
        private void UpdateLoadedDataList()
        {
            // All locals sit outside try so the catch can publish the loop state at the point of
            // failure.
            string[] intrabarIds = null;
            DataId[] idList=null;
            int num=0;
            DataId[] tickIdList=null;
            string[] tickIds=null;
            int tickIndex=0;
            List<string> list=null;
            string[] addedIds=null;
            int addedIndex=0;
            string item=null;
            try
            {
                // && binds tighter than ||, so the merge runs when the intrabar list is non-null
                // and non-empty or the tick list is; the holder lists are fetched again for each
                // test.
                if (dataHolder.GetLoadedIntrabarDataList() != null &&
                    dataHolder.GetLoadedIntrabarDataList().Length != 0 ||
                    dataHolder.GetLoadedTickDataList() != null && dataHolder.GetLoadedTickDataList().Length != 0)
                {
                    intrabarIds = null;
                    if (dataHolder.GetLoadedIntrabarDataList() != null &&
                        dataHolder.GetLoadedIntrabarDataList().Length != 0)
                    {
                        idList = dataHolder.GetLoadedIntrabarDataList();
                        intrabarIds = new string[idList.Length];
                        num = 0;
                        while (num < idList.Length)
                        {
                            intrabarIds[num] = idList[num].ToString();
                            ++num;
                        }
                    }
                    if (dataHolder.GetLoadedTickDataList() != null &&
                        dataHolder.GetLoadedTickDataList().Length != 0)
                    {
                        tickIdList = dataHolder.GetLoadedTickDataList();
                        tickIds = new string[tickIdList.Length];
                        for (tickIndex = 0; tickIndex < tickIdList.Length; ++tickIndex)
                            tickIds[tickIndex] = tickIdList[tickIndex].ToString();
                        if (intrabarIds != null)
                        {
                            // With both lists present, intrabar ids keep their order and a tick id
                            // is appended only if it is not already listed: intrabar A,B and tick
                            // B,C give A,B,C. With only tick ids, they are passed on without a
                            // duplicate check.
                            list = intrabarIds.ToList();
                            addedIds = tickIds;
                            for (addedIndex = 0; addedIndex < addedIds.Length; ++addedIndex)
                            {
                                item = addedIds[addedIndex];
                                if (!list.Contains(item))
                                    list.Add(item);
                            }
                            view.SetLoadedDataList(list.ToArray());
                        }
                        else
                            view.SetLoadedDataList(tickIds.ToArray());
                    }
                    else if (intrabarIds != null)
                        view.SetLoadedDataList(intrabarIds.ToArray());
                }
                else
                {
                    // With nothing loaded, the list is cleared and the stats panel is blanked with
                    // three nulls.
                    view.SetLoadedDataList(null);
                    view.UpdateStatsPanel(null, null, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, new object[]
                {
                    this, intrabarIds, idList, num, tickIdList, tickIds, tickIndex, list, addedIds, addedIndex, item
                });
                throw;
            }
        }

        /// <summary>
        /// Updates Intrabar Stat Panel.
        /// </summary>
        private void UpdateStatsPanel(DataId dataId)
        {
            IIntrabarDataSet intrabarDataSet = null;
            IntrabarDataStats intrabarDataStats = null;
            
            try
            {
                // Tick stats are fetched separately from the intrabar set, so they reach the view
                // even when no intrabar set is held for this id.
                intrabarDataSet = dataHolder.GetIntrabarData(dataId);
                intrabarDataStats = dataHolder.TickStats(dataId);

                if (intrabarDataSet != null)
                {
                    view.UpdateStatsPanel(
                        intrabarDataSet.Stats.ToArray(), intrabarDataSet.IntraBarsPeriods, intrabarDataStats);
                    view.UpdateErrorsPanel(intrabarDataSet.ErrorMessages);
                }
                else
                {
                    view.UpdateStatsPanel(null, null, intrabarDataStats);
                    view.UpdateErrorsPanel(null);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, intrabarDataSet, intrabarDataStats);
                throw;
            }
        }

        /// <summary>
        /// Allows releasing the unused data
        /// </summary>
        private void UpdateReleaseDataEnabled()
        {
            bool releaseEnabled = false;
            DataId[] idArray = null;
            int index = 0;
            DataId dataId = null;
            DataId id2 = null;

            try
            {
                // No selection disables the button, whatever is loaded.
                if (string.IsNullOrEmpty(view.GetSelectedData()))
                {
                    view.SetReleaseUnusedDataEnabled(false);
                    return;
                }

                // The button is enabled when any loaded intrabar or tick id is missing from
                // UsedMainDataIdList: intrabar [X], tick [Y] and used [X] give true because of Y.
                // Both lists are tested against the main-data list, and the scans run to the end
                // without changing the result.
                idArray = dataHolder.GetLoadedIntrabarDataList();
                index = 0;
                // A null list from the holder is treated as empty by the idArray != null test.
                while (idArray != null && index < idArray.Length)
                {
                    dataId = idArray[index];
                    if (!strategyHolder.UsedMainDataIdList.Contains(dataId))
                        releaseEnabled = true;
                    ++index;
                }
                idArray = dataHolder.GetLoadedTickDataList();
                index = 0;
                while (idArray != null && index < idArray.Length)
                {
                    id2 = idArray[index];
                    if (!strategyHolder.UsedMainDataIdList.Contains(id2))
                        releaseEnabled = true;
                    ++index;
                }
                // The view gets a single call, after both scans.
                view.SetReleaseUnusedDataEnabled(releaseEnabled);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, releaseEnabled, idArray, index, dataId, id2);
                throw;
            }
        }
        #endregion Helper functions

        #region Event Handlers

        /// <summary>
        /// strategyHolder.StrategyBuilderModeChanged event handler.
        /// </summary>
        private void StrategyHolder_StrategyBuilderModeChanged(object sender, StrategyBuilderModeEventArgs e)
        {
            try
            {
                // Re-evaluates the release button against UsedMainDataIdList as it stands after
                // the mode change.
                UpdateReleaseDataEnabled();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Loads Intrabar Statistics.
        /// </summary>
        private void DataHolder_IntrabarDataSetLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId=null;
            try
            {
                // Load events arrive for any data id; the stats panel refreshes only when the
                // loaded id's string equals the current selection, so loading another set leaves
                // the shown stats in place.
                string s1 = view.GetSelectedData();
                dataId = e.DataId;
                string s2 = dataId.ToString();
                if (s1 == s2)
                    UpdateStatsPanel(e.DataId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, dataId);
                throw;
            }
        }

        /// <summary>
        /// Loads Intrabar Statistics.
        /// </summary>
        private void DataHolder_TickDataLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId=null;
            try
            {
                // Same selection filter as the intrabar handler, applied to tick data.
                string s1 = view.GetSelectedData();
                dataId = e.DataId;
                string s2 = dataId.ToString();
                if (s1 == s2)
                    UpdateStatsPanel(e.DataId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, dataId);
                throw;
            }
        }

        private void DataHolder_LoadedIntrabarDataListChanged(object sender, EventArgs e)
        {
            try
            {
                // The whole list is rebuilt from the holder, not patched with the change.
                UpdateLoadedDataList();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void DataHolder_LoadedTickDataListChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateLoadedDataList();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Event handler for changing Strategy Busy state.
        /// </summary>
        private void EventAggregator_StrategyBusyChanged(object sender, StrategyBusyEventArgs e)
        {
            try
            {
                // A change in a strategy's busy state re-checks the release button.
                UpdateReleaseDataEnabled();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Event handler for closing a page.
        /// </summary>
        private void PageFactory_PageClosed(object sender, PageNavigationEventArgs e)
        {
            try
            {
                // Closing any page re-checks the release button against the used-data list that
                // remains.
                UpdateReleaseDataEnabled();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion Event Handlers

    }
}
