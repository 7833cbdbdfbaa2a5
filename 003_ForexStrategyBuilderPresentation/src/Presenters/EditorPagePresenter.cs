/*
 * Keeps one editor view in step with one strategy from the strategy holder, and reruns the
 * strategy's backtest whenever the strategy, its data or its trade context changes. SetView must
 * run first: it binds the view, repairs a missing data source or profile, fills the lists and
 * subscribes to the managers' events, and View_Closing removes those subscriptions. User actions
 * edit the local strategy, commit it to the holder with SetStrategy, mark it dirty and call
 * CheckStrategyDataAvailability. That call either shows which data is still wanted or starts a
 * backtest worker stamped with a fresh backtestId. Results return through
 * ibacktestManager_StrategyBacktested, and snapshots of the strategy go to the undo manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;


namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// The field strategy is this page's working object, and the holder keeps the shared one.
    /// Events from the managers carry a strategy name or a data id, and each handler compares that
    /// against the local strategy before acting, so events about other strategies or data pass
    /// through without effect.
    /// </summary>
    public class EditorPagePresenter: IEditorPagePresenter
    {
        #region Private members

        private readonly IArrayHelper    iarrayHelper;
        private readonly IBacktestManager    ibacktestManager;
        private readonly ICollectionsManager    icollectionsManager;
        private readonly IDataHolder    idataHolder;
        private readonly IDataSourceManager    idataSourceManager;
        private readonly IEventAggregator    ieventAggregator;
        private readonly IIndicatorManager    iindicatorManager;
        private readonly IIoHelper    iioHelper;
        private readonly IPageFactory    ipageFactory;
        private readonly   IProfileManager iprofileManager;
        private readonly ISettings    isettings;
        private readonly IStatsBuilder    istatsBuilder;
        private readonly   IStrategyHolder istrategyHolder;
        private readonly   IStrategyManager istrategyManager;
        private readonly IUndoManager   iundoManager;
        /// <summary>
        /// Id of the latest backtest this page started. A result stamped with any other id is
        /// ignored, so a run that finishes after a newer one has started cannot overwrite the view.
        /// </summary>
        private int    backtestId;
        /// <summary>
        /// Set when data, or the profile shown in the view, changed while isViewActive was true.
        /// View_Enter clears it and then refreshes the slots and recalculates once, however many
        /// events arrived.
        /// </summary>
        private bool    isDataChangedInBackground;
        /// <summary>
        /// Set to true by View_Leave and to false by View_Enter and SetView. While it is true,
        /// CheckStrategyDataAvailabilityReally defers recalculation through
        /// isDataChangedInBackground instead of running it.
        /// </summary>
        private bool    isViewActive;
        private IStrategy    strategy;
        private IEditorPage    view;
        /// <summary>
        /// Snapshot taken before the properties dialog or slot editor opens, or before a slot is
        /// added. The cancel handlers restore from it. It stays null until one of those actions has
        /// run.
        /// </summary>
        private IStrategy    viewStrategyCopy;
        /// <summary>
        /// Data ids used by the strategy that the data holder lacked at the last AskForCacheData.
        /// The load handlers shrink the list. While it is not empty, reload and property-change
        /// events are ignored.
        /// </summary>
        private List<DataId>    wonderedDataIdsList = new List<DataId>();

        #endregion Private members

        #region Constructor

        /// <summary>
        /// Each null dependency is rejected with an ArgumentNullException named after its
        /// parameter. No view or strategy exists after construction, so SetView must be called
        /// before any member that reads view or strategy.
        /// </summary>
        public EditorPagePresenter(IPageFactory pageFactory, IEventAggregator eventAggregator, IStrategyHolder strategyHolder,
                                   IStrategyManager strategyManager, IIndicatorManager indicatorManager,
                                   IProfileManager profileManager, IDataSourceManager dataSourceManager, IDataHolder dataHolder,
                                   ISettings settings, IBacktestManager backtestManager,
                                   IStatsBuilder statsBuilder, IUndoManager undoManager, ICollectionsManager collectionsManager,
                                   IArrayHelper arrayHelper, IIoHelper ioHelper)
        {
            if (pageFactory == null)
                throw new ArgumentNullException("pageFactory");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (strategyManager == null)
                throw new ArgumentNullException("strategyManager");
            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");
            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (statsBuilder == null)
                throw new ArgumentNullException("statsBuilder");
            if (undoManager == null)
                throw new ArgumentNullException("undoManager");
            if (collectionsManager == null)
                throw new ArgumentNullException("collectionsManager");
            if (arrayHelper == null)
                throw new ArgumentNullException("arrayHelper");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            this.iprofileManager = profileManager;
            this.idataSourceManager = dataSourceManager;
            this.idataHolder = dataHolder;
            this.ipageFactory = pageFactory;
            this.ieventAggregator = eventAggregator;
            this.istrategyHolder = strategyHolder;
            this.istrategyManager = strategyManager;
            this.iindicatorManager = indicatorManager;
            this.isettings = settings;
            this.ibacktestManager = backtestManager;
            this.istatsBuilder = statsBuilder;
            this.iundoManager = undoManager;
            this.icollectionsManager = collectionsManager;
            this.iarrayHelper = arrayHelper;
            this.iioHelper = ioHelper;
        }

        #endregion Constructor

        #region Contract

        #region From IEditorPagePresenter

        /// <summary>
        /// The string form of pageDto is the strategy name looked up in the holder. If any step
        /// throws, the view, the DTO and the chosen data source name are attached to the exception
        /// before it is rethrown.
        /// </summary>
        public void SetView(IEditorPage editorPage, object pageDto)
        {
            string dataSourceName = null;
            try
            {
                if (editorPage == null)
                    throw new ArgumentNullException("editorPage");

                this.view = editorPage;
                this.strategy = this.istrategyHolder.GetStrategy(pageDto.ToString());
                // Per-view flags are reset so that the first recalculations run at once rather
                // than being deferred, and so that nothing is pending from an earlier view.
                this.isDataChangedInBackground = false;
                this.isViewActive = false;
                // Reporting from the view is held off while the presenter fills its text fields
                // and lists. It is switched back on only after the fill, before the event
                // subscriptions are made.
                this.view.IsReportChanges = false;

                // Filling the text fields.
                this.view.StrategyName = this.strategy.StrategyName;
                this.view.InterpolationMethod = this.strategy.InterpolationMethod;

                // Getting valid Profile, DataSource and Symbol - don't trust the last save user state
                dataSourceName = this.idataSourceManager.DataSourceNames.Contains(this.strategy.DataSourceName)
                                     ? strategy.DataSourceName
                                     : this.idataSourceManager.DataSourceNames[0];
                // If the saved data source is gone, the first listed name is used. Example: the
                // saved source is not among names A and B, so A is chosen. The change goes to the
                // holder, and the strategy is fetched again so the local object carries the
                // updated trade context.
                if (dataSourceName != this.strategy.DataSourceName)
                {
                    this.istrategyHolder.ChangeDataSource(this.strategy.StrategyName, dataSourceName);
                    this.strategy = this.istrategyHolder.GetStrategy(this.strategy.StrategyName);
                }
                // A missing profile is replaced by the first profile name, set on the local
                // strategy and in the holder, with no refetch. Both fallbacks read element 0, so
                // at least one data source and one profile must exist.
                if (!this.iprofileManager.ProfilesNames.Contains(this.strategy.ProfileName))
                {
                    this.strategy.ProfileName = this.iprofileManager.ProfilesNames[0];
                    this.istrategyHolder.ChangeProfile(this.strategy.StrategyName, this.strategy.ProfileName);
                }

                // PrepareSymbolsForEditor gets the repaired dataSourceName rather than the saved
                // one. The collection name is prepared last because it is derived from the
                // repaired data source, symbol and period.
                this.PrepareProfilesForEditor();
                this.PrepareDataSourcesForEditor();
                this.PrepareSymbolsForEditor(dataSourceName);
                this.PrepareStrategyForEditor();
                this.PrepareCollectionForEditor();

                // The repaired choices become the managers' last used values, so other pages start
                // from what this strategy now uses.
                this.iprofileManager.LastUsedProfileName = this.strategy.ProfileName;
                this.idataSourceManager.LastUsedDataSourceName = this.strategy.DataSourceName;
                this.idataSourceManager.LastUsedSymbol = this.strategy.Symbol;
                this.idataSourceManager.LastUsedPeriod = this.strategy.Period;

                this.view.IsReportChanges = true;

                // Subscriptions are made only after the view is filled and reporting is back on.
                // View_Closing detaches exactly this set of handlers.
                ibacktestManager.StrategyBacktested += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.StrategyBacktestEventArgs>(this.ibacktestManager_StrategyBacktested);
                idataHolder.DataFileLoaded += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataLoaded);
                idataHolder.DataFileReloaded += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataReLoaded);
                idataHolder.IntrabarDataSetLoaded += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_IntrabarDataSetLoaded);
                idataHolder.TickDataLoaded += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_TickDataLoaded);
                idataHolder.DataFileNotLoaded += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataNotLoaded);
                idataHolder.DataPropertiesChange += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataPropertiesChange);
                idataSourceManager.DataSourceChanged += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataSourceChangedEventArgs>(this.idataSourceManager_DataSourceChanged);
                idataSourceManager.DataSourcesListChanged += new EventHandler<EventArgs>(this.idataSourceManager_DataSourcesListChanged);
                // SymbolsListChanged is declared with DataSourceChangedEventArgs, while its
                // handler takes plain EventArgs. C# parameter contravariance lets that method
                // group bind to the delegate type.
                idataSourceManager.SymbolsListChanged += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataSourceChangedEventArgs>(this.idataSourceManager_SymbolsListChanged);
                ieventAggregator.StrategyRenamed += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.StrategyRenamedEventArgs>(this.ieventAggregator_StrategyRenamed);
                this.ieventAggregator.RecalculateStrategyClicked += new EventHandler(ieventAggregator_RecalculateStrategyClicked);
                this.ieventAggregator.UndoClicked += new EventHandler(ieventAggregator_UndoClicked);
                ieventAggregator.RedoClicked += new EventHandler(ieventAggregator_RedoClicked);
                iprofileManager.ProfileChanged += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.ProfileChangedEventArgs>(this.iprofileManager_ProfileChanged);
                iprofileManager.ProfilesListChanged += new EventHandler<EventArgs>(this.iprofileManager_ProfilesListChanged);
                istrategyHolder.DocStatusChanged += new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DocStatusChangedEventArgs>(this.istrategyHolder_DocStatusChanged);

                // The first recalculation uses the default recalculateStrategy of true, so every
                // slot is marked uncalculated. The initial undo record is pushed after it.
                this.CheckStrategyDataAvailability();

                // Create an initial record in the GoBack - GoForward storage system.
                this.PushStrategyInUndoStack();

            }
            catch (Exception ex)
            {
                // The indexer overwrites a key that an inner method in this class may already
                // have added to the same exception.
                ex.Data["this"] = this;
                ex.Data["editorPage"] = editorPage;
                ex.Data["pageDto"] = pageDto;
                ex.Data["dataSourceName"] = dataSourceName;
                throw;
            }
        }

        /// <summary>
        /// Trade-context changes follow one path: apply the change in the holder, replace the local
        /// strategy with the holder's shallow copy, mark it dirty, recalculate in full, then record
        /// an undo state. The last used profile is stored before the holder call, so it is kept
        /// even if ChangeProfile throws.
        /// </summary>
        public void ProfileChanged(string profileName)
        {
            try
            {
                this.iprofileManager.LastUsedProfileName = profileName;
                this.istrategyHolder.ChangeProfile(this.strategy.StrategyName, profileName);
                this.strategy = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName);

                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability();

                this.PushStrategyInUndoStack();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("profileName", profileName);
                throw;
            }
        }

        /// <summary>
        /// Follows the same path as ProfileChanged. In addition, the symbol lists are refilled for
        /// the new source before the recalculation, so the view offers symbols of the source the
        /// strategy now uses.
        /// </summary>
        public void DataSourceChanged(string dataSourceName)
        {
            try
            {
                idataSourceManager.GetDataSource(dataSourceName);
                this.idataSourceManager.LastUsedDataSourceName = dataSourceName;
                this.istrategyHolder.ChangeDataSource(this.strategy.StrategyName, dataSourceName);
                this.strategy = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName);

                this.PrepareSymbolsForEditor(dataSourceName);
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability();

                this.PushStrategyInUndoStack();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("dataSourceName", dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Here the holder is updated before the last used symbol, which is the reverse of
        /// ProfileChanged. If ChangeSymbol throws, LastUsedSymbol keeps its old value.
        /// </summary>
        public void SymbolChanged(string symbol)
        {
            try
            {
                this.istrategyHolder.ChangeSymbol(this.strategy.StrategyName, symbol);
                this.idataSourceManager.LastUsedSymbol = symbol;
                this.strategy = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName);

                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability();

                this.PushStrategyInUndoStack();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("symbol", symbol);
                throw;
            }
        }

        /// <summary>
        /// Uses the same order as SymbolChanged: holder first, then the last used period, then
        /// refetch, dirty flag, full recalculation and undo push.
        /// </summary>
        public void PeriodChanged(DataPeriod period)
        {
            try
            {
                this.istrategyHolder.ChangePeriod(this.strategy.StrategyName, period);
                this.idataSourceManager.LastUsedPeriod = period;
                this.strategy = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName);

                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability();

                this.PushStrategyInUndoStack();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("period", period);
                throw;
            }
        }

        /// <summary>
        /// The new method is written directly onto the local strategy's trade context and committed
        /// with SetStrategy. The recalculation passes false, so the IsCalculated flags of the slots
        /// are left as they are instead of all being reset.
        /// </summary>
        public void InterpolationMethod(ForexStrategyBuilder.Infrastructure.Enums.InterpolationMethod interpolationMethod)
        {
            try
            {
                strategy.TradeContext.InterpolationMethod = interpolationMethod;

                this.SetStrategy();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("interpolationMethod", interpolationMethod);
                throw;
            }
        }

        /// <summary>
        /// Opens the Profiles page under Control Panel and passes the profile currently selected in
        /// the view as the page's data object.
        /// </summary>
        public void GoToEditProfiles()
        {
            try
            {
                this.ipageFactory.NavigateToPage("Profiles", "Control Panel", view.Profile);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// Opens the Data Sources page under Control Panel and passes the data source currently
        /// selected in the view as the page's data object.
        /// </summary>
        public void GoToEditDataSources()
        {
            try
            {
                this.ipageFactory.NavigateToPage("Data Sources", "Control Panel", view.DataSource);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// The Symbols page receives the string form of a DataId built from the view's data source,
        /// symbol and period, not the DataId value itself.
        /// </summary>
        public void GoToEditSymbols()
        {
            object pageDto = null;
            DataId dataId = default(DataId);
            try
            {
                dataId = new DataId(this.view.DataSource, this.view.Symbol, this.view.Period);
                pageDto = dataId.ToString();

                this.ipageFactory.NavigateToPage("Symbols", "Control Panel", pageDto);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("pageDto", pageDto);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        /// <summary>
        /// Steps the slot size up by one level: Small becomes Medium, Medium becomes Large, and
        /// Large stays Large. When the size does not change, as at Large, the method returns before
        /// it sets the view or rebuilds any controls.
        /// </summary>
        public void ZoomIn_Clicked()
        {
            SlotSize slotSize = default(SlotSize);
            try
            {
                slotSize = this.view.SlotSize;
                if (slotSize == SlotSize.Small)
                    slotSize = SlotSize.Medium;
                else if (slotSize == SlotSize.Medium)
                    slotSize = SlotSize.Large;
                // Else do nothing.
                if (this.view.SlotSize == slotSize)
                    return;

                this.view.SlotSize = slotSize;
                this.view.RebuildStrategyControls(strategy);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotSize", slotSize);
                throw;
            }
        }

        /// <summary>
        /// Mirrors ZoomIn_Clicked: Large becomes Medium and Medium becomes Small. At Small nothing
        /// is set or rebuilt.
        /// </summary>
        public void ZoomOut_Clicked()
        {
            ForexStrategyBuilder.Infrastructure.Enums.SlotSize slotSize = default(SlotSize);
            try
            {
                slotSize = this.view.SlotSize;
                if (slotSize == SlotSize.Large)
                    slotSize = SlotSize.Medium;
                else if (slotSize == SlotSize.Medium)
                    slotSize = SlotSize.Small;
                // Else do nothing.
                if (this.view.SlotSize == slotSize)
                    return;

                this.view.SlotSize = slotSize;
                this.view.RebuildStrategyControls(strategy);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotSize", slotSize);
                throw;
            }
        }

        /// <summary>
        /// Removal works with new delegate instances because C# delegates compare equal when they
        /// wrap the same method on the same target. The collection name is registered and undo is
        /// disabled while view and strategy are still set. view is cleared last because
        /// PrepareCollectionForEditor reads view.CollectionId.
        /// </summary>
        public void View_Closing()
        {
            try
            {
                ibacktestManager.StrategyBacktested -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.StrategyBacktestEventArgs>(this.ibacktestManager_StrategyBacktested);
                idataHolder.DataFileLoaded -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataLoaded);
                idataHolder.DataFileReloaded -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataReLoaded);
                idataHolder.IntrabarDataSetLoaded -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_IntrabarDataSetLoaded);
                idataHolder.TickDataLoaded -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_TickDataLoaded);
                idataHolder.DataFileNotLoaded -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataNotLoaded);
                idataHolder.DataPropertiesChange -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs>(this.idataHolder_DataPropertiesChange);
                idataSourceManager.DataSourceChanged -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataSourceChangedEventArgs>(this.idataSourceManager_DataSourceChanged);
                idataSourceManager.DataSourcesListChanged -= new EventHandler<EventArgs>(this.idataSourceManager_DataSourcesListChanged);
                idataSourceManager.SymbolsListChanged -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DataSourceChangedEventArgs>(this.idataSourceManager_SymbolsListChanged);
                ieventAggregator.StrategyRenamed -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.StrategyRenamedEventArgs>(this.ieventAggregator_StrategyRenamed);
                this.ieventAggregator.RecalculateStrategyClicked -= new EventHandler(ieventAggregator_RecalculateStrategyClicked);
                this.ieventAggregator.UndoClicked -= new EventHandler(ieventAggregator_UndoClicked);
                ieventAggregator.RedoClicked -= new EventHandler(ieventAggregator_RedoClicked);
                iprofileManager.ProfileChanged -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.ProfileChangedEventArgs>(this.iprofileManager_ProfileChanged);
                iprofileManager.ProfilesListChanged -= new EventHandler<EventArgs>(this.iprofileManager_ProfilesListChanged);
                istrategyHolder.DocStatusChanged -= new EventHandler<ForexStrategyBuilder.Infrastructure.Events.DocStatusChangedEventArgs>(this.istrategyHolder_DocStatusChanged);

                this.PrepareCollectionForEditor();
                this.DisableUndoRedo();
                this.view = null;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// Before the properties dialog opens, the strategy is snapshotted for
        /// StrategyProperties_CancelClicked and pushed as an undo state. The dialog is told whether
        /// the closing slot holds Close and Reverse, and view reporting is off while the dialog is
        /// filled.
        /// </summary>
        public void StrategyLayout_PropertiesSlotClicked()
        {
            bool isCloseAndReverse = false;
            try
            {
                this.viewStrategyCopy = this.strategy.ShallowCopy();
                this.PushStrategyInUndoStack();
                this.view.IsReportChanges = false;
                isCloseAndReverse = this.strategy.CloseSlot.IndicatorName == "Close and Reverse";
                this.view.ShowStrategyPropertiesDialog(this.strategy.GetProperties(), isCloseAndReverse);
                this.view.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("isCloseAndReverse", isCloseAndReverse);
                throw;
            }
        }

        /// <summary>
        /// Applies the edited properties to the local strategy, redraws the properties block,
        /// commits the strategy to the holder and marks it dirty. The recalculation keeps the
        /// slots' IsCalculated flags. The cancel and reset handlers also route restored or default
        /// properties through here.
        /// </summary>
        public void StrategyProperties_Changed(StrategyProperties properties)
        {
            try
            {
                strategy.SetProperties(properties);

                this.view.InvalidateStrategyProperties(this.strategy);

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("properties", properties);
                throw;
            }
        }

        /// <summary>
        /// Cancel restores only the properties, not the slots. If the snapshot's StrategyHash
        /// differs from the current one, the snapshot's properties are applied through
        /// StrategyProperties_Changed, which also marks the strategy dirty and recalculates. Equal
        /// hashes leave everything as it is.
        /// </summary>
        public void StrategyProperties_CancelClicked()
        {
            try
            {
                if (this.viewStrategyCopy.StrategyHash != this.strategy.StrategyHash)
                    StrategyProperties_Changed(this.viewStrategyCopy.GetProperties());
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// The defaults come from the properties of a new strategy created by the strategy manager.
        /// They are shown in the dialog with reporting off and then applied at once through
        /// StrategyProperties_Changed.
        /// </summary>
        public void StrategyProperties_ResetClicked()
        {
            StrategyProperties sp = null;
            bool isCloseAndReverse = false;
            try
            {
                sp = this.istrategyManager.GetNewStrategy().GetProperties();

                isCloseAndReverse = false;
                if (this.strategy.CloseSlot.IndicatorName == "Close and Reverse")
                {
                    isCloseAndReverse = true;
                    // With a "Close and Reverse" closing slot, the opposite-signal action is kept
                    // at Reverse, the same rule BlockOppositeSignalCombination applies.
                    sp.OppSignalAction = OppositeDirSignalAction.Reverse;
                }

                this.view.IsReportChanges = false;
                this.view.ShowStrategyPropertiesDialog(sp, isCloseAndReverse);
                this.view.IsReportChanges = true;
                this.StrategyProperties_Changed(sp);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sp", sp);
                ex.Data.Add("isCloseAndReverse", isCloseAndReverse);
                throw;
            }
        }

        /// <summary>
        /// Both the snapshot for SlotDialog_CancelClicked and the undo record are taken before the
        /// slot editor opens, so either one returns the slot to its state before editing.
        /// </summary>
        public void StrategyLayout_StrategySlotClicked(int slotNumber)
        {
            try
            {
                // Activate the selected slot and show Slot Editor
                this.viewStrategyCopy = this.strategy.ShallowCopy();
                this.PushStrategyInUndoStack();

                this.ShowSlotEditor(slotNumber);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }

        public void SlotDialog_SelectedIndicatorChanged(string indicatorName, int slotNumber)
        {
            try
            {
                // Must run before ConstructStrategySlot. It compares the slot's old indicator name
                // with the new one, and the old name is gone once the slot has been rebuilt.
                if (slotNumber == this.strategy.CloseSlotNumber)
                    BlockOppositeSignalCombination(indicatorName, slotNumber);

                // Changing the Slot and its Indicator.
                this.ConstructStrategySlot(indicatorName, slotNumber);

                // Example: the strategy has two close filters and the new closing indicator is
                // missing from ClosingIndWithFilters. RemovePositionCloseSlots then drops both
                // filters, redraws the layout and pushes an undo state, all before the slot editor
                // is updated.
                if (slotNumber == this.strategy.CloseSlotNumber && this.strategy.CloseFilters > 0 &&
                    !this.iindicatorManager.ClosingIndWithFilters.Contains(indicatorName))
                {
                    RemovePositionCloseSlots();
                }
                // The editor and the layout are refreshed for the rebuilt slot. The strategy is
                // then committed, marked dirty and recalculated without resetting the other slots'
                // IsCalculated flags.
                this.UpdateSlotInEditor(slotNumber);
                this.view.InvalidateStrategySlot(this.strategy, slotNumber);
                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("indicatorName", indicatorName);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }

        /// <summary>
        /// Copies each editor value from the DTO onto the strategy's slot and marks only this slot
        /// uncalculated, so the later recalculation with false leaves the other slots' flags alone.
        /// UsePreviousBarValue is not taken from the DTO: the strategy recomputes it for the slot,
        /// and the result is sent back to the editor.
        /// </summary>
        public void SlotDialog_IndicatorParametersChanged(StrategySlotDto slotDto, int slotNumber)
        {
            bool usePreviousBarValue = false;
            try
            {
                IIndicatorSlot indSlot = this.strategy.Slot[slotNumber];

                // Setting the values of all controls.
                indSlot.IndParam = slotDto.IndicatorParam;
                indSlot.LogicalGroup = slotDto.LogicalGroup;
                indSlot.SignalShift = slotDto.SignalShift;
                indSlot.SignalRepeat = slotDto.SignalRepeat;
                indSlot.IndicatorSymbol = slotDto.IndicatorSymbol;
                indSlot.IndicatorPeriod = slotDto.IndicatorPeriod;
                indSlot.IsCalculated = false;
                indSlot.UsePreviousBarValue = usePreviousBarValue = strategy.GetUsePreviousBarValue(slotNumber);

                this.view.InvalidateStrategySlot(this.strategy, slotNumber);
                this.view.EditorSetUsePreviousBarValue(usePreviousBarValue);

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotDto", slotDto);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("usePreviousBarValue", usePreviousBarValue);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the slot from scratch under its current indicator name, so the parameters,
        /// logical group and UsePreviousBarValue return to their defaults. No opposite-signal
        /// adjustment runs, because the indicator does not change.
        /// </summary>
        public void SlotDialog_ResetClicked(int slotNumber)
        {
            string indicatorName = null;
            try
            {
                indicatorName = this.strategy.Slot[slotNumber].IndicatorName;

                // Re-configuring the selected slot to apply the defaults indicator values.
                this.ConstructStrategySlot(indicatorName, slotNumber);
                this.UpdateSlotInEditor(slotNumber);
                this.view.InvalidateStrategySlot(this.strategy, slotNumber);

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("indicatorName", indicatorName);
                throw;
            }
        }

        /// <summary>
        /// Reverts the whole strategy, slots included, to the snapshot, but keeps the current
        /// IsDirty value: it is read before the swap and written onto the restored copy. The layout
        /// is rebuilt in full because the snapshot may hold a different set of slots, for example
        /// one taken before a slot was added. The recalculation resets every slot.
        /// </summary>
        public void SlotDialog_CancelClicked(int slotNumber)
        {
            bool isDirty = false;
            try
            {
                isDirty = this.strategy.DocStatus.IsDirty;
                this.strategy = this.viewStrategyCopy.ShallowCopy();
                this.strategy.DocStatus.IsDirty = isDirty;

                this.view.RebuildStrategyControls(this.strategy);

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("isDirty", isDirty);
                throw;
            }
        }

        /// <summary>
        /// The snapshot and undo push come before the slot is added, so cancel or undo returns to
        /// the layout without it. The new slot gets the first name in OpenFilterIndicators, so that
        /// list must not be empty.
        /// </summary>
        public void StrategyLayout_AddOpeningLogicSlot()
        {
            int slotNumber = 0;
            string indicatorName = null;
            try
            {
                this.viewStrategyCopy = this.strategy.ShallowCopy();
                this.PushStrategyInUndoStack();
                slotNumber = this.strategy.AddOpeningLogicSlot();
                indicatorName = this.iindicatorManager.OpenFilterIndicators[0];
                this.AddSlotToStrategyLayout(indicatorName, slotNumber);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("indicatorName", indicatorName);
                throw;
            }
        }

        /// <summary>
        /// Same as the opening case, but using AddClosingLogicSlot and the first entry of
        /// CloseFilterIndicators.
        /// </summary>
        public void StrategyLayout_AddClosingLogicSlot()
        {
            int slotNumber = 0;
            string indicatorName = null;
            try
            {
                this.viewStrategyCopy = this.strategy.ShallowCopy();
                this.PushStrategyInUndoStack();
                slotNumber = this.strategy.AddClosingLogicSlot();
                indicatorName = this.iindicatorManager.CloseFilterIndicators[0];
                this.AddSlotToStrategyLayout(indicatorName, slotNumber);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("indicatorName", indicatorName);
                throw;
            }
        }

        /// <summary>
        /// Open dialog panels are closed first, and the layout is redrawn after the removal. Unlike
        /// the add handlers, this one pushes the undo state after the change, so the recorded state
        /// is the layout without the slot.
        /// </summary>
        public void StrategyLayout_RemoveLogicSlot(int slotNumber)
        {
            try
            {
                this.view.CloseDialogPanels();

                this.strategy.RemoveLogicSlot(slotNumber);
                this.RefreshSlotEditor();

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
                this.PushStrategyInUndoStack();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }

        /// <summary>
        /// Stores the new list height in settings, and View_Load applies the stored height the next
        /// time a view loads.
        /// </summary>
        public void SlotDialog_IndicatorsListResized(int indicatorListHeight)
        {
            try
            {
                this.isettings.IndicatorsListHeight = indicatorListHeight;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("indicatorListHeight", indicatorListHeight);
                throw;
            }
        }

        #endregion From IEditorPagePresenter

        #region From ILoadable

        public void View_Load()
        {
            try
            {
                this.view.IndicatorListHeight = isettings.IndicatorsListHeight; // sets the indicator list height
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        #endregion From ILoadable

        #region From IActivable

        /// <summary>
        /// Entering the page clears isViewActive, so later data events recalculate at once. Work
        /// deferred while the page was away runs here only once: the slot layout is refreshed and a
        /// full recalculation starts. Undo and redo are then enabled for this strategy.
        /// </summary>
        public void View_Enter()
        {
            try
            {
                // if data changed in the background
                this.isViewActive = false;
                if (this.isDataChangedInBackground)
                {
                    this.isDataChangedInBackground = false;
                    this.RefreshSlotEditor();
                    this.CheckStrategyDataAvailability();
                }

                this.EnableUndoRedo();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// Leaving sets isViewActive, so the data handlers only set isDataChangedInBackground
        /// instead of recalculating. Undo and redo are disabled for this strategy.
        /// </summary>
        public void View_Leave()
        {
            try
            {
                this.isViewActive = true;
                this.DisableUndoRedo();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        #endregion From IActivable

        #region From ICollectible

        /// <summary>
        /// The description and meta are pulled from the holder first, so the pushed state carries
        /// them even when only the holder's copy was updated, for example by the description dialog
        /// or a save.
        /// </summary>
        public void PushStrategyInUndoStack()
        {
            try
            {
                this.TakeHeldDescriptionAndMeta();
                this.iundoManager.Push(this.strategy);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// Builds a collection record from this strategy's stats buffer and stores it under the
        /// view's collection id. Without a buffer, nothing is stored. Balance and equity are copied
        /// bar by bar from FirstBar to the end of the session, then both curves are scaled to 300
        /// points.
        /// </summary>
        public void AddStrategyToCollection()
        {
            double[] balanceStockp = null;
            double[] equityStockp = null;
            int historyLength = 0;
            int shortHistoryLength = 0;
            ForexStrategyBuilder.Infrastructure.Interfaces.IStatsBuffer sBuff = null;
            CollectionDto coll = null;
            IDataSet dataSet = null;
            DateTime from = DateTime.MinValue;
            DateTime snapshot = DateTime.MinValue;
            bool isMoneyStatValid = false;
            int i = 0;

            try
            {
                sBuff = this.ibacktestManager.GetStatsBuffer(this.strategy.StrategyName);
                if (sBuff == null) return;

                from = DateTime.MinValue;
                snapshot = DateTime.MinValue;
                // DataFrom is the first bar time, and Snapshot is the Updated time of the data set
                // for the strategy's first used data id. Both stay DateTime.MinValue when the
                // holder returns no data set.
                dataSet = this.idataHolder.GetData(this.strategy.UsedDataId.First());
                if (dataSet != null)
                    snapshot = dataSet.Updated;
                if (dataSet != null)
                    from = dataSet.Time[0];
                // IsInfoInCurrency of the profile selected in the view chooses money or non-money
                // figures, both for Balance and for both curves.
                isMoneyStatValid = this.iprofileManager.GetProfile(view.Profile).IsInfoInCurrency;

                coll = new CollectionDto
                           {
                               Strategy = this.strategy.ShallowCopy(),
                               IsCriteriaPassed = sBuff.IsCriteriaPassed,
                               SystemQualityNumber = sBuff.SystemQualityNumber,
                               SharpeRatio = sBuff.SharpeRatio,
                               MaxDrawdownPercent = sBuff.MaxDrawdownPercent,
                               AnnualizedProfit = sBuff.AnnualizedProfit,
                               AverageHprPercent = sBuff.AverageHprPercent,
                               GeometricHprPercent = sBuff.GeometricHprPercent,
                               ProfitFactor = sBuff.ProfitFactor,
                               WinLossRatio = sBuff.WinLossRatio,
                               MoneyProfitPerDay = sBuff.MoneyProfitPerDay,
                               DataFrom = from,
                               Snapshot = snapshot,
                               Balance = (int) (isMoneyStatValid ? sBuff.NetMoneyBalance : sBuff.NetBalance)
                           };

                // Preparing data for Balance and Equity stockpiles.
                historyLength = sBuff.Session.Length - sBuff.FirstBar;
                // Example: Session.Length 1000 and FirstBar 50 give a historyLength of 950, so
                // each array holds bars 50 to 999 at indices 0 to 949. GetScaledArray is then
                // asked for 300 points from each array.
                shortHistoryLength = 300;
                balanceStockp = new double[historyLength];
                equityStockp = new double[historyLength];

                if (isMoneyStatValid)
                {
                    for (i = 0; i < historyLength; i++)
                    {
                        equityStockp[i] = sBuff.MoneyEquity(i + sBuff.FirstBar);
                        balanceStockp[i] = sBuff.MoneyBalance(i + sBuff.FirstBar);
                    }
                }
                else
                {
                    for (i = 0; i < historyLength; i++)
                    {
                        equityStockp[i] = sBuff.Equity(i + sBuff.FirstBar);
                        balanceStockp[i] = sBuff.Balance(i + sBuff.FirstBar);
                    }
                }

                coll.BalancePoints = this.iarrayHelper.GetScaledArray(balanceStockp, shortHistoryLength);
                coll.EquityPoints = this.iarrayHelper.GetScaledArray(equityStockp, shortHistoryLength);

                // The collection name is registered again for the strategy before the record is
                // stored under view.CollectionId.
                this.PrepareCollectionForEditor();
                this.icollectionsManager.SetRecord(this.view.CollectionId, coll);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sBuff", sBuff);
                ex.Data.Add("from", from);
                ex.Data.Add("snapshot", snapshot);
                ex.Data.Add("dataSet", dataSet);
                ex.Data.Add("isMoneyStatValid", isMoneyStatValid);
                ex.Data.Add("coll", coll);
                ex.Data.Add("historyLength", historyLength);
                ex.Data.Add("shortHistoryLength", shortHistoryLength);
                ex.Data.Add("balanceStockp", balanceStockp);
                ex.Data.Add("equityStockp", equityStockp);
                ex.Data.Add("i", i);
                throw;
            }
        }

        #endregion From ICollectible

        #region From ISlotEditor

        /// <summary>
        /// Forwards the text unchanged, wrapped in a DynamicInfoEventArgs, through the event
        /// aggregator.
        /// </summary>
        public void UpdateDynamicInfo(string info)
        {
            try
            {
                this.ieventAggregator.OnDynamicInfoUpdate(new ForexStrategyBuilder.Infrastructure.Events.DynamicInfoEventArgs(info));
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("info", info);
                throw;
            }
        }

        #endregion From ISlotEditor

        #region From IFolderOpener

        /// <summary>
        /// Resolves the data source's full data directory through the data source manager and opens
        /// it with the IO helper.
        /// </summary>
        public void OpenDataFolder(string dataSourceName)
        {
            string fullDataDirPath = null;
            try
            {
                fullDataDirPath = this.idataSourceManager.GetFullDataDirPath(dataSourceName);
                this.iioHelper.OpenFolder(fullDataDirPath);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("dataSourceName", dataSourceName);
                ex.Data.Add("fullDataDirPath", fullDataDirPath);
                throw;
            }
        }

        #endregion From IFolderOpener


        #endregion Contract

        #region Service methods

        /// <summary>
        /// A collection id is chosen only when the view has none. A default name built from data
        /// source, symbol and period is passed with the strategy name to GetCollectionName, and the
        /// result is set on the view. In every case the view's id is then registered for the
        /// strategy name.
        /// </summary>
        private void PrepareCollectionForEditor()
        {
            string defaultName = null;
            try
            {
                if (string.IsNullOrEmpty(this.view.CollectionId))
                {
                    defaultName = this.icollectionsManager.GetDefaultName(this.strategy.DataSourceName, this.strategy.Symbol,
                                                                          this.strategy.Period);
                    this.view.CollectionId = this.icollectionsManager.GetCollectionName(this.strategy.StrategyName, defaultName);
                }
                this.icollectionsManager.SetCollectionName(this.strategy.StrategyName, this.view.CollectionId);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("defaultName", defaultName);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds all strategy controls rather than invalidating one slot, because the number of
        /// slots has changed. The new slot comes from ConstructStrategySlot already marked
        /// uncalculated, and the other slots keep their flags through the recalculation with false.
        /// </summary>
        private void AddSlotToStrategyLayout(string indicatorName, int index)
        {
            try
            {
                this.ConstructStrategySlot(indicatorName, index);

                this.view.RebuildStrategyControls(this.strategy);

                this.ShowSlotEditor(index);

                this.SetStrategy();
                this.SetIsDirtyStatus();
                this.CheckStrategyDataAvailability(false);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("indicatorName", indicatorName);
                ex.Data.Add("index", index);
                throw;
            }
        }

        /// <summary>
        /// Redraws the whole slot layout from the local strategy. It passes the names of the
        /// closing indicators that allow filters and the setting for tooltips over strategy slots.
        /// </summary>
        private void RefreshSlotEditor()
        {
            string[] closingIndWithFilters = null;
            bool showTooltipOverStrategySlot = false;
            try
            {
                closingIndWithFilters = this.iindicatorManager.ClosingIndWithFilters.ToArray();
                showTooltipOverStrategySlot = isettings.ShowToolTipPanelOverStrategySlot;
                this.view.SetStrategyLayout(strategy, closingIndWithFilters, showTooltipOverStrategySlot);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("closingIndWithFilters", closingIndWithFilters);
                ex.Data.Add("showTooltipOverStrategySlot", showTooltipOverStrategySlot);
                throw;
            }
        }

        /// <summary>
        /// Ties OppSignalAction to the closing indicator. Example: switching to Close and Reverse
        /// while the action is DoNothing sets Reverse. Switching from Close and Reverse to any
        /// other indicator sets DoNothing. Choosing Close and Reverse again changes nothing if the
        /// action is already Reverse.
        /// </summary>
        private void BlockOppositeSignalCombination(string newIndicatorName, int slotNumber)
        {
            try
            {
                string oldIndicatorName = strategy.Slot[slotNumber].IndicatorName;
                // If the new one is a Close & Reverse indicator, than we have to switch in block opposite signal mode.
                if (newIndicatorName == "Close and Reverse" &&
                    this.strategy.OppSignalAction != OppositeDirSignalAction.Reverse)
                {
                    this.strategy.OppSignalAction = OppositeDirSignalAction.Reverse;
                    this.view.InvalidateStrategyProperties(this.strategy);
                }

                // If the old indicator is a Close & Reverse and will be another, we have to make some adjustments.
                if (oldIndicatorName == "Close and Reverse" && newIndicatorName != "Close and Reverse")
                {
                    // Leaving "Close and Reverse" resets the action to DoNothing rather than
                    // keeping Reverse.
                    this.strategy.OppSignalAction = OppositeDirSignalAction.DoNothing;
                    this.view.InvalidateStrategyProperties(this.strategy);
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("newIndicatorName", newIndicatorName);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }

        /// <summary>
        /// The aggregator invokes every subscribed editor presenter. Only the one whose strategy is
        /// the holder's active strategy acts, and it runs a full recalculation.
        /// </summary>
        private void ieventAggregator_RecalculateStrategyClicked(object sender, EventArgs e)
        {
            try
            {
                if (this.istrategyHolder.ActiveStrategyName != this.strategy.StrategyName) return;

                this.CheckStrategyDataAvailability();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        /// <summary>
        /// Replaces the slot wholesale with a new IndicatorSlot. The slot is built from a freshly
        /// created indicator initialized for this slot's type, so none of the previous slot's
        /// parameters survive. The slot takes IndParam.Clone() rather than the indicator's own
        /// parameter object, and is marked defined but not calculated.
        /// </summary>
        private void ConstructStrategySlot(string indicatorName, int slotNumber)
        {
            try
            {
                IIndicator indicator = this.iindicatorManager.CreateIndicator(indicatorName);
                SlotTypes slotType = this.strategy.GetSlotType(slotNumber);
                indicator.Initialize(slotType);

                IndicatorSlot indicatorSlot = new IndicatorSlot
                                                  {
                                                      IndicatorName = indicatorName,
                                                      MaxValue = indicator.SeparatedChartMaxValue,
                                                      MinValue = indicator.SeparatedChartMinValue,
                                                      SeparatedChart = indicator.SeparatedChart,
                                                      SlotNumber = slotNumber,
                                                      SlotType = slotType,
                                                      SpecValue = indicator.SpecialValues,
                                                      IndParam =
                                                          (IIndicatorParam) indicator.IndParam.Clone(),
                                                      IsDefined = true,
                                                      IsCalculated = false,
                                                      WarningMessage = indicator.WarningMessage
                                                  };
                // The logical group and UsePreviousBarValue are set only after the new slot is
                // stored, because the strategy computes both from the slot number.
                this.strategy.Slot[slotNumber] = indicatorSlot;
                // Set default logic group
                this.strategy.Slot[slotNumber].LogicalGroup = this.strategy.GetDefaultGroup(slotNumber);
                // Setting the actual value of the UPBV.
                this.strategy.Slot[slotNumber].UsePreviousBarValue = this.strategy.GetUsePreviousBarValue(slotNumber);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("indicatorName", indicatorName);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }

        /// <summary>
        /// Drops every closing logic slot, redraws the layout and records an undo state at once,
        /// before the caller updates the slot editor.
        /// </summary>
        private void RemovePositionCloseSlots()
        {
            try
            {
                this.strategy.RemoveAllClosingLogicSlots();
                this.RefreshSlotEditor();
                this.PushStrategyInUndoStack(); // Store
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// The description dialog and saving store the description and the meta (name, path) in
        /// the holder, so this page's copy takes them before it is stored or recorded for undo.
        /// </summary>
        private void TakeHeldDescriptionAndMeta()
        {
            // Reads the holder's copy by strategy name. Only Description and StrategyMeta are
            // taken from it; every other field of the local strategy is kept.
            IStrategy heldStrategy = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName);
            this.strategy.Description = heldStrategy.Description;
            this.strategy.StrategyMeta = heldStrategy.StrategyMeta;
        }

        /// <summary>
        /// Commits the local strategy to the holder after taking the holder's description and meta,
        /// so the commit keeps the holder's values of those two fields.
        /// </summary>
        private void SetStrategy()
        {
            try
            {
                this.TakeHeldDescriptionAndMeta();
                this.istrategyHolder.SetStrategy(this.strategy);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        /// <summary>
        /// The central recalculation step. Missing data turns it into the waiting display and
        /// nothing is started. Otherwise, with recalculateStrategy true every slot is marked
        /// uncalculated, then the UPBV templates are refreshed and a backtest is started.
        /// </summary>
        private void CheckStrategyDataAvailability(bool recalculateStrategy = true)
        {
            IIndicatorSlot[] indSlots = null;
            int slotNumber = 0;
            try
            {
                if (!this.AskForCacheData())
                {
                    this.SetNotCalculatedData();
                    return;
                }

                if (recalculateStrategy)
                {
                    indSlots = this.strategy.Slot;
                    for (slotNumber = 0; slotNumber < indSlots.Length; slotNumber++)
                        indSlots[slotNumber].IsCalculated = false;
                }

                // Do not move this line as it must have an effect only when there is data for indicator calculation.
                this.RefreshUpbvTemplates();
                // The worker receives strategy.Clone() stamped with the new id. Example: the
                // previous run was stamped 5 and GetBacktestId now returns 6, so a late result for
                // 5 no longer matches backtestId and is dropped by the backtested handler.
                this.backtestId = this.ibacktestManager.GetBacktestId();
                this.strategy.BacktestId = this.backtestId;
                this.ibacktestManager.StartBacktestWorker(this.strategy.Clone());
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("recalculateStrategy", recalculateStrategy);
                ex.Data.Add("indSlots", indSlots);
                ex.Data.Add("slotNumber", slotNumber);
                throw;
            }
        }


        /// <summary>
        /// Retrieves cached data. Returns true if there is data, otherwise - false.
        /// </summary>
        private bool AskForCacheData()
        {
            DataId dataId = default(DataId);
            try
            {
                // Ask for data.
                this.wonderedDataIdsList =
                    this.strategy.UsedDataId.Where(dataId0 => !this.idataHolder.IsData(dataId0)).ToList();
                // The list is rebuilt on each call from the ids that IsData rejects, and each
                // missing id is requested through GetData. If every wanted id is a cache record,
                // false is returned with no warnings. Otherwise the wanted ids are shown as
                // warnings and the input parameters are refreshed before returning false.
                if (this.wonderedDataIdsList.Count > 0)
                {
                    this.wonderedDataIdsList.ForEach(dataId0 => this.idataHolder.GetData(dataId0));

                    // Avoid a flickering.
                    if (this.wonderedDataIdsList.All(dataId0 => this.idataHolder.IsCacheRecord(dataId0)))
                        return false;

                    this.SetInfoForTooShortRecord();
                    this.view.UpdateInputParameters(this.istatsBuilder.GetInputParameters(this.strategy.StrategyName));
                    return false;
                }

                // With all data present, the input parameters are refreshed. Intrabar data is
                // requested only for the main trade context DataId, and only when the strategy's
                // profile has Autoscan on.
                this.view.UpdateInputParameters(this.istatsBuilder.GetInputParameters(this.strategy.StrategyName));

                // Retrieves the intrabar data only for the main data id.
                dataId = this.strategy.TradeContext.DataId;
                var profile = this.iprofileManager.GetProfile(this.strategy.ProfileName);
                if (profile.Autoscan)
                    this.idataHolder.AskForIntrabarData(dataId);

                return true;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        /// <summary>
        /// Shows one Wanted data record for each id still in wonderedDataIdsList, with each ';' in
        /// its string replaced by a space, so "X;Y;Z" is shown as "X Y Z". Every caller in this
        /// class uses the default Warning flag. An empty list sends an empty array.
        /// </summary>
        private void SetInfoForTooShortRecord(InfoRecordFlag infoRecordFlag = InfoRecordFlag.Warning)
        {
            try
            {
                var wdiInfoRecords = from dataId in this.wonderedDataIdsList
                                     select
                                         new InfoRecord
                                             {
                                                 Name = "Wanted data",
                                                 Value =
                                                     dataId.ToString().Replace(';', ' '),
                                                 Flag = infoRecordFlag
                                             };

                this.view.UpdateAccountStatistics(wdiInfoRecords.ToArray());
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("infoRecordFlag", infoRecordFlag);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the values of the indicators.
        /// </summary>
        private void RefreshUpbvTemplates()
        {
            // The strategy's SetUsePreviousBarValue decides whether anything happens. When it
            // returns true, the strategy is committed to the holder and each slot still marked
            // uncalculated is redrawn.
            IIndicatorSlot[] indSlots = null;
            int slotNumber = 0;
            IIndicatorSlot indSlot = null;
            try
            {
                // Do not do something if strategy doesn't use any template.
                if (!strategy.SetUsePreviousBarValue())
                    return;

                this.SetStrategy();

                // Refresh only the slots that have not been calculated yet.
                indSlots = strategy.Slot;

                for (slotNumber = 0; slotNumber < indSlots.Length; slotNumber++)
                {
                    indSlot = indSlots[slotNumber];
                    if (!indSlot.IsCalculated)
                        view.InvalidateStrategySlot(strategy, indSlot.SlotNumber);
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("indSlots", indSlots);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("indSlot", indSlot);
                throw;
            }
        }

        /// <summary>
        /// Two checks must pass: the result is for this page's strategy name and carries the latest
        /// backtestId. The page then adopts a clone of the backtested strategy, stores its FirstBar
        /// and MinBarsRequired in the holder, shows the results, and passes the backtest object to
        /// the manager before raising StrategyCalculated.
        /// </summary>
        private void ibacktestManager_StrategyBacktested(object sender, ForexStrategyBuilder.Infrastructure.Events.StrategyBacktestEventArgs e)
        {
            try
            {
                // Handles only your events.
                if (e.BacktestObject.StrategyName != this.strategy.StrategyName)
                    return;

                // Handles only the current calculation.
                if (e.BacktestObject.Backtester.Strategy.BacktestId != this.backtestId)
                    return;

                // Sets it among other operations for a speed.
                this.strategy = e.BacktestObject.Backtester.Strategy.Clone();
                this.istrategyHolder.SetStrategyFirstBar(this.strategy.StrategyName, this.strategy.FirstBar);
                this.istrategyHolder.SetStrategyMinBarsRequired(this.strategy.StrategyName, this.strategy.MinBarsRequired);

                this.SetBacktestObject(e.BacktestObject);
                this.ibacktestManager.SetBacktestObject(e.BacktestObject);
                this.ibacktestManager.OnStrategyCalculated(new ForexStrategyBuilder.Infrastructure.Events.StrategyCalculatedEventArgs(this.strategy.StrategyName));
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        /// <summary>
        /// Sets the data received by the backtest thread in the visual elements of Editor.
        /// </summary>
        private void SetBacktestObject(ForexStrategyBuilder.Infrastructure.Entities.BacktestObject backtestObject)
        {
            // The three view outputs are filled from the data set, profile and stats buffer
            // carried by the backtest object, not from the page's current selections.
            IDataSet data = null;
            IProfile profile = null;
            IStatsBuffer sBuff = null;
            try
            {
                data = backtestObject.Backtester.DataSet;
                profile = backtestObject.Backtester.Profile;
                sBuff = backtestObject.StatsBuffer;

                this.view.UpdateAccountStatistics(backtestObject.AccountStatsInfoRecords);
                this.view.UpdateBalanceChart(backtestObject.BalanceChartDto, data, profile);
                this.view.UpdateIndicatorChart(data, sBuff);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("backtestObject", backtestObject);
                ex.Data.Add("data", data);
                ex.Data.Add("profile", profile);
                ex.Data.Add("sBuff", sBuff);
                
                throw;
            }
        }

        private void SetIsDirtyStatus()
        {
            try
            {
                // The dirty status is set in the holder by strategy name, not on the local
                // strategy object.
                this.istrategyHolder.SetIsDirtyStatus(this.strategy.StrategyName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void PrepareStrategyForEditor()
        {
            try
            {
                // Selects profile, data source, symbol and period in the view from the strategy's
                // TradeContext, then redraws the slot layout.
                ForexStrategyBuilder.Infrastructure.Entities.TradeContext tc = this.strategy.TradeContext;

                this.view.Profile = tc.ProfileName;
                this.view.DataSource = tc.DataSourceName;
                this.view.Symbol = tc.Symbol;
                this.view.Period = tc.Period;

                this.RefreshSlotEditor();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void iprofileManager_ProfilesListChanged(object sender, EventArgs e)
        {
            try
            {
                // Refills the view's profile list whenever the manager's list changes, without
                // touching the strategy's profile.
                this.PrepareProfilesForEditor();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void PrepareProfilesForEditor()
        {
            try
            {
                this.view.SetProfileList(this.iprofileManager.ProfilesNames); 
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void iprofileManager_ProfileChanged(object sender, ForexStrategyBuilder.Infrastructure.Events.ProfileChangedEventArgs e)
        {
            try
            {
                // A change to the profile shown in the view only sets isDataChangedInBackground.
                // The recalculation waits for the next View_Enter, even while this page is shown.
                if (this.view.Profile != e.ProfileName) return;
                this.isDataChangedInBackground = true;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void idataSourceManager_DataSourcesListChanged(object sender, EventArgs e)
        {
            try
            {
                // Refills the view's data source list whenever the manager's list changes.
                this.PrepareDataSourcesForEditor();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void idataSourceManager_SymbolsListChanged(object sender, EventArgs e)
        {
            try
            {
                // Refreshes the symbols for the data source shown in the view, whichever source's
                // list changed. The event arguments are not read.
                this.PrepareSymbolsForEditor(this.view.DataSource);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void idataSourceManager_DataSourceChanged(object sender, ForexStrategyBuilder.Infrastructure.Events.DataSourceChangedEventArgs e)
        {
            try
            {
                // Only a change to the data source shown in the view refills its symbol lists.
                if (this.view.DataSource != e.DataSourceName)
                    return;

                this.PrepareSymbolsForEditor(this.view.DataSource);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void PrepareDataSourcesForEditor()
        {
            try
            {
                this.view.SetDataSourcesList(this.idataSourceManager.DataSourceNames);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void PrepareSymbolsForEditor(string dataSourceName)
        {
            string[] symbolList = null;
            string currentSymbol = null;
            try
            {
                // An empty symbol list leaves both the view's list and the slot editor's list as
                // they were. Otherwise the selected symbol is read before the list is replaced and
                // written back afterwards, and the slot editor receives the same list.
                symbolList = this.idataSourceManager.GetSymbols(dataSourceName);
                if (symbolList.Length == 0)
                    return; // Until new data source is available.

                currentSymbol = this.view.Symbol;
                this.view.SetSymbolsList(symbolList);
                this.view.Symbol = currentSymbol;
                this.view.SetSlotEditorSymbolsList(symbolList);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("dataSourceName", dataSourceName);
                ex.Data.Add("symbolList", symbolList);
                ex.Data.Add("currentSymbol", currentSymbol);
                throw;
            }
        }

        private void ShowSlotEditor(int slotNumber)
        {
            StrategySlotDto slotDto = null;
            try
            {
                // Opens the slot editor for a slot. UpdateSlotInEditor refills an editor that is
                // already open. Both build the DTO from the local strategy.
                slotDto = GetStrategySlotDto(this.strategy, slotNumber);
                this.view.ShowSlotEditor(slotDto);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("slotDto", slotDto);
                throw;
            }
        }

        private void UpdateSlotInEditor(int slotNumber)
        {
            StrategySlotDto slotDto = null;
            try
            {
                slotDto = GetStrategySlotDto(this.strategy, slotNumber);
                this.view.UpdateSlotEditor(slotDto);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("slotDto", slotDto);
                throw;
            }
        }

        private StrategySlotDto GetStrategySlotDto(IStrategy strategy, int slotNumber)
        {
            IIndicatorSlot slot = null;
            try
            {
                // Builds the editor DTO from the given strategy's slot, with a clone of its
                // parameters and the indicator names allowed for the slot's type.
                slot = strategy.Slot[slotNumber];

                var slotDto = new StrategySlotDto
                {
                    SlotNumber = slotNumber,
                    IndicatorParam = slot.IndParam.Clone(),
                    LogicalGroup = slot.LogicalGroup,
                    SignalShift = slot.SignalShift,
                    SignalRepeat = slot.SignalRepeat,
                    IndicatorSymbol = slot.IndicatorSymbol,
                    IndicatorPeriod = slot.IndicatorPeriod,
                    IndicatorsList = this.iindicatorManager.GetIndicatorNames(slot.SlotType).ToArray(),
                    WarningMessage = slot.WarningMessage
                };

                return slotDto;
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("strategy", strategy);
                ex.Data.Add("slotNumber", slotNumber);
                ex.Data.Add("slot", slot);
                throw;
            }
        }

        private void istrategyHolder_DocStatusChanged(object sender, ForexStrategyBuilder.Infrastructure.Events.DocStatusChangedEventArgs e)
        {
            try
            {
                // Keeps the local DocStatus in step with the holder for this strategy's name,
                // storing a clone of the event's status rather than the event's object.
                if (e.StrategyName == this.strategy.StrategyName)
                    this.strategy.DocStatus = e.DocStatus.Clone();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void ieventAggregator_StrategyRenamed(object sender, ForexStrategyBuilder.Infrastructure.Events.StrategyRenamedEventArgs e)
        {
            try
            {
                // Renames of other strategies are ignored. For this one, the page switches to the
                // holder's copy under the new name, shows that name, records an undo state,
                // redraws the layout and recalculates in full.
                if (this.strategy.StrategyName != e.OldName)
                    return;

                this.strategy = this.istrategyHolder.GetStrategyShallowCopy(e.NewName);
                this.view.StrategyName = this.strategy.StrategyName;
                this.PushStrategyInUndoStack();
                this.RefreshSlotEditor();
                this.CheckStrategyDataAvailability();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void idataHolder_DataLoaded(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            DataId dataId = default(DataId);
            try
            {
                dataId = e.DataId;
                // Example: ids A and B are wanted and A loads. B remains, so a Wanted data warning
                // appears only if B is not a cache record, and nothing recalculates. When B loads,
                // the list is empty, and because the strategy uses B, a recalculation runs or is
                // deferred.
                if (this.wonderedDataIdsList.Contains(dataId))
                    this.wonderedDataIdsList.Remove(dataId);
                if (this.wonderedDataIdsList.Count > 0)
                {
                    if (this.wonderedDataIdsList.Any(dataId0 => !this.idataHolder.IsCacheRecord(dataId0)))
                        this.SetInfoForTooShortRecord();
                    return;
                }

                if (this.strategy.UsedDataId.Contains(dataId))
                    this.CheckStrategyDataAvailabilityReally();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        private void idataHolder_DataNotLoaded(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            DataId dataId = default(DataId);
            try
            {
                dataId = e.DataId;
                // A failure matters only for an id that is still wanted. The wanted warnings and
                // input parameters are shown, and then SetNotCalculatedData sends Waiting for data
                // records and empty charts.
                if (!this.wonderedDataIdsList.Contains(dataId))
                    return;

                this.SetInfoForTooShortRecord();
                this.view.UpdateInputParameters(this.istatsBuilder.GetInputParameters(this.strategy.StrategyName));
                this.SetNotCalculatedData();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        private void SetNotCalculatedData()
        {
            InfoRecord[] waitingPairInfoRecords = null;
            int pairIndex = 0;
            InfoRecord info = default(InfoRecord);
            DataId d1 = default(DataId);
            try
            {
                // Builds one Waiting for data record per wanted id, with the same ';'-to-space
                // formatting. The charts are cleared by passing nulls, and the backtest manager is
                // told this strategy was not calculated. Callers in this class reach this only
                // with at least one wanted id.
                waitingPairInfoRecords = new InfoRecord[this.wonderedDataIdsList.Count];
                for (pairIndex = 0; pairIndex < this.wonderedDataIdsList.Count; pairIndex++)
                {
                    info = new InfoRecord
                                {
                                    Name = "Waiting for data...",
                                    Value = (d1 = this.wonderedDataIdsList[pairIndex]).ToString().Replace(';', ' ')
                                };
                    waitingPairInfoRecords[pairIndex] = info;
                }

                this.view.UpdateAccountStatistics(waitingPairInfoRecords);
                this.view.UpdateBalanceChart(null, null, null);
                this.view.UpdateIndicatorChart(null, null);
                this.ibacktestManager.OnStrategyNotCalculated(new ForexStrategyBuilder.Infrastructure.Events.StrategyCalculatedEventArgs(this.strategy.StrategyName));
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("waitingPairInfoRecords", waitingPairInfoRecords);
                ex.Data.Add("pairIndex", pairIndex);
                ex.Data.Add("info", info);
                ex.Data.Add("d1", d1);
                throw;
            }
        }

        private void idataHolder_IntrabarDataSetLoaded(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            DataId dataId = default(DataId);
            try
            {
                dataId = e.DataId;
                // Intrabar data refresh
                if (dataId.Equal(this.strategy.TradeContext.DataId))
                    this.CheckStrategyDataAvailabilityReally();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        private void idataHolder_TickDataLoaded(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            DataId dataId = default(DataId);
            try
            {
                dataId = e.DataId;
                // Tick data refresh
                if (dataId.Equal(this.strategy.TradeContext.DataId))
                    this.CheckStrategyDataAvailabilityReally();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                ex.Data.Add("dataId", dataId);
                throw;
            }
        }

        private void idataHolder_DataReLoaded(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            try
            {
                // Reloads are ignored while data is still wanted. Once the list empties, the
                // DataLoaded handler starts the recalculation.
                if (this.wonderedDataIdsList.Count > 0) return;

                if (this.strategy.UsedDataId.Contains(e.DataId))
                    this.CheckStrategyDataAvailabilityReally();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void idataHolder_DataPropertiesChange(object sender, ForexStrategyBuilder.Infrastructure.Events.DataIdEventArgs e)
        {
            try
            {
                // Follows the same rule as reloads: ignored while data is wanted, otherwise a
                // recalculation when the strategy uses the changed id.
                if (this.wonderedDataIdsList.Count > 0) return;
                if (this.strategy.UsedDataId.Contains(e.DataId))
                    this.CheckStrategyDataAvailabilityReally();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void CheckStrategyDataAvailabilityReally()
        {
            try
            {
                // The gate for data events. While isViewActive is true, it only sets
                // isDataChangedInBackground for View_Enter; otherwise a full recalculation runs
                // now.
                if (this.isViewActive) // Wait until the Presenter is active.
                {
                    this.isDataChangedInBackground = true;
                    return;
                }

                this.CheckStrategyDataAvailability();
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void ieventAggregator_UndoClicked(object sender, EventArgs e)
        {
            try
            {
                // Undo reaches every subscribed presenter, and only the one whose strategy is
                // active asks the undo manager for a state under its strategy name.
                if (this.istrategyHolder.ActiveStrategyName != this.strategy.StrategyName)
                    return;
                this.RestoreBackStrategyState(this.iundoManager.Undo(this.strategy.StrategyName));
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void ieventAggregator_RedoClicked(object sender, EventArgs e)
        {
            try
            {
                // Redo follows the same rule as undo, with the restored state taken from Redo.
                if (this.istrategyHolder.ActiveStrategyName != this.strategy.StrategyName)
                    return;

                this.RestoreBackStrategyState(this.iundoManager.Redo(this.strategy.StrategyName));
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("sender", sender);
                ex.Data.Add("e", e);
                throw;
            }
        }

        private void RestoreBackStrategyState(IStrategy strategyParam)
        {
            ForexStrategyBuilder.Infrastructure.Events.DocStatusChangedEventArgs dsce = null;
            try
            {
                // A null state from the undo manager is ignored. Otherwise the active slot and
                // dialogs are cleared, and the state becomes the local strategy with the holder's
                // current meta. It is committed and shown with reporting off, then recalculated in
                // full and marked dirty, and DocStatusChanged is raised with a clone of its
                // status.
                if (strategyParam == null)
                    return;

                this.view.IsReportChanges = false;
                this.view.ClearActiveSlot();
                this.view.CloseDialogPanels();

                this.strategy = strategyParam;
                // The restored state, its description included, goes to the holder before the view
                // is refilled from it; the meta (name, path) stays the held one.
                this.strategy.StrategyMeta = this.istrategyHolder.GetStrategyShallowCopy(this.strategy.StrategyName).StrategyMeta;
                this.istrategyHolder.SetStrategy(this.strategy);
                this.PrepareStrategyForEditor();
                this.view.IsReportChanges = true;

                this.CheckStrategyDataAvailability();
                this.SetIsDirtyStatus();

                dsce = new ForexStrategyBuilder.Infrastructure.Events.DocStatusChangedEventArgs(this.strategy.StrategyName, this.strategy.DocStatus.Clone());
                this.istrategyHolder.OnDocStatusChanged(dsce);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("strategyParam", strategyParam);
                ex.Data.Add("dsce", dsce);
                throw;
            }
        }

        private void EnableUndoRedo()
        {
            try
            {
                // Undo and redo are enabled per strategy name on View_Enter, and disabled by
                // View_Leave and View_Closing.
                this.iundoManager.EnableUndoRedo(this.strategy.StrategyName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        private void DisableUndoRedo()
        {
            try
            {
                this.iundoManager.DisableUndoRedo(this.strategy.StrategyName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }

        #endregion Service methods
    }
}
