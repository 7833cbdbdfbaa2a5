/*
 * Drives the collections page: it mirrors the collections manager's list of collections into the
 * view, filters, sorts and truncates the records of the active collection, and backtests a renamed
 * copy of the selected strategy to show its statistics, balance chart and layout. SetView must run
 * first, since it stores the view and subscribes the handlers that View_Closing later removes. The
 * collections manager's events only record pending ids and flags, and CheckForUpdate later applies
 * them to the view. Selecting a strategy goes through SetTempStrategy and
 * ComposeTopStrategyRecord, which either starts a backtest worker or requests missing data. The
 * data-loaded handlers restart the backtest once that data arrives, and StrategyBacktestedHandle
 * presents only the result whose strategy name matches the current temporary strategy.
 */
namespace ForexStrategyBuilder.Presentation.Presenters
{
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Presentation.Entities;
    using ForexStrategyBuilder.Presentation.Interfaces;

    /// <summary> Collections page presenter. </summary>
    public class CollectionsPresenter : ICollectionsPresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly ICollectionsManager collectionsManager;
        private readonly IDataHolder dataHolder;
        private readonly IProfileManager profileManager;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IEventAggregator eventAggregator;
        private readonly ISettings settings;
        private readonly IDirStructure dirStructure;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// The order matches the records currently shown, after filtering, sorting and top-count
        /// truncation. ComposeCollectionRecords uses it to detect an unchanged list, and it also
        /// drives the button states and the prune request.
        /// </summary>
        private readonly List<string> collectionRecordsStrategiesHash = new List<string>(); // We store only the strategy hash here
        /// <summary>
        /// Id of the collection shown in the view; empty when no collection exists.
        /// </summary>
        private string activeCollectionId;
        /// <summary>
        /// Hash of the selected strategy record; empty when nothing is selected.
        /// </summary>
        private string activeStrategyHash;

        /// <summary>
        /// Hash of the strategy whose backtest result was last presented. SetTempStrategy skips a
        /// new backtest when the selection equals it, and clearing it forces a rerun.
        /// </summary>
        private string activeStrategyHashLastBacktested;
        /// <summary>
        /// Pending record-count refresh, set by CollectionRecordAdded and consumed by
        /// CheckForUpdate. Only the latest id is kept.
        /// </summary>
        private string collectionIdToUpdate;
        /// <summary>
        /// Id of a newly added collection that CheckForUpdate will select; empty means nothing is
        /// pending.
        /// </summary>
        private string collectionIdWithchangedStrategiesCount = string.Empty;
        /// <summary>
        /// Grows by one for each temporary strategy, so each one gets a distinct name used to match
        /// backtest results.
        /// </summary>
        private int tempStrategyOrdinal;
        /// <summary>
        /// Copy of the selected record that is backtested and shown; null until the first
        /// selection.
        /// </summary>
        private IStrategy tempStrategy;
        /// <summary>
        /// Set by the record events for the collection in view; cleared at the start of
        /// ComposeCollectionRecords.
        /// </summary>
        private bool isUpdateCollection;
        /// <summary>
        /// Record count reported with collectionIdToUpdate, paired with it in CheckForUpdate.
        /// </summary>
        private int collectionStrategiesCount;
        private ICollectionsPage collectionsPage;
        /// <summary>
        /// Data ids the temporary strategy needs that the data holder did not yet hold when they
        /// were requested; DataFileLoadedHandle removes them as they arrive.
        /// </summary>
        private List<DataId> activeDataIds = new List<DataId>();

        /// <summary> Initializes a new instance of the CollectionsPresenter.cs class. </summary>
        public CollectionsPresenter(
            IBacktestManager backtestManager,
            ICollectionsManager collectionsManager,
            IDataHolder dataHolder,
            IProfileManager profileManager,
            IDataSourceManager dataSourceManager,
            IEventAggregator eventAggregator,
            ISettings settings,
            IDirStructure dirStructure,
            ITranslationManager translationManager)
        {
            // Every dependency is required; a null one fails construction at once instead of
            // failing later in a handler.
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (collectionsManager == null)
                throw new ArgumentNullException("collectionsManager");
            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.backtestManager = backtestManager;
            this.collectionsManager = collectionsManager;
            this.dataHolder = dataHolder;
            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.eventAggregator = eventAggregator;
            this.settings = settings;
            this.dirStructure = dirStructure;
            this.translationManager = translationManager;
        }

        /// <summary> The view which this presenter is presenting. </summary>
        public void SetView(ICollectionsPage collectionsPage, object pageDto)
        {
            // Every public and private method follows the same pattern: publish the exception with
            // its context through ExceptionManager, then rethrow it unchanged.
            try
            {
                // The view is stored before the subscriptions, because handlers such as
                // StrategyBacktestedHandle write to it.
                this.collectionsPage = collectionsPage;

                // Each handler added here has a matching removal in View_Closing.
                this.collectionsManager.CollectionAdded += CollectionAdded;
                this.collectionsManager.RecordAdded += CollectionRecordAdded;
                this.collectionsManager.RecordUpdated += CollectionRecordUpdated;
                this.backtestManager.StrategyBacktested += StrategyBacktestedHandle;
                this.dataHolder.IntrabarDataSetLoaded += IntrabarDataSetLoaded;
                this.dataHolder.TickDataLoaded += TickDataSetLoaded;
                this.dataHolder.DataFileLoaded += DataFileLoadedHandle;

                // Change reporting is turned off only while the stored sorting settings are pushed
                // to the view, then turned back on.
                this.collectionsPage.IsReportChanges = false;
                this.collectionsPage.SetSettings(this.settings.CustomSortingSettings);
                this.collectionsPage.IsReportChanges = true;
                      
                // With at least one collection, the first one becomes active and its records are
                // shown. Otherwise the two button updates below disable everything, because the
                // collection count and the shown record count are both zero.
                if (this.collectionsManager.Collections.Length > 0)
                {
                    SetCollectionsComboBoxes();
                    SetActiveCollection(this.collectionsManager.Collections[0]);
                    ComposeCollectionRecords(this.activeCollectionId);
                }

                UpdateCollectionManageButtonsState();
                SetSaveLoadStategiesButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionsPage, pageDto);
                throw;
            }
        }

        /// <summary> View is loaded event. </summary>
        public void View_Load()
        {
            // Nothing is done on load; all setup happens in SetView.
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> View is closing event. </summary>
        public void View_Closing()
        {
            try
            {
                // Removes the same seven handlers that SetView added.
                this.collectionsManager.CollectionAdded -= CollectionAdded;
                this.collectionsManager.RecordAdded -= CollectionRecordAdded;
                this.collectionsManager.RecordUpdated -= CollectionRecordUpdated;
                this.backtestManager.StrategyBacktested -= StrategyBacktestedHandle;
                this.dataHolder.DataFileLoaded -= DataFileLoadedHandle;
                this.dataHolder.IntrabarDataSetLoaded -= IntrabarDataSetLoaded;
                this.dataHolder.TickDataLoaded -= TickDataSetLoaded;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> View gets focus event. </summary>
        public void View_Enter()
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

        /// <summary>View loses focus event. </summary>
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

        /// <summary> Called when a collection record is clicked. </summary>
        public void CollectionRecord_Clicked(string collectionId)
        {
            try
            {
                // Clicking the collection already in view does nothing, so its selected strategy
                // and backtest stay as they are.
                if (this.activeCollectionId == collectionId)
                    return;

                // The active id is set first so that the button states use the new index. Records
                // are composed last and are compared with the previous collection's hash list, so
                // different contents rebuild the view.
                SetActiveCollection(collectionId);
                UpdateCollectionManageButtonsState();
                ComposeCollectionRecords(collectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionId);
                throw;
            }
        }

        /// <summary> Called when strategy record is double clicked. </summary>
        public void TopStrategyRecord_DoubleClick(IStrategy strategy)
        {
            try
            {
                // The record's strategy is passed as it is, unlike OpenStrategy_Click, which sends
                // a copy marked as not dirty.
                this.eventAggregator.OnStrategyLoadRequest(strategy, this.translationManager.T("General", "Strategy"));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategy);
                throw;
            }
        }

        /// <summary> Checks if some update is needed. </summary>
        public void CheckForUpdate()
        {
            try
            {
                // A collection added since the last check gets fresh combo boxes and becomes
                // active. Its records appear through the third block when CollectionRecordAdded
                // flagged that collection.
                if (!string.IsNullOrEmpty(this.collectionIdWithchangedStrategiesCount))
                {
                    SetCollectionsComboBoxes();
                    SetActiveCollection(this.collectionIdWithchangedStrategiesCount);
                    UpdateCollectionManageButtonsState();
                    this.collectionIdWithchangedStrategiesCount = string.Empty;
                }

                // Only the last collection and count reported by CollectionRecordAdded are
                // applied.
                if (!string.IsNullOrEmpty(this.collectionIdToUpdate))
                {
                    this.collectionsPage.UpdateCollectionRecord(this.collectionIdToUpdate, this.collectionStrategiesCount);
                    this.collectionIdToUpdate = string.Empty;
                }

                // The flag is cleared inside ComposeCollectionRecords, not here.
                if (this.isUpdateCollection)
                {
                    ComposeCollectionRecords(this.activeCollectionId);
                    UpdateCollectionManageButtonsState();
                    SetSaveLoadStategiesButtonsState();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Prune collection button has been clicked. </summary>
        public void PruneCollection_Click()
        {
            try
            {
                // Passes the hashes of the records currently shown, that is, after filtering and
                // top-count truncation. The combo boxes are then refreshed so the collection's
                // record count is current.
                this.collectionsManager.PruneCollection(this.activeCollectionId, this.collectionRecordsStrategiesHash);
                SetCollectionsComboBoxes();
                SetActiveCollection(this.activeCollectionId);
                UpdateCollectionManageButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Delete collection button has been clicked. </summary>
        public void DeleteCollection_Click()
        {
            // Locals are declared outside the try block so their values can be published if a step
            // fails.
            string newCollectionId = null;
            int thisIndex = -1;
            int collectionsCount = -1;

            try
            {
                // Example with collections [A, B, C]: if C (index 2) is active, then 2 < 2 fails
                // and index 2 > 0 selects B. If A is active, B is chosen. With no active
                // collection, the index is -1 and Collections[0] is chosen.
                newCollectionId = this.collectionsManager.Collections[0];

                // Select another collection if there is any (first we check above then below the active collections index) 
                thisIndex = GetActiveCollectionIndex();
                collectionsCount = this.collectionsManager.Collections.Length;
                if (thisIndex < collectionsCount - 1)
                    newCollectionId = this.collectionsManager.Collections[thisIndex + 1];
                else if (thisIndex > 0)
                    newCollectionId = this.collectionsManager.Collections[thisIndex - 1];

                // Deletes the active collection and switches to the chosen one, refreshing view
                // and buttons.
                DeleteActiveCollection(newCollectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, newCollectionId, thisIndex, collectionsCount);
                throw;
            }
        }

        /// <summary> Merges up the active collection. </summary>
        public void MergeUpCollection_Click()
        {
            string[] collections = null;
            int thisIndex = -1;
            string newCollectionId = null;

            try
            {
                collections = this.collectionsManager.Collections;
                thisIndex = GetActiveCollectionIndex();
                // Merges only when a collection exists above. Example: with [A, B, C] and B
                // active, B's records go into A, B is deleted, and A becomes active.
                if (thisIndex <= 0)
                    return;

                newCollectionId = collections[thisIndex - 1];
                ChangeCollection(newCollectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collections, thisIndex, newCollectionId);
                throw;
            }
        }

        /// <summary> Merges down the active collection. </summary>
        public void MergeDownCollection_Click()
        {
            string[] collections = null;
            int thisIndex = -1;
            string newCollectionId = null;

            try
            {
                collections = this.collectionsManager.Collections;
                thisIndex = GetActiveCollectionIndex();
                // Only the case with no active collection is guarded here. The Merge Down button
                // is enabled by UpdateCollectionManageButtonsState only while a collection exists
                // below.
                if (thisIndex < 0)
                    return;

                newCollectionId = collections[thisIndex + 1];
                ChangeCollection(newCollectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collections, thisIndex, newCollectionId);
                throw;
            }
        }

        /// <summary> Open Strategy button has been clicked. </summary>
        public void OpenStrategy_Click()
        {
            IStrategy strategy = null;

            try
            {
                // Returns a shallow copy of the selected record, or null when nothing is selected
                // or the hash is no longer in the collection.
                strategy = GetActiveCollectionStrategy();
                if (strategy == null)
                    return;

                // A fresh DocStatus with IsDirty false makes the loaded strategy start as an
                // unchanged document.
                strategy.DocStatus = new DocStatus { IsDirty = false };
                this.eventAggregator.OnStrategyLoadRequest(strategy, this.translationManager.T("General", "Strategy"));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategy);
                throw;
            }
        }

        /// <summary> Save As Strategy button has been clicked. </summary>
        public void SaveAsStrategy_Click()
        {
            IStrategy strategy = null;

            try
            {
                strategy = GetActiveCollectionStrategy();
                if (strategy == null)
                    return;

                // The copy is sent without resetting its DocStatus.
                this.eventAggregator.OnStrategySaveAsRequest(strategy, this.translationManager.T("General", "Strategy"));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategy);
                throw;
            }
        }

        /// <summary> Some info is trasferred to the status bar. </summary>
        public void UpdateDynamicInfo(string info)
        {
            try
            {
                // Forwards the text through the event aggregator, wrapped in DynamicInfoEventArgs.
                this.eventAggregator.OnDynamicInfoUpdate(new DynamicInfoEventArgs(info));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, info);
                throw;
            }
        }

        /// <summary> Delete the Strategy. </summary>
        public void DeleteStrategy_Click()
        {
            string[] collections = null;
            int index = -1;

            try
            {
                // Both a collection and a selected strategy are needed to know what to delete.
                if (string.IsNullOrEmpty(this.activeCollectionId) || string.IsNullOrEmpty(this.activeStrategyHash))
                    return;

                this.collectionsManager.DeleteStrategy(this.activeCollectionId, this.activeStrategyHash);

                // The collection list is re-read because the deletion may have removed the active
                // collection.
                collections = this.collectionsManager.Collections;

                // Select first active:
                if (collections.Length > 0)
                {
                    SetCollectionsComboBoxes();
                    // If the active collection is gone, the first remaining one becomes active.
                    if (!collections.Contains(this.activeCollectionId))
                        this.activeCollectionId = collections[0];

                    SetActiveCollection(this.activeCollectionId);
                }
                else // No collections left
                {
                    // With no collections left, the view drops the old entry and the active id
                    // becomes empty.
                    this.collectionsPage.RemoveCollection(this.activeCollectionId);
                    this.activeCollectionId = string.Empty;
                }

                // Select another strategy
                index = this.collectionRecordsStrategiesHash.FindIndex(delegate(string strategyHash) { return strategyHash == this.activeStrategyHash; });
                if (this.collectionRecordsStrategiesHash.Count > index + 1)
                    this.activeStrategyHash = this.collectionRecordsStrategiesHash[index + 1];
                else if (index > 0)
                    this.activeStrategyHash = this.collectionRecordsStrategiesHash[index - 1];
                else
                    this.activeStrategyHash = string.Empty;

                // Clearing the last-backtested hash forces a new backtest. Clearing the hash list
                // makes ComposeCollectionRecords rebuild the view, because an empty list never
                // counts as unchanged.
                this.activeStrategyHashLastBacktested = string.Empty;
                this.collectionRecordsStrategiesHash.Clear();
                ComposeCollectionRecords(this.activeCollectionId);

                UpdateCollectionManageButtonsState();
                SetSaveLoadStategiesButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collections, index);
                throw;
            }
        }

        /// <summary> Save collection button has been clicked. </summary>
        public void SaveCollection_Click()
        {
            try
            {
                // Without an active collection there is nothing to save.
                if (string.IsNullOrEmpty(this.activeCollectionId))
                    return;

                this.collectionsManager.SaveCollection(this.activeCollectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Save As button has been clicked. </summary>
        public void SaveAsCollection_Click()
        {
            string fileName = null;
            string newCollectionId = null;
            try
            {
                if (string.IsNullOrEmpty(this.activeCollectionId))
                    return;

                // Offers the strategies folder plus the active id and ".coll" as the default path.
                // A null or empty result means the dialog was cancelled.
                fileName = this.collectionsPage.SaveAsCollection(Path.Combine(this.dirStructure.PathStrategies, this.activeCollectionId + ".coll"));
                if (string.IsNullOrEmpty(fileName))
                    return;

                // The new collection id is the bare file name, so ".../Trend.coll" becomes
                // "Trend".
                newCollectionId = Path.GetFileNameWithoutExtension(fileName);

                this.collectionsManager.SaveAsCollection(this.activeCollectionId, newCollectionId);
                SetCollectionsComboBoxes();
                SetActiveCollection(newCollectionId);
                UpdateCollectionManageButtonsState();
                // The hash list still holds the old collection's hashes, so if the copy yields the
                // same sequence, the view is left as it is.
                ComposeCollectionRecords(this.activeCollectionId);
                SetSaveLoadStategiesButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, fileName, newCollectionId);
                throw;
            }
        }

        /// <summary> Load collection button has been clicked. </summary>
        public void LoadCollection_Click()
        {
            try
            {
                // The view is not refreshed directly here.
                this.collectionsManager.LoadCollection();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Called when top strategy record is clicked. </summary>
        public void TopStrategyRecord_Click(IStrategy strategy)
        {
            try
            {
                // The view highlights the clicked record. SetTempStrategy then backtests it unless
                // this hash was the last one backtested.
                this.activeStrategyHash = strategy.StrategyHash;
                this.collectionsPage.SetActiveStrategy(this.activeStrategyHash);

                SetTempStrategy(strategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategy);
                throw;
            }
        }

        /// <summary> Collection Sorting Settings have been changed. </summary>
        public void CustomSortingSettingsChanged(CustomSortingSettings sortingSettings)
        {
            try
            {
                // The new settings are stored before recomposing, because GetCollectionRecords
                // reads its filters from the settings. The view changes only if the resulting hash
                // sequence differs.
                this.settings.CustomSortingSettings = sortingSettings;
                this.ComposeCollectionRecords(this.activeCollectionId);
                UpdateCollectionManageButtonsState();
                SetSaveLoadStategiesButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sortingSettings);
                throw;
            }
        }

        /// <summary> Copies the selected strategy record. </summary>
        private IStrategy GetActiveCollectionStrategy()
        {
            try
            {
                // Searches the full record list, not only the filtered one, and returns a shallow
                // copy of the first record whose hash matches.
                if (!string.IsNullOrEmpty(this.activeCollectionId) && !string.IsNullOrEmpty(this.activeStrategyHash))
                {
                    var strategies = this.collectionsManager.RecordsList(this.activeCollectionId);
                    return strategies.Where(item => item.Strategy.StrategyHash == this.activeStrategyHash)
                                     .Select(item => item.Strategy.ShallowCopy())
                                     .FirstOrDefault();
                }

                return null;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Fills the strategies list with the filtered records of a collection. </summary>
        private void ComposeCollectionRecords(string collectionId)
        {
            try
            {
                // The pending-update flag is cleared first, so the request counts as handled even
                // on the early returns below.
                this.isUpdateCollection = false;
                var strategies = GetCollectionRecords(collectionId);
                bool isSameCollectionRecords = true;
                // An unknown or empty collection, or one whose records are all filtered out,
                // clears the selection, the view and the hash list.
                if (strategies == null || strategies.Count == 0)
                {
                    this.activeStrategyHash = string.Empty;
                    this.activeStrategyHashLastBacktested = string.Empty;
                    this.collectionsPage.ClearStrategies();
                    this.collectionsPage.ClearStrategyOutput();
                    this.collectionRecordsStrategiesHash.Clear();
                    return;
                }

                // The list counts as unchanged only when the count and every hash at each index
                // match. Example: the previous list [h1, h2] and a new [h2, h1] differ at index 0,
                // so the view is rebuilt. An empty previous list always triggers a rebuild.
                if (this.collectionRecordsStrategiesHash.Count > 0)
                {
                    if ((this.collectionRecordsStrategiesHash.Count != strategies.Count) ||
                        (this.collectionRecordsStrategiesHash.Count == strategies.Count && strategies.Where((item, index) => item.Strategy.StrategyHash != this.collectionRecordsStrategiesHash[index]).Any()))
                    {
                        isSameCollectionRecords = false;
                    }
                    else
                        isSameCollectionRecords = true;
                }
                else
                    isSameCollectionRecords = false;

                // Returning here keeps the current selection and temporary strategy untouched.
                if (isSameCollectionRecords)
                    return;

                // Empty the data list
                this.collectionRecordsStrategiesHash.Clear();

                IStrategy activeCollectionStrategy = null;
                // Rebuilds the hash list in display order and keeps a copy of the record that
                // matches the current selection.
                foreach (var collectionRecord in strategies)
                {
                    var hash = collectionRecord.Strategy.StrategyHash;
                    this.collectionRecordsStrategiesHash.Add(hash);

                    if (this.activeStrategyHash == hash)
                        activeCollectionStrategy = collectionRecord.Strategy.ShallowCopy();
                }

                // The strategy record we search for
                if (!this.collectionRecordsStrategiesHash.Contains(this.activeStrategyHash))
                    this.activeStrategyHash = strategies[0].Strategy.StrategyHash;

                this.collectionsPage.SetStrategies(strategies.ToArray());
                this.collectionsPage.SetActiveStrategy(this.activeStrategyHash);

                // Without a match, the first record's strategy is passed uncopied, and
                // SetTempStrategy makes its own copy.
                SetTempStrategy(activeCollectionStrategy ?? strategies[0].Strategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionId);
                throw;
            }
        }

        /// <summary> Reads and prepares needed data from CollectionsManager. </summary>
        private List<CollectionDto> GetCollectionRecords(string collectionId)
        {
            try
            {
                // Null stands for both an unknown collection id and a collection with no records.
                if (!this.collectionsManager.Collections.Contains(collectionId))
                    return null;

                var collectionStrategies = this.collectionsManager.RecordsList(collectionId);
                if (collectionStrategies.Count == 0)
                    return null;

                var sortingSettings = this.settings.CustomSortingSettings;
                // Each filter applies only when its Use flag, or IsCriteriaPassed in the settings,
                // is on. Every threshold is a minimum except MaxDrawdown, which is an upper limit
                // in percent. Example: with UseSharpeRatio on and SharpeRatio set to 1.0, a record
                // with 0.8 is dropped.
                var criteriaPassedResult =
                    from item in collectionStrategies
                    where !sortingSettings.IsCriteriaPassed || item.IsCriteriaPassed
                    where !sortingSettings.UseSharpeRatio || item.SharpeRatio >= sortingSettings.SharpeRatio
                    where !sortingSettings.UseSystemQualityNumber || item.SystemQualityNumber >= sortingSettings.SystemQualityNumber
                    where !sortingSettings.UseWinLossRatio || item.WinLossRatio >= sortingSettings.WinLossRatio
                    where !sortingSettings.UseMaxDrawdown || item.MaxDrawdownPercent <= sortingSettings.MaxDrawdown
                    where !sortingSettings.UseProfitFactor || item.ProfitFactor >= sortingSettings.ProfitFactor
                    where !sortingSettings.UseProfitPerDay || item.MoneyProfitPerDay >= sortingSettings.ProfitPerDay
                    select item;

                var sortedResult = criteriaPassedResult.ToList();

                // The stored index is cast to SortingMethod, and a value with no case in
                // SortCollection throws ArgumentOutOfRangeException.
                var sortingMethod = (SortingMethod)sortingSettings.SortingMethodIndex;
                SortCollection(sortedResult, sortingMethod);

                // Truncation happens after sorting, so the top N by the chosen measure remain.
                int takeCount = sortingSettings.TopStrategiesCount;
                RemoveCollectionTail(sortedResult, takeCount);

                return sortedResult;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionId);
                throw;
            }
        }

        /// <summary> Sorts the collection using the chosen criterion. </summary>
        private void SortCollection(List<CollectionDto> strategiesList, SortingMethod sortingMethod)
        {
            try
            {
                // Every case sorts descending (y compared with x) except MaxDrawdown, which sorts
                // ascending so the smallest drawdown comes first. List.Sort is not stable, so
                // records with equal values have no guaranteed order.
                switch (sortingMethod)
                {
                    case SortingMethod.Balance:
                        strategiesList.Sort((x, y) => y.Balance.CompareTo(x.Balance));
                        break;
                    case SortingMethod.SystemQuality:
                        strategiesList.Sort((x, y) => y.SystemQualityNumber.CompareTo(x.SystemQualityNumber));
                        break;
                    case SortingMethod.SharpeRatio:
                        strategiesList.Sort((x, y) => y.SharpeRatio.CompareTo(x.SharpeRatio));
                        break;
                    case SortingMethod.MaxDrawdown:
                        strategiesList.Sort((x, y) => x.MaxDrawdownPercent.CompareTo(y.MaxDrawdownPercent));
                        break;
                    case SortingMethod.AnnualizedProfit:
                        strategiesList.Sort((x, y) => y.AnnualizedProfit.CompareTo(x.AnnualizedProfit));
                        break;
                    case SortingMethod.AverageHPR:
                        strategiesList.Sort((x, y) => y.AverageHprPercent.CompareTo(x.AverageHprPercent));
                        break;
                    case SortingMethod.GeometricHPR:
                        strategiesList.Sort((x, y) => y.GeometricHprPercent.CompareTo(x.GeometricHprPercent));
                        break;
                    case SortingMethod.ProfitFactor:
                        strategiesList.Sort((x, y) => y.ProfitFactor.CompareTo(x.ProfitFactor));
                        break;
                    case SortingMethod.WinLossRatio:
                        strategiesList.Sort((x, y) => y.WinLossRatio.CompareTo(x.WinLossRatio));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("sortingMethod");
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategiesList, sortingMethod);
                throw;
            }
        }

        /// <summary> Takes only a given number of records. </summary>
        private void RemoveCollectionTail(List<CollectionDto> strategiesList, int takeCount)
        {
            // Example: with 10 records and takeCount 5, lastIndex is 5 and 5 records are removed
            // from index 5. With 3 records, lastIndex is 3 and none are removed. A takeCount of 0
            // removes every record.
            int count = 0, lastIndex = 0;

            try
            {
                count = strategiesList.Count;
                lastIndex = Math.Min(count, takeCount);
                strategiesList.RemoveRange(lastIndex, count - lastIndex);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategiesList, takeCount, count, lastIndex);
                throw;
            }
        }

        /// <summary> Called when a new collection is added. </summary>
        private void CollectionAdded(object sender, CollectionRecordEventArgs e)
        {
            try
            {
                // Only the id is recorded; CheckForUpdate later refreshes the combo boxes and
                // selects that collection.
                this.collectionIdWithchangedStrategiesCount = e.CollectionId;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary> Called when a new record is added. </summary>
        private void CollectionRecordAdded(object sender, CollectionRecordEventArgs e)
        {
            try
            {
                // Each event overwrites the previous id and count. The list is flagged for
                // recomposing when the record belongs to the collection in view or to the newly
                // added one that is about to become active.
                this.collectionIdToUpdate = e.CollectionId;
                this.collectionStrategiesCount = e.Count;

                if (this.activeCollectionId == e.CollectionId || this.collectionIdWithchangedStrategiesCount == e.CollectionId)
                    this.isUpdateCollection = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary> Called when a record is updated. </summary>
        private void CollectionRecordUpdated(object sender, CollectionRecordEventArgs e)
        {
            try
            {
                // Updated records do not change counts, so only a recompose of the collection in
                // view is flagged.
                if (this.activeCollectionId == e.CollectionId)
                    this.isUpdateCollection = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary> This method sets the enabled state of the save/load buttons. </summary>
        private void SetSaveLoadStategiesButtonsState()
        {
            bool state = false;
            try
            {
                // The strategy buttons are enabled only while at least one record is shown after
                // filtering.
                state = this.collectionRecordsStrategiesHash.Count > 0;
                this.collectionsPage.SaveAsStrategyEnabled = state;
                this.collectionsPage.OpenStrategyEnabled = state;
                this.collectionsPage.DeleteStrategyEnabled = state;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, state);
                throw;
            }
        }
        #region Collections manage

        /// <summary> Sets and colors combo boxes with collections. </summary>
        private void SetCollectionsComboBoxes()
        {
            List<StrategyCollectionRecordDto> collections = null;

            try
            {
                // Each entry pairs a collection id with its total, unfiltered record count,
                // reading RecordsList once per collection.
                collections = this.collectionsManager.Collections.Select(collectionId => new StrategyCollectionRecordDto(collectionId, this.collectionsManager.RecordsList(collectionId).Count)).ToList();
                this.collectionsPage.SetCollections(collections);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collections);
                throw;
            }
        }

        /// <summary> Selects a new Active collection. </summary>
        private void SetActiveCollection(string collectionId)
        {
            try
            {
                // Updates the field and the view only; callers compose the records themselves when
                // needed.
                this.activeCollectionId = collectionId;
                this.collectionsPage.SetActiveCollection(collectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionId);
                throw;
            }
        }

        /// <summary> This method sets the enabled state of all collection manage buttons. </summary>
        private void UpdateCollectionManageButtonsState()
        {
            try
            {
                // Example with 3 collections: at index 1, Merge Up is enabled (1 > 0) and Merge
                // Down is enabled (1 < 2 and 3 > 1). At index 2, Merge Down is disabled.
                var collectionIndex = GetActiveCollectionIndex();
                int collectionCount = this.collectionsManager.Collections.Length;
                this.collectionsPage.SaveCollectionEnabled = collectionCount > 0;
                this.collectionsPage.SaveAsCollectionEnabled = collectionCount > 0;
                this.collectionsPage.MergeCollectionUpEnabled = collectionIndex > 0;
                this.collectionsPage.MergeCollectionDownEnabled = collectionIndex < collectionCount - 1 && collectionCount > 1;
                this.collectionsPage.DeleteCollectionEnabled = collectionCount > 0;
                var prunedCount = this.collectionRecordsStrategiesHash.Count;
                // Prune is enabled only when fewer records are shown than the collection holds,
                // that is, when filters or the top count hid some. Example: 12 records with 5
                // shown enables it. The count check runs first, so RecordsList is not called when
                // there are no collections.
                this.collectionsPage.PruneCollectionEnabled = collectionCount > 0 && prunedCount > 0 && this.collectionsManager.RecordsList(this.activeCollectionId).Count > prunedCount;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Gets the active collection index. </summary>
        private int GetActiveCollectionIndex()
        {
            string[] collections = null;
            int collectionIndex = 0;

            try
            {
                // Linear search by id; returns -1 when the active id is not in the list, including
                // when it is empty.
                collections = this.collectionsManager.Collections;
                collectionIndex = 0;
                for (; collectionIndex < collections.Length; collectionIndex++)
                {
                    if (collections[collectionIndex] == this.activeCollectionId)
                        break;
                }

                return collectionIndex == collections.Length ? -1 : collectionIndex;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collections, collectionIndex);
                throw;
            }
        }

        /// <summary> Moves the records of the active collection to another collection. </summary>
        private void ChangeCollection(string collectionId)
        {
            try
            {
                // Every record of the active collection is set into the target. Then the active
                // collection is deleted and the target becomes active.
                this.collectionsManager.RecordsList(this.activeCollectionId).ForEach(record => this.collectionsManager.SetRecord(collectionId, record));
                DeleteActiveCollection(collectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionId);
                throw;
            }
        }

        /// <summary> Deletes the active collection. </summary>
        private void DeleteActiveCollection(string newCollectionId)
        {
            try
            {
                // Without an active collection there is nothing to delete.
                if (string.IsNullOrEmpty(this.activeCollectionId))
                    return;

                this.collectionsManager.DeleteCollection(this.activeCollectionId);

                // Clearing the hash list and both strategy hashes makes the recompose below
                // rebuild the view, select the first record and run a new backtest.
                this.collectionRecordsStrategiesHash.Clear();

                this.activeStrategyHash = string.Empty;
                this.activeStrategyHashLastBacktested = string.Empty;

                // The new collection becomes active only while collections remain; otherwise the
                // view drops the deleted one and the active id becomes empty.
                if (this.collectionsManager.Collections.Length > 0)
                {
                    SetCollectionsComboBoxes();
                    SetActiveCollection(newCollectionId);
                }
                else // No collections left
                {
                    this.collectionsPage.RemoveCollection(this.activeCollectionId);
                    this.activeCollectionId = string.Empty;
                }

                // Buttons are updated before the records are composed, so Prune sees the cleared
                // hash list and is disabled. The strategy buttons are set after the compose, from
                // the new list.
                UpdateCollectionManageButtonsState();
                ComposeCollectionRecords(this.activeCollectionId);
                SetSaveLoadStategiesButtonsState();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, newCollectionId);
                throw;
            }
        }
        #endregion Collections manage

        #region Backtests

        /// <summary> Sets a new temporary strategy to backtest. </summary>
        private void SetTempStrategy(IStrategy activeStrategy)
        {
            try
            {
                // A strategy whose backtest is already presented is not run again.
                if (this.activeStrategyHashLastBacktested == activeStrategy.StrategyHash)
                    return;

                // The new ordinal gives the copy a name not used before, so
                // StrategyBacktestedHandle drops results of earlier selections.
                this.tempStrategyOrdinal++;
                this.tempStrategy = activeStrategy.ShallowCopy();
                this.tempStrategy.StrategyName = "TempStrategy_" + this.tempStrategyOrdinal;

                // A profile or data source name unknown here is replaced by the last used one, so
                // the backtest can run locally.
                if (!this.profileManager.ProfilesNames.Contains(this.tempStrategy.ProfileName))
                    this.tempStrategy.ProfileName = this.profileManager.LastUsedProfileName;
                if (!this.dataSourceManager.DataSourceNames.Contains(this.tempStrategy.DataSourceName))
                    this.tempStrategy.DataSourceName = this.dataSourceManager.LastUsedDataSourceName;

                ComposeTopStrategyRecord();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, activeStrategy);
                throw;
            }
        }

        /// <summary> Starts backtest the clicked record's copy. </summary>
        private void ComposeTopStrategyRecord()
        {
            IIndicatorSlot[] slot = null;
            int i = 0;
            try
            {
                // When data is missing, it has been requested and the method returns. The backtest
                // starts later from the data-loaded handlers.
                if (!SetAnActiveCollectionDataToHold())
                    return;

                // The previous-bar preference is set and every slot is marked as not calculated
                // before a further shallow copy goes to the backtest worker.
                SignalPreferredOutputBarValue();
                slot = this.tempStrategy.Slot;
                for (i = 0; i < slot.Length; i++)
                    slot[i].IsCalculated = false;

                this.backtestManager.StartBacktestWorker(this.tempStrategy.ShallowCopy());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, slot, i);
                throw;
            }
        }

        /// <summary> Construct the list of used data and starts backtest. </summary>
        private bool SetAnActiveCollectionDataToHold()
        {
            try
            {
                // Keeps only the ids the data holder does not already hold; an empty result means
                // the backtest can start at once.
                this.activeDataIds = this.tempStrategy.UsedDataId.Where(dataId => !this.dataHolder.IsData(dataId)).ToList();

                if (this.activeDataIds.Count == 0)
                    return true;

                // Requests each missing id, shows the wanted list, and returns false so no
                // backtest starts yet.
                this.activeDataIds.ForEach(dataId => this.dataHolder.GetData(dataId));
                EvaluateWantedData();
                return false;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Reports the wanted data. </summary>
        private void EvaluateWantedData()
        {
            try
            {
                // One "Wanted data" row per missing id, with semicolons in the id text replaced by
                // spaces.
                this.collectionsPage.UpdateAccountStatistics(this.activeDataIds.Select(dataId => new InfoRecord
                                                                                    {
                                                                                        Name = "Wanted data", 
                                                                                        Value = dataId.ToString().Replace(';', ' '),
                                                                                        Flag = InfoRecordFlag.Normal
                                                                                    }).ToArray());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> The output of the clicked record is always previous. </summary>
        private void SignalPreferredOutputBarValue()
        {
            try
            {
                // Applies the strategy's previous-bar setting to the temporary strategy before
                // each backtest.
                this.tempStrategy.SetUsePreviousBarValue();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Presents the backtest result. </summary>
        private void StrategyBacktestedHandle(object sender, StrategyBacktestEventArgs e)
        {
            BacktestObject backtestObject = null;

            try
            {
                // Ignores results from other backtests and from earlier temporary strategies,
                // whose names carry a different ordinal.
                if (this.tempStrategy == null || this.tempStrategy.StrategyName != e.BacktestObject.StrategyName)
                    return;

                backtestObject = e.BacktestObject;
                // Remembers the backtested hash, so selecting the same strategy again does not
                // rerun it.
                this.activeStrategyHashLastBacktested = backtestObject.Backtester.Strategy.StrategyHash;

                PresentBacktestResult(backtestObject);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, backtestObject);
                throw;
            }
        }

        /// <summary> Presents the backtest results. </summary>
        private void PresentBacktestResult(BacktestObject backtestObject)
        {
            IDataSet dataSet = null;
            IProfile profile = null;

            try
            {
                // The chart needs the data set and profile the backtester used, together with the
                // balance chart data.
                dataSet = backtestObject.Backtester.DataSet;
                profile = backtestObject.Backtester.Profile;
                this.collectionsPage.UpdateAccountStatistics(backtestObject.AccountStatsInfoRecords);
                this.collectionsPage.UpdateBalanceChart(backtestObject.BalanceChartDto, dataSet, profile);
                this.collectionsPage.SetStrategyLayout(backtestObject.Backtester.Strategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, backtestObject, dataSet, profile);
                throw;
            }
        }

        /// <summary> Starts backtesting if some data are wanted. </summary>
        private void DataFileLoadedHandle(object sender, DataIdEventArgs e)
        {
            try
            {
                // Does nothing until a temporary strategy exists and a record is selected.
                if (this.tempStrategy == null || string.IsNullOrEmpty(this.activeStrategyHash))
                    return;

                // The loaded id is removed from the outstanding list. While others remain, the
                // wanted list is refreshed and the backtest waits.
                if (this.activeDataIds.Contains(e.DataId))
                    this.activeDataIds.Remove(e.DataId);

                if (this.activeDataIds.Count > 0)
                {
                    EvaluateWantedData();
                    return;
                }

                // With nothing outstanding, the backtest runs only if the loaded id belongs to the
                // temporary strategy. ComposeTopStrategyRecord checks the data again before
                // starting.
                if (this.tempStrategy.UsedDataId.Contains(e.DataId))
                    ComposeTopStrategyRecord();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary> Starts simulation if the collection is in use. </summary>
        private void IntrabarDataSetLoaded(object sender, DataIdEventArgs e)
        {
            try
            {
                if (this.tempStrategy == null || string.IsNullOrEmpty(this.activeStrategyHash))
                    return;

                // A loaded intrabar set reruns the backtest for the temporary strategy when it
                // uses that id, even if its hash was already backtested.
                if (this.tempStrategy.UsedDataId.Contains(e.DataId))
                    ComposeTopStrategyRecord();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary> Starts simulation if the collection is in use. </summary>
        private void TickDataSetLoaded(object sender, DataIdEventArgs e)
        {
            try
            {
                if (this.tempStrategy == null || string.IsNullOrEmpty(this.activeStrategyHash))
                    return;

                // Tick data is handled like intrabar data: a matching id reruns the backtest of
                // the temporary strategy.
                if (this.tempStrategy.UsedDataId.Contains(e.DataId))
                    ComposeTopStrategyRecord();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }
        #endregion Backtests
    }
}
