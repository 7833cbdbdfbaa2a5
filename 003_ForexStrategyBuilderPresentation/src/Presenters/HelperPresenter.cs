/*
 * Keeps one named strategy's backtest in step with its data, profile and undo history. StartManage
 * stores the name, subscribes to data-holder, backtest-manager, event-aggregator and profile
 * events, and starts a first backtest when the manager has none for that name. Data events funnel
 * into OnDataChanged, and recalculations go through RecalculateStrategy, which either requests
 * missing data or tags the strategy with a fresh backtest id and starts a worker. The completion
 * handler accepts a result only when both name and id match. Entering and leaving the view toggle
 * undo/redo and defer recalculation while the view is inactive; View_Closing unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class HelperPresenter : IHelperPresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IEventAggregator eventAggregator;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly IUndoManager undoManager;
        /// <summary>
        /// Id of the latest backtest started by RecalculateStrategy; completion events carrying any
        /// other id are ignored, so a slower older run cannot overwrite a newer result.
        /// </summary>
        private int backtestId;
        /// <summary>
        /// Set by OnDataChanged while the view is inactive and by every matching profile change;
        /// View_Enter clears it and recalculates once.
        /// </summary>
        private bool isRecalculationPending;
        private bool isViewInactive;
        private string strategyName;
        /// <summary>
        /// Data ids found missing by the last IsDataReady call; DataFileLoaded removes arrivals,
        /// and OnDataChanged skips recalculation while any remain.
        /// </summary>
        private List<DataId> missingDataIds;

        public HelperPresenter(IEventAggregator eventAggregator, IStrategyHolder strategyHolder, IProfileManager profileManager, IDataHolder dataHolder, IBacktestManager backtestManager, IUndoManager undoManager)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (undoManager == null)
                throw new ArgumentNullException("undoManager");

            this.eventAggregator = eventAggregator;
            this.strategyHolder = strategyHolder;
            this.profileManager = profileManager;
            this.dataHolder = dataHolder;
            this.backtestManager = backtestManager;
            this.undoManager = undoManager;
            isRecalculationPending = false;
            missingDataIds = new List<DataId>();
        }

        /// <summary>
        /// Broadcasts the busy state and allows undo/redo only while the strategy is Ready, so
        /// history cannot change under a running backtest.
        /// </summary>
        public void SetStrategyBusyStatus(BusyStatus busyStatus)
        {
            eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(strategyName, busyStatus));
            if (busyStatus == BusyStatus.Ready)
            {
                EnableUndoRedo();
                return;
            }
            DisableUndoRedo();
        }

        public void View_Load()
        {
        }

        public void View_Enter()
        {
            // Clearing the flag before recalculating means a deferred run happens once, however
            // many changes queued it while the view was inactive.
            isViewInactive = false;
            if (isRecalculationPending)
            {
                isRecalculationPending = false;
                RecalculateStrategy();
            }
            EnableUndoRedo();
        }

        public void View_Leave()
        {
            isViewInactive = true;
            DisableUndoRedo();
        }

        public void View_Closing()
        {
            UnsubscribeEvents();
            DisableUndoRedo();
        }

        public void StartManage(string name)
        {
            strategyName = name;
            SubscribeEvents();
            EnableUndoRedo();
            // Recalculates only when the backtest manager holds no result for this name, so
            // managing an already backtested strategy reuses the stored result.
            if (backtestManager.GetBacktestObject(strategyName) == null)
            {
                RecalculateStrategy();
            }
        }

        public void ManageStrategyRenamed(string newName)
        {
            strategyName = newName;
            // The strategy is pushed to undo under its new name before the recalculation starts.
            PushToUndo();
            RecalculateStrategy();
        }

        private void SubscribeEvents()
        {
            backtestManager.StrategyBacktested += BacktestManagerStrategyBacktested;
            dataHolder.DataFileLoaded += DataHolderDataFileLoaded;
            dataHolder.DataFileNotLoaded += DataHolderDataFileNotLoaded;
            dataHolder.IntrabarDataSetLoaded += DataHolderIntrabarDataSetLoaded;
            dataHolder.TickDataLoaded += DataHolderTickDataLoaded;
            dataHolder.DataFileReloaded += DataHolderDataFileReloaded;
            dataHolder.DataPropertiesChange += DataHolderDataPropertiesChange;
            eventAggregator.RecalculateStrategyClicked += EventAggregatorRecalculateStrategyClicked;
            eventAggregator.UndoClicked += EventAggregatorUndoClicked;
            eventAggregator.RedoClicked += EventAggregatorRedoClicked;
            profileManager.ProfileChanged += ProfileManagerProfileChanged;
        }

        private void UnsubscribeEvents()
        {
            backtestManager.StrategyBacktested -= BacktestManagerStrategyBacktested;
            dataHolder.DataFileLoaded -= DataHolderDataFileLoaded;
            dataHolder.DataFileNotLoaded -= DataHolderDataFileNotLoaded;
            dataHolder.IntrabarDataSetLoaded -= DataHolderIntrabarDataSetLoaded;
            dataHolder.TickDataLoaded -= DataHolderTickDataLoaded;
            dataHolder.DataFileReloaded -= DataHolderDataFileReloaded;
            dataHolder.DataPropertiesChange -= DataHolderDataPropertiesChange;
            eventAggregator.RecalculateStrategyClicked -= EventAggregatorRecalculateStrategyClicked;
            eventAggregator.UndoClicked -= EventAggregatorUndoClicked;
            eventAggregator.RedoClicked -= EventAggregatorRedoClicked;
            profileManager.ProfileChanged -= ProfileManagerProfileChanged;
        }

        private void EventAggregatorRecalculateStrategyClicked(object sender, EventArgs e)
        {
            // Aggregator events reach every presenter; only the one whose name matches the active
            // strategy reacts.
            if (strategyHolder.ActiveStrategyName != strategyName)
            {
                return;
            }
            RecalculateStrategy();
        }

        private void EventAggregatorUndoClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategyName)
            {
                return;
            }
            // A null result from Undo or Redo is ignored by RestoreStrategy.
            RestoreStrategy(undoManager.Undo(strategyName));
        }

        private void EventAggregatorRedoClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategyName)
            {
                return;
            }
            RestoreStrategy(undoManager.Redo(strategyName));
        }

        private void RecalculateStrategy()
        {
            var strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            // When data is missing, the not-calculated event fires and the run happens later
            // through DataFileLoaded and OnDataChanged once every missing id has arrived.
            if (!IsDataReady(strategy.UsedDataId))
            {
                backtestManager.OnStrategyNotCalculated(new StrategyCalculatedEventArgs(strategyName));
                return;
            }

            IIndicatorSlot[] slots = strategy.Slot;
            // Every slot of the strategy being backtested is marked as not calculated before the
            // worker starts.
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].IsCalculated = false;
            }
            SetUsePreviousBarValue(strategy);
            // A fresh id is taken for each run and stamped on the strategy before the worker
            // starts; if runs 4 and 5 overlap, only the result carrying id 5 passes the check in
            // BacktestManagerStrategyBacktested.
            backtestId = backtestManager.GetBacktestId();
            strategy.BacktestId = backtestId;
            backtestManager.StartBacktestWorker(strategy);
        }

        private bool IsDataReady(List<DataId> usedDataIds)
        {
            // The list is replaced on each call; with used ids A and B where only A is loaded,
            // missingDataIds becomes [B], B is requested and false is returned.
            missingDataIds = usedDataIds.Where(IsDataMissing).ToList();
            if (missingDataIds.Count > 0)
            {
                missingDataIds.ForEach(RequestData);
                return false;
            }
            DataId dataId = strategyHolder.StrategyDataId(strategyName);
            string profileName = strategyHolder.StrategyProfileName(strategyName);
            // With all data present, intrabar data for the strategy's data id is also asked for
            // when its profile has Autoscan on; the method still returns true either way.
            if (profileManager.GetProfile(profileName).Autoscan)
            {
                dataHolder.AskForIntrabarData(dataId);
            }
            return true;
        }

        private void SetUsePreviousBarValue(IStrategy strategy)
        {
            // The strategy is written back to the holder only when SetUsePreviousBarValue returns
            // true.
            if (!strategy.SetUsePreviousBarValue())
            {
                return;
            }
            StoreStrategy(strategy);
        }

        private void BacktestManagerStrategyBacktested(object sender, StrategyBacktestEventArgs e)
        {
            // Both checks are needed: the event reaches every presenter, and a matching name can
            // still carry the result of an older run of this strategy.
            if (e.BacktestObject.StrategyName != strategyName)
            {
                return;
            }
            if (e.BacktestObject.Backtester.Strategy.BacktestId != backtestId)
            {
                return;
            }
            backtestManager.SetBacktestObject(e.BacktestObject);
            backtestManager.OnStrategyCalculated(new StrategyCalculatedEventArgs(strategyName));
        }

        private void DataHolderDataFileLoaded(object sender, DataIdEventArgs e)
        {
            // Removing the arrived id lets OnDataChanged start the backtest once the last missing
            // file has loaded.
            if (missingDataIds.Contains(e.DataId))
            {
                missingDataIds.Remove(e.DataId);
            }
            OnDataChanged(e.DataId);
        }

        private void DataHolderDataFileNotLoaded(object sender, DataIdEventArgs e)
        {
            // Only a file this strategy uses reports it as not calculated; missingDataIds is left
            // unchanged here.
            if (!strategyHolder.StrategyUsedDataId(strategyName).Contains(e.DataId))
            {
                return;
            }
            backtestManager.OnStrategyNotCalculated(new StrategyCalculatedEventArgs(strategyName));
        }

        private void DataHolderIntrabarDataSetLoaded(object sender, DataIdEventArgs e)
        {
            OnDataChanged(e.DataId);
        }

        private void DataHolderTickDataLoaded(object sender, DataIdEventArgs e)
        {
            OnDataChanged(e.DataId);
        }

        private void DataHolderDataFileReloaded(object sender, DataIdEventArgs e)
        {
            OnDataChanged(e.DataId);
        }

        private void DataHolderDataPropertiesChange(object sender, DataIdEventArgs e)
        {
            OnDataChanged(e.DataId);
        }

        private void OnDataChanged(DataId dataId)
        {
            // Order matters: unrelated data is ignored first, an inactive view only defers the
            // run, and while files are still missing no backtest starts.
            if (!strategyHolder.StrategyUsedDataId(strategyName).Contains(dataId))
            {
                return;
            }
            if (isViewInactive)
            {
                isRecalculationPending = true;
                return;
            }
            if (missingDataIds.Count > 0)
            {
                return;
            }
            RecalculateStrategy();
        }

        private void StoreStrategy(IStrategy strategy)
        {
            strategyHolder.SetStrategy(strategy);
        }

        private void EnableUndoRedo()
        {
            undoManager.EnableUndoRedo(strategyName);
        }

        private void DisableUndoRedo()
        {
            undoManager.DisableUndoRedo(strategyName);
        }

        private void RestoreStrategy(IStrategy strategy)
        {
            // A null strategy leaves the holder, the backtest and the doc status unchanged.
            if (strategy == null)
            {
                return;
            }
            // Stored first so RecalculateStrategy and the doc-status event work on the restored
            // strategy; it is then marked dirty and a clone of its doc status is broadcast.
            StoreStrategy(strategy);
            RecalculateStrategy();
            SetDirtyStatus();
            var docStatusChangedEventArgs = new DocStatusChangedEventArgs(strategyName, strategy.DocStatus.Clone());
            strategyHolder.OnDocStatusChanged(docStatusChangedEventArgs);
        }

        private void PushToUndo()
        {
            var strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            undoManager.Push(strategy);
        }

        private void SetDirtyStatus()
        {
            strategyHolder.SetIsDirtyStatus(strategyName);
        }

        private void ProfileManagerProfileChanged(object sender, ProfileChangedEventArgs e)
        {
            if (e.ProfileName != strategyHolder.StrategyProfileName(strategyName))
            {
                return;
            }
            // A profile change only marks a recalculation pending; it runs on the next View_Enter,
            // even while the view is active.
            isRecalculationPending = true;
        }

        private bool IsDataMissing(DataId dataId)
        {
            return !dataHolder.IsData(dataId);
        }

        private void RequestData(DataId dataId)
        {
            dataHolder.GetData(dataId);
        }
    }
}
