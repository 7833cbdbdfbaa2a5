/*
 * Runs the strategy generator page. It loads a named strategy and its profile, shows the strategy
 * and its backtest in the view, lets the user lock slots and edit generator options, settings and
 * banned indicators, and starts or stops the generator service. Dialog edits go into a working
 * profile held in generatorProfile. Accept and Reset write back to the profile manager, and Cancel
 * restores from it. SetView must run first: it creates the timer, loads the strategy and
 * subscribes to backtest, data, aggregator, generator and profile events, and View_Closing removes
 * those subscriptions. Backtests finish asynchronously and are matched by backtestId, while data
 * the strategy lacks is tracked in missedDataId until the data holder reports it loaded.
 */
namespace ForexStrategyBuilder.Presentation.Presenters
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Timers;

    using Infrastructure.Entities;
    using Infrastructure.Enums;
    using Infrastructure.Events;
    using Infrastructure.Interfaces;
    using Interfaces;
    using Enums;

    #endregion

    /// <summary>
    /// Presenter between the generator page view and the backtest, data, profile, undo and
    /// generator services. All mutable state is per page and is created in SetView.
    /// </summary>
    public class GeneratorPagePresenter : IGeneratorPagePresenter
    {
        #region Fields

        private readonly IBacktestManager backtestManager;
        private readonly ICollectionsManager collectionsManager;
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IGeneratorService generatorService;
        private readonly IIndicatorManager indicatorManager;
        private readonly IPageFactory pageFactory;
        private readonly IProfileManager profileManager;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        private readonly IStatsBuilder statsBuilder;
        private readonly IStrategyHolder strategyHolder;
        private readonly ITimeService timeService;
        private readonly IUndoManager undoManager;
        private readonly IGeneratorValidator generatorValidator;

        /// <summary>
        /// Generatable indicator names per slot kind, built once by PrepareIndicators. Banned names
        /// are subtracted from it to get generatorIndicators.
        /// </summary>
        private IndicatorNamesBySlots allIndicators;
        /// <summary>
        /// Id stamped on the strategy before each asynchronous backtest. Results carrying another
        /// id are stale and are dropped.
        /// </summary>
        private int backtestId;
        /// <summary>
        /// Planned end of the current run, computed as startTime plus the working time in minutes.
        /// </summary>
        private DateTime endTime;
        /// <summary>
        /// Number of distinct strategies reported by the generator in the current run. It is reset
        /// to zero on start.
        /// </summary>
        private int ind;
        /// <summary>
        /// Latest strategy reported by the generator during a run, or null if none has come in.
        /// StopGenerator adopts it as the page strategy.
        /// </summary>
        private IStrategy generatedStrategy;
        private IndicatorNamesBySlots generatorIndicators;
        /// <summary>
        /// Snapshot restored by Reset. The Reset button is enabled only when the current strategy
        /// hash differs from this snapshot's hash.
        /// </summary>
        private IStrategy initialStrategy;
        /// <summary>
        /// Set when the profile or data changed while the page was inactive. View_Enter then
        /// rebuilds and recalculates once and clears the flag.
        /// </summary>
        private bool isProfileChanged;
        /// <summary>
        /// True between View_Leave and View_Enter. While it is set, data-driven recalculations are
        /// deferred instead of run.
        /// </summary>
        private bool isUiLocked;
        /// <summary>
        /// True from StartGenerator until StopGenerator completes. It blocks slot edits,
        /// recalculation and undo/redo.
        /// </summary>
        private bool isWorking;
        /// <summary>
        /// First out-of-sample bar of the current run, passed to the balance chart. It stays 0 when
        /// no out-of-sample percent is set.
        /// </summary>
        private int oosBar;
        private DateTime startTime;
        private IStrategy strategy;
        /// <summary>
        /// Working profile edited live by the dialogs. The stored profile in the profile manager
        /// holds only accepted, reset or closing-time values.
        /// </summary>
        private IProfile generatorProfile;
        /// <summary>
        /// Ids of data used by the strategy that the data holder does not have. While this list is
        /// non-empty, starting is refused and data-driven recalculations are skipped.
        /// </summary>
        private readonly List<DataId> missedDataId = new List<DataId>();
        /// <summary>
        /// One-second progress timer. It is created in SetView and disposed in View_Closing.
        /// </summary>
        private Timer timer1;
        private string translatedToolTip;
        private IGeneratorPage view;

        #endregion

        /// <summary>
        /// Stores the injected services. The argument checks run before any assignment, so a failed
        /// check throws before any field is set.
        /// </summary>
        public GeneratorPagePresenter(IBacktestManager backtestManager, IDataHolder dataHolder,
            IDataSourceManager dataSourceManager, IEventAggregator eventAggregator, IGeneratorService generator,
            IGeneratorValidator validator, IIndicatorManager indicatorManager, IPageFactory pageFactory,
            IProfileManager profileManager, IStatsBuilder statsBuilder, IStrategyHolder strategyHolder,
            ITimeService timeService, IUndoManager undoManager, ICollectionsManager collectionsManager,
            ISettings settings, ITranslationManager tm)
        {
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");

            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");

            if (generator == null) throw new ArgumentNullException("generator");

            if (indicatorManager == null) throw new ArgumentNullException("indicatorManager");

            if (pageFactory == null) throw new ArgumentNullException("pageFactory");

            if (profileManager == null) throw new ArgumentNullException("profileManager");

            if (statsBuilder == null) throw new ArgumentNullException("statsBuilder");

            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");

            if (undoManager == null) throw new ArgumentNullException("undoManager");

            if (collectionsManager == null) throw new ArgumentNullException("collectionsManager");

            if (settings == null) throw new ArgumentNullException("settings");

            if (tm == null) throw new ArgumentNullException("tm");

            if (validator == null) throw new ArgumentNullException("validator");

            this.backtestManager = backtestManager;
            this.dataHolder = dataHolder;
            this.dataSourceManager = dataSourceManager;
            this.eventAggregator = eventAggregator;
            generatorService = generator;
            this.indicatorManager = indicatorManager;
            this.pageFactory = pageFactory;
            this.profileManager = profileManager;
            this.statsBuilder = statsBuilder;
            this.strategyHolder = strategyHolder;
            this.timeService = timeService;
            this.undoManager = undoManager;
            this.collectionsManager = collectionsManager;
            this.settings = settings;
            translationManager = tm;
            generatorValidator = validator;
        }

        #region Methods

        /// <summary>
        /// Must be the first call on the presenter. It builds the timer, loads the strategy named
        /// by pageDto.ToString(), takes the Reset snapshot, fetches the profile, builds the
        /// indicator lists, validates startup and subscribes to every event that View_Closing later
        /// unsubscribes.
        /// </summary>
        public void SetView(IGeneratorPage generatorPage, object pageDto, ISynchronizeInvoke synchronize)
        {
            #region Argument Contracts

            if (generatorPage == null)
                throw new ArgumentNullException("generatorPage");

            #endregion

            // Sets the view
            view = generatorPage;

            // Timer
            timer1 = new Timer
                {
                    Interval = 1000,
                    AutoReset = true,
                    SynchronizingObject = synchronize
                };
            // Because the timer has a SynchronizingObject, Elapsed is raised through that object.
            // When it is a UI control, Timer_Elapsed can update the view directly.
            timer1.Elapsed += Timer_Elapsed;

            // Translate
            translatedToolTip = translationManager.T("Interface", "Click to lock, link, or unlock");

            #region Stategy and profile

            // Change reporting is off while the presenter pushes its own values into the view.
            // This keeps those values from coming back as user edits, and it is turned back on
            // once the view is filled.
            view.IsReportChanges = false;

            string strategyName = pageDto.ToString();
            strategy = strategyHolder.GetStrategy(strategyName);
            // This snapshot is what ResetStrategy_Clicked restores, and its hash decides whether
            // Reset is enabled after a run.
            initialStrategy = strategy.ShallowCopy();
            // The working profile starts as whatever the profile manager returns for the
            // strategy's profile name.
            generatorProfile = profileManager.GetProfile(strategy.ProfileName);

            view.SetStrategyName(strategyName);
            view.SetOOSPercent(generatorProfile.GeneratorSettings.OOSPercent);

            // Rebuilds the strategy panel and starts an asynchronous backtest. SetCollectionName
            // then fills in or records the collection id.
            InitializeStrategy();
            SetCollectionName();

            view.IsReportChanges = true;
            view.SetResetEnabled(false);
            view.SetSlotToolTipText(translatedToolTip);

            #endregion

            #region Indicators

            // allIndicators has to exist before the banned list can be subtracted. ValidateStartup
            // relies on the filtered generatorIndicators.
            PrepareIndicators();

            generatorIndicators = RemoveBannedIndicators(allIndicators, generatorProfile.GeneratorBannedIndicators);
            ValidateStartup();

            #endregion

            #region Events

            // Each subscription here has a matching removal in View_Closing, so the presenter
            // stops reacting once the page closes.
            backtestManager.StrategyBacktested += BacktestManager_StrategyBacktested;
            dataHolder.DataFileLoaded += DataHolder_DataFileLoaded;
            dataHolder.DataFileReloaded += DataHolder_DataFileReloaded;
            dataHolder.DataFileNotLoaded += DataHolder_DataFileNotLoaded;
            dataHolder.IntrabarDataSetLoaded += DataHolder_IntrabarDataSetLoaded;
            dataHolder.TickDataLoaded += DataHolder_TickDataLoaded;
            dataHolder.DataPropertiesChange += DataHolder_DataPropertiesChange;

            eventAggregator.StrategyRenamed += EventAggregator_StrategyRenamed;
            eventAggregator.RecalculateStrategyClicked += EventAggregator_RecalculateStrategyClicked;
            eventAggregator.UndoClicked += EventAggregator_UndoClicked;
            eventAggregator.RedoClicked += EventAggregator_RedoClicked;

            generatorService.CalculationsChanged += GeneratorService_CalculationsChanged;
            generatorService.CollectedChanged += GeneratorService_CollectedChanged;
            generatorService.StrategyGenerated += GeneratorService_StrategyGenerated;
            generatorService.CalculationErrorArrise += GeneratorService_CalculationErrorArrise;

            profileManager.ProfileChanged += ProfileManager_ProfileChanged;

            #endregion
        }

        public void View_Load()
        {
        }

        /// <summary>
        /// Lifts the deferral flag set by View_Leave. While the generator is running nothing else
        /// happens, so undo/redo stays disabled. Otherwise, a pending profile or data change is
        /// applied once by rebuilding and recalculating.
        /// </summary>
        public void View_Enter()
        {
            isUiLocked = false;
            if (isWorking)
                return;

            // Recalculate to get the best stat buffer
            if (isProfileChanged)
            {
                isProfileChanged = false;
                UpdateStrategyLayout();
                RecalculateStrategy(true);
            }
            EnableUndoRedo();
        }

        /// <summary>
        /// While the page is not active, data changes only mark isProfileChanged, and undo/redo is
        /// turned off for this strategy.
        /// </summary>
        public void View_Leave()
        {
            isUiLocked = true;
            DisableUndoRedo();
        }

        /// <summary>
        /// Tears the page down in a fixed order: it unsubscribes first so no handler runs
        /// mid-teardown, stops a running generator and reports Ready, disposes the timer, then
        /// writes the working generator sections back to the stored profile.
        /// </summary>
        public void View_Closing()
        {
            #region Events

            backtestManager.StrategyBacktested -= BacktestManager_StrategyBacktested;
            dataHolder.DataFileLoaded -= DataHolder_DataFileLoaded;
            dataHolder.DataFileReloaded -= DataHolder_DataFileReloaded;
            dataHolder.DataFileNotLoaded -= DataHolder_DataFileNotLoaded;
            dataHolder.IntrabarDataSetLoaded -= DataHolder_IntrabarDataSetLoaded;
            dataHolder.TickDataLoaded -= DataHolder_TickDataLoaded;
            dataHolder.DataPropertiesChange -= DataHolder_DataPropertiesChange;

            eventAggregator.StrategyRenamed -= EventAggregator_StrategyRenamed;
            eventAggregator.RecalculateStrategyClicked -= EventAggregator_RecalculateStrategyClicked;
            eventAggregator.UndoClicked -= EventAggregator_UndoClicked;
            eventAggregator.RedoClicked -= EventAggregator_RedoClicked;

            generatorService.CalculationsChanged -= GeneratorService_CalculationsChanged;
            generatorService.CollectedChanged -= GeneratorService_CollectedChanged;
            generatorService.StrategyGenerated -= GeneratorService_StrategyGenerated;
            generatorService.CalculationErrorArrise -= GeneratorService_CalculationErrorArrise;

            profileManager.ProfileChanged -= ProfileManager_ProfileChanged;

            #endregion

            // Closes generator if is running
            if (isWorking)
            {
                generatorService.Stop();
                eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(strategy.StrategyName,
                                                                                BusyStatus.Ready));
            }

            // Closes the timer
            timer1.Elapsed -= Timer_Elapsed;
            // The synchronizing object is detached and the timer stopped before disposal, so no
            // further Elapsed call is marshalled to the closing view.
            timer1.SynchronizingObject = null;
            timer1.Stop();
            timer1.Close();
            timer1.Dispose();

            // Copy profile settings to the backup profile
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            // Acceptance criteria, options, settings and banned indicators from the working
            // profile are all cloned into the stored profile. Edits made through OptionChanged
            // therefore persist when the page closes.
            profile.AcceptanceCriteria = generatorProfile.AcceptanceCriteria.GetClone();
            profile.GeneratorOptions = generatorProfile.GeneratorOptions.GetClone();
            profile.GeneratorSettings = generatorProfile.GeneratorSettings.GetClone();
            profile.GeneratorBannedIndicators = generatorProfile.GeneratorBannedIndicators.GetClone();
            profileManager.ChangeProfile(profile);

            // Saves the collection name
            SetCollectionName();

            // Removes undo/redo
            string strategyName = strategy.StrategyName;
            undoManager.DisableUndoRedo(strategyName);

            // The view reference is released last; every call above still needs it.
            view = null;
        }

        public void StrategyLayout_PropertiesSlotClicked()
        {
            BtnCommon_Clicked();
        }

        /// <summary>
        /// Cycles the clicked slot NotLocked to Locked to Linked and back to NotLocked; a slot in
        /// any other status is left as is. Clicks are ignored while the generator runs, and the
        /// start conditions are re-checked because lock status limits what the generator may
        /// change.
        /// </summary>
        public void StrategyLayout_StrategySlotClicked(int slotNumber)
        {
            if (isWorking)
                return;

            if (strategy.Slot[slotNumber].SlotLockStatus == SlotLockStatus.NotLocked)
                strategy.Slot[slotNumber].SlotLockStatus = SlotLockStatus.Locked;
            else
                if (strategy.Slot[slotNumber].SlotLockStatus == SlotLockStatus.Locked)
                    strategy.Slot[slotNumber].SlotLockStatus = SlotLockStatus.Linked;
                else
                    if (strategy.Slot[slotNumber].SlotLockStatus == SlotLockStatus.Linked)
                        strategy.Slot[slotNumber].SlotLockStatus = SlotLockStatus.NotLocked;

            // The view receives a shallow copy, so it does not hold the presenter's own strategy
            // object.
            view.InvalidateStrategySlot(strategy.ShallowCopy(), slotNumber);
            ValidateStartup();
        }

        /// <summary>
        /// Sets every slot to Locked and re-checks whether generating is still possible.
        /// </summary>
        public void BtnLockAll_Click()
        {
            SetSlotsLockStatus(SlotLockStatus.Locked);
            ValidateStartup();
        }

        public void BtnLinkAll_Click()
        {
            SetSlotsLockStatus(SlotLockStatus.Linked);
            ValidateStartup();
        }

        public void BtnUnlockAll_Click()
        {
            SetSlotsLockStatus(SlotLockStatus.NotLocked);
            ValidateStartup();
        }

        /// <summary>
        /// The dialog gets a clone of the options, so nothing reaches the working profile until the
        /// dialog reports a change.
        /// </summary>
        public void BtnCommon_Clicked()
        {
            view.IsReportChanges = false;
            view.SetCommonOptions(generatorProfile.GeneratorOptions.GetClone());
            view.ShowCommonOptions();
            view.IsReportChanges = true;
        }

        public void BtnSettings_Clicked()
        {
            view.IsReportChanges = false;
            view.SetGeneratorSettings(generatorProfile.GeneratorSettings.GetClone());
            view.ShowSettingsDialog();
            view.IsReportChanges = true;
        }

        /// <summary>
        /// The dialog receives the banned list together with the full list of generatable
        /// indicators to choose from.
        /// </summary>
        public void BtnIndicators_Clicked()
        {
            view.IsReportChanges = false;
            view.SetGeneratorIndicators(generatorProfile.GeneratorBannedIndicators.GetClone(), allIndicators);
            view.ShowIndicatorsDialog();
            view.IsReportChanges = true;
        }

        /// <summary>
        /// Live edit from the options dialog. Only the working profile changes; the stored profile
        /// stays untouched until Accept or Reset.
        /// </summary>
        public void CommonDialog_OptionChanged(GeneratorOptions options)
        {
            generatorProfile.GeneratorOptions = options.GetClone();
            ValidateStartup();
        }

        /// <summary>
        /// Accept writes the options to the stored profile through the profile manager and closes
        /// the dialogs.
        /// </summary>
        public void CommonDialog_AcceptClicked(GeneratorOptions options)
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorOptions = options.GetClone();
            profileManager.ChangeProfile(profile);

            view.CloseOptionsDialogs();

            ValidateStartup();
        }

        /// <summary>
        /// Reset replaces the working options with defaults and refreshes the dialog with reporting
        /// off, so the refresh is not seen as an edit. It also saves the defaults to the stored
        /// profile at once, without waiting for Accept.
        /// </summary>
        public void CommonDialog_ResetClicked()
        {
            generatorProfile.GeneratorOptions = new GeneratorOptions();
            view.IsReportChanges = false;
            view.SetCommonOptions(generatorProfile.GeneratorOptions.GetClone());
            view.IsReportChanges = true;

            // Save to backup profile
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorOptions = generatorProfile.GeneratorOptions.GetClone();
            profileManager.ChangeProfile(profile);

            ValidateStartup();
        }

        /// <summary>
        /// Cancel discards live edits by copying the stored options back into the working profile.
        /// </summary>
        public void CommonDialog_CancelClicked()
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            generatorProfile.GeneratorOptions = profile.GeneratorOptions.GetClone();
            view.CloseOptionsDialogs();

            ValidateStartup();
        }

        /// <summary>
        /// Same pattern as the options dialog: live edits go to the working settings, Accept and
        /// Reset store, and Cancel restores from the stored profile.
        /// </summary>
        public void SettingsDialog_OptionChanged(GeneratorSettings genSettings)
        {
            generatorProfile.GeneratorSettings = genSettings.GetClone();
            ValidateStartup();
        }

        public void SettingsDialog_AcceptClicked(GeneratorSettings genSettings)
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorSettings = genSettings.GetClone();
            profileManager.ChangeProfile(profile);

            view.CloseOptionsDialogs();

            ValidateStartup();
        }

        public void SettingsDialog_CancelClicked()
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            generatorProfile.GeneratorSettings = profile.GeneratorSettings.GetClone();

            view.CloseOptionsDialogs();

            ValidateStartup();
        }

        public void SettingsDialog_ResetClicked()
        {
            generatorProfile.GeneratorSettings = new GeneratorSettings();
            view.IsReportChanges = false;
            view.SetGeneratorSettings(generatorProfile.GeneratorSettings.GetClone());
            view.IsReportChanges = true;

            // Save to backup profile
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorSettings = generatorProfile.GeneratorSettings.GetClone();
            profileManager.ChangeProfile(profile);

            ValidateStartup();
        }

        /// <summary>
        /// Each change to the banned list also rebuilds generatorIndicators, so validation sees the
        /// current allowed set.
        /// </summary>
        public void IndicatorsDialog_OptionChanged(IndicatorNamesBySlots banned)
        {
            generatorProfile.GeneratorBannedIndicators = banned.GetClone();
            generatorIndicators = RemoveBannedIndicators(allIndicators, banned);
            ValidateStartup();
        }

        public void IndicatorsDialog_AcceptClicked(IndicatorNamesBySlots banned)
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorBannedIndicators = banned.GetClone();
            profileManager.ChangeProfile(profile);

            view.CloseOptionsDialogs();

            // generatorIndicators is rebuilt from the accepted list, so it matches the stored
            // profile.
            generatorIndicators = RemoveBannedIndicators(allIndicators, banned);
            ValidateStartup();
        }

        public void IndicatorsDialog_CancelClicked()
        {
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            generatorProfile.GeneratorBannedIndicators = profile.GeneratorBannedIndicators.GetClone();

            view.CloseOptionsDialogs();

            // Rebuilds the allowed set from the banned list just restored from the stored profile.
            generatorIndicators = RemoveBannedIndicators(allIndicators, generatorProfile.GeneratorBannedIndicators);
            ValidateStartup();
        }

        /// <summary>
        /// Reset clears the banned list and saves the empty list to the stored profile.
        /// </summary>
        public void IndicatorsDialog_ResetClicked()
        {
            generatorProfile.GeneratorBannedIndicators = new IndicatorNamesBySlots();
            view.IsReportChanges = false;
            view.SetGeneratorIndicators(generatorProfile.GeneratorBannedIndicators.GetClone(), allIndicators);
            view.IsReportChanges = true;

            // Save to backup profile
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            profile.GeneratorBannedIndicators = generatorProfile.GeneratorBannedIndicators.GetClone();
            profileManager.ChangeProfile(profile);

            // With nothing banned, the allowed set is simply a clone of every generatable
            // indicator.
            generatorIndicators = allIndicators.GetClone();
            ValidateStartup();
        }

        /// <summary>
        /// Opens the acceptance criteria page for this strategy's profile. StartGenerator re-reads
        /// those criteria from the stored profile on each start.
        /// </summary>
        public void NavigateToAcceptanceCriteria()
        {
            pageFactory.NavigateToPage("Acceptance Criteria", "Control Panel", strategy.TradeContext.ProfileName);
        }

        public void UpdateDynamicInfo(string info)
        {
            eventAggregator.OnDynamicInfoUpdate(new DynamicInfoEventArgs(info));
        }

        /// <summary>
        /// Writes the new out-of-sample percent into the working settings only. The stored profile
        /// receives it on Accept or when the page closes.
        /// </summary>
        public void OOSPercent_Changed(int oosPercent)
        {
            generatorProfile.GeneratorSettings.OOSPercent = oosPercent;
            ValidateStartup();
        }

        /// <summary>
        /// Restores the snapshot taken when the page opened or when the last undo/redo was applied.
        /// It drops any generated result, saves to the strategy holder, rebuilds the panel, records
        /// an undo step, marks the document dirty and recalculates.
        /// </summary>
        public void ResetStrategy_Clicked()
        {
            view.SetResetEnabled(false);
            generatedStrategy = null;
            strategy = initialStrategy.ShallowCopy();

            SaveStrategy();
            UpdateStrategyLayout();
            PushUndo();
            EnableUndoRedo();
            SetIsDirty();

            RecalculateStrategy(true);
        }

        /// <summary>
        /// Any status other than Start stops the generator; StopGenerator itself does nothing when
        /// no run is active.
        /// </summary>
        public void ControlStrip_StartStopClick(StartStopStatus status)
        {
            if (status == StartStopStatus.Start)
            {
                StartGenerator();
                return;
            }

            StopGenerator();
        }

        #region Generator runtime

        /// <summary>
        /// If the view has no collection id yet, one is built from the default name for the data
        /// source, symbol and period together with the strategy name. Either way, the id is then
        /// recorded against the strategy name.
        /// </summary>
        private void SetCollectionName()
        {
            if (String.IsNullOrEmpty(view.CollectionId))
            {
                string dataCollection = collectionsManager.GetDefaultName(
                    strategy.DataSourceName, strategy.Symbol, strategy.Period);
                view.CollectionId = collectionsManager.GetCollectionName(
                    strategy.StrategyName, dataCollection);
            }

            collectionsManager.SetCollectionName(
                strategy.StrategyName, view.CollectionId);
        }

        /// <summary>
        /// Locks the page, then sets up the data and profile the generator runs on, then starts it.
        /// isWorking is set first so that slot clicks, recalculation requests and re-entry are
        /// ignored from here on.
        /// </summary>
        private void StartGenerator()
        {
            #region Preparation of UI! Timer, visual controls.

            isWorking = true;
            generatedStrategy = null;
            ind = 0;
            oosBar = 0;
            DisableUndoRedo();
            SetCollectionName();
            view.UpdateProgress(0);
            view.UpdateCalculations(0);
            view.UpdateStrategies(0);
            view.UpdateCollected(0);
            view.SetResetEnabled(false);
            view.SetCollectionNameEnabled(false);
            view.DisableSideBar(BusyStatus.Generating);
            view.DisableOptionPanels();
            view.SetSlotToolTipText(String.Empty);

            // Change the docstatus
            eventAggregator.OnStrategyBusyChanged(
                new StrategyBusyEventArgs(strategy.StrategyName, BusyStatus.Generating));

            // Example: a WorkingTime of 5 gives an endTime five minutes after startTime, and
            // Timer_Elapsed stops the run once that span has passed.
            startTime = timeService.TimeNow();
            endTime = startTime.AddMinutes(generatorProfile.GeneratorSettings.WorkingTime);
            timer1.Start();

            #endregion

            // The generator gets a clone of the allowed indicators with the period- and
            // option-dependent exclusions applied.
            IndicatorNamesBySlots indicators = RemoveSpacialCaseIndicators(generatorIndicators);
            IProfile profile = profileManager.GetProfile(strategy.TradeContext.ProfileName);
            // Acceptance criteria are edited on another page against the stored profile, so they
            // are copied into the working profile at every start.
            generatorProfile.AcceptanceCriteria = profile.AcceptanceCriteria.GetClone();
            DataId dataId = strategy.TradeContext.DataId;
            IIntrabarDataSet intrabarDataSet = dataHolder.GetIntrabarData(dataId);
            ITickDataSet tickDataSet = dataHolder.GetTickData(dataId);
            int oosPercent = generatorProfile.GeneratorSettings.OOSPercent;
            IDataSet dataSet;

            // With an out-of-sample percent, the generator gets only the data up to oosBar.
            // Example: 10000 bars at 20 percent gives 10000 * 80 / 100 = 8000. Integer division
            // truncates, so 999 bars at 30 percent gives 69930 / 100 = 699.
            if (oosPercent > 0)
            {
                int allBars = dataHolder.DataBars(dataId);
                oosBar = allBars * (100 - oosPercent) / 100;
                dataSet = dataHolder.GetData(dataId, 0, oosBar);
            }
            else
            {
                dataSet = dataHolder.GetData(dataId);
            }

            // Without data the run cannot proceed. isWorking is already true and the timer is
            // already running, so StopGenerator runs fully and restores the UI.
            if (dataSet == null)
            {
                StopGenerator();
                Console.WriteLine("Data Set null! Generator stopped.");
                return;
            }

            // With an out-of-sample part, the current strategy is backtested once on the in-sample
            // data, synchronously. The charts then show its in-sample result with the
            // out-of-sample marker before any generated strategy arrives.
            if (oosPercent > 0)
            {
                view.UpdateInputParameters(
                    statsBuilder.GetInputParameters(strategy.StrategyName, dataSet));

                BacktestObject backtestObject = backtestManager.CalculateStrategy(
                    strategy, generatorProfile.GetClone(),
                    dataSet, intrabarDataSet, tickDataSet);

                backtestManager.CalculateStats(backtestObject);

                ShowBacktestResults(backtestObject);
            }

            // All inputs are set on the service before Start. The profile is a clone, so dialog
            // edits during the run do not reach the running generator.
            generatorService.DataSet = dataSet;
            generatorService.IntrabarDataSet = intrabarDataSet;
            generatorService.TickDataSet = tickDataSet;
            generatorService.CollectionId = view.CollectionId;
            generatorService.Profile = generatorProfile.GetClone();
            generatorService.Start(indicators, strategy.ShallowCopy());
        }

        /// <summary>
        /// Can be reached from the Stop button, the timer or a data failure. The isWorking guard
        /// makes repeated calls harmless. A generated result is adopted, saved, recalculated on the
        /// full data, pushed to undo and marked dirty.
        /// </summary>
        private void StopGenerator()
        {
            if (!isWorking)
                return;

            timer1.Stop();
            generatorService.Stop();

            if (generatedStrategy != null)
            {
                strategy = generatedStrategy.ShallowCopy();
                SaveStrategy(); // Save the new strategy in the strategy holder
                generatedStrategy = null; // The generated strategy is not needed anymore

                RecalculateStrategy(true);
                PushUndo();
                SetIsDirty();
            }
            else
            {
                // If out of sample is set the strategy should be recalculated
                if (generatorProfile.GeneratorSettings.OOSPercent > 0)
                    RecalculateStrategy(true);
            }

            // The UI is unlocked only after the strategy has been swapped and the recalculation
            // queued.
            isWorking = false;
            view.SetCollectionNameEnabled(true);
            view.EnableSideBar();
            view.EnableOptionPanels();
            view.SetSlotToolTipText(translatedToolTip);

            // Save changes to undo
            EnableUndoRedo();

            // Change the reset button state (disabled/enabled)
            view.SetResetEnabled(strategy.StrategyHash != initialStrategy.StrategyHash);

            // Change the docstatus
            eventAggregator.OnStrategyBusyChanged(
                new StrategyBusyEventArgs(strategy.StrategyName, BusyStatus.Ready));
        }

        /// <summary>
        /// Reacts only to changes of this strategy's profile. It takes the changed profile,
        /// overlays the working generator options, settings and banned indicators so unsaved page
        /// edits survive, and uses the result as the new working profile. The recalculation waits
        /// until View_Enter sees isProfileChanged.
        /// </summary>
        private void ProfileManager_ProfileChanged(object sender, ProfileChangedEventArgs e)
        {
            if (strategy.ProfileName != e.ProfileName)
                return;

            // Only the account parameters are copied to the generator backup profile.
            IProfile newProfile = profileManager.GetProfile(strategy.ProfileName);
            newProfile.GeneratorOptions = generatorProfile.GeneratorOptions.GetClone();
            newProfile.GeneratorSettings = generatorProfile.GeneratorSettings.GetClone();
            newProfile.GeneratorBannedIndicators = generatorProfile.GeneratorBannedIndicators.GetClone();
            generatorProfile = newProfile;

            isProfileChanged = true;
        }

        /// <summary>
        /// Used once from SetView: it builds the strategy panel and queues the first backtest.
        /// </summary>
        private void InitializeStrategy()
        {
            UpdateStrategyLayout();
            RecalculateStrategy(true);
        }

        /// <summary>
        /// Starts from the indicator manager's per-slot lists. Each known indicator is created and
        /// tested for every slot type. For each slot type it supports, it is initialized for that
        /// slot and its name is dropped from that slot's list when it reports itself not
        /// generatable there, so an indicator can stay usable for one slot and be excluded from
        /// another.
        /// </summary>
        private void PrepareIndicators()
        {
            // Indicators and their filters
            allIndicators = new IndicatorNamesBySlots
            {
                OpenSlotIndicators = indicatorManager.OpenPointIndicators,
                OpenFilterIndicators = indicatorManager.OpenFilterIndicators,
                CloseSlotIndicators = indicatorManager.ClosePointIndicators,
                CloseFilterIndicators = indicatorManager.CloseFilterIndicators,
                ClosingIndicatorsWithClosingFilters = indicatorManager.ClosingIndWithFilters
            };

            foreach (string name in indicatorManager.AllIndicatorsNames)
            {
                IIndicator indicator = indicatorManager.CreateIndicator(name);
                if (indicator.TestPossibleSlot(SlotTypes.Open))
                {
                    indicator.Initialize(SlotTypes.Open);
                    if (!indicator.IsGeneratable && allIndicators.OpenSlotIndicators.Contains(name))
                        allIndicators.OpenSlotIndicators.Remove(name);
                }
                if (indicator.TestPossibleSlot(SlotTypes.OpenFilter))
                {
                    indicator.Initialize(SlotTypes.OpenFilter);
                    if (!indicator.IsGeneratable && allIndicators.OpenFilterIndicators.Contains(name))
                        allIndicators.OpenFilterIndicators.Remove(name);
                }
                if (indicator.TestPossibleSlot(SlotTypes.Close))
                {
                    indicator.Initialize(SlotTypes.Close);
                    if (!indicator.IsGeneratable && allIndicators.CloseSlotIndicators.Contains(name))
                        allIndicators.CloseSlotIndicators.Remove(name);
                    if (!indicator.IsGeneratable && allIndicators.ClosingIndicatorsWithClosingFilters.Contains(name))
                        allIndicators.ClosingIndicatorsWithClosingFilters.Remove(name);
                }
                if (indicator.TestPossibleSlot(SlotTypes.CloseFilter))
                {
                    indicator.Initialize(SlotTypes.CloseFilter);
                    if (!indicator.IsGeneratable && allIndicators.CloseFilterIndicators.Contains(name))
                        allIndicators.CloseFilterIndicators.Remove(name);
                }
            }
        }

        /// <summary>
        /// Builds a new set holding, per slot kind, the names of all that are not in banned.
        /// Neither input is changed.
        /// </summary>
        private IndicatorNamesBySlots RemoveBannedIndicators(IndicatorNamesBySlots all, IndicatorNamesBySlots banned)
        {
            var slotIndicators = new IndicatorNamesBySlots();

            foreach (string openSlot in all.OpenSlotIndicators)
                if (!banned.OpenSlotIndicators.Contains(openSlot))
                    slotIndicators.OpenSlotIndicators.Add(openSlot);

            foreach (string openFil in all.OpenFilterIndicators)
                if (!banned.OpenFilterIndicators.Contains(openFil))
                    slotIndicators.OpenFilterIndicators.Add(openFil);

            foreach (string closeSlt in all.CloseSlotIndicators)
                if (!banned.CloseSlotIndicators.Contains(closeSlt))
                    slotIndicators.CloseSlotIndicators.Add(closeSlt);

            foreach (string closeFil in all.CloseFilterIndicators)
                if (!banned.CloseFilterIndicators.Contains(closeFil))
                    slotIndicators.CloseFilterIndicators.Add(closeFil);

            foreach (string indi in all.ClosingIndicatorsWithClosingFilters)
                if (!banned.CloseFilterIndicators.Contains(indi))
                    slotIndicators.ClosingIndicatorsWithClosingFilters.Add(indi);

            return slotIndicators;
        }

        // This method is used when the Backtester is used for generating.
        // Some indicators should be removed because they are aftermath (candelstick counters - day, hour, and time bars)
        // or not applicable (opposite signal).
        private IndicatorNamesBySlots RemoveSpacialCaseIndicators(IndicatorNamesBySlots input)
        {
            IndicatorNamesBySlots output = input.GetClone();
            bool isDailyOrHigher = strategy.Period == DataPeriod.D1 ||
                                   strategy.Period == DataPeriod.W1;

            if (output.OpenSlotIndicators.Contains("Day Opening") & isDailyOrHigher) output.OpenSlotIndicators.Remove("Day Opening");
            if (output.OpenSlotIndicators.Contains("Hourly High Low") & isDailyOrHigher) output.OpenSlotIndicators.Remove("Hourly High Low");
            if (output.OpenSlotIndicators.Contains("Entry Hour") & isDailyOrHigher) output.OpenSlotIndicators.Remove("Entry Hour");
            if (output.OpenFilterIndicators.Contains("Hourly High Low") & isDailyOrHigher) output.OpenFilterIndicators.Remove("Hourly High Low");

            if (output.CloseSlotIndicators.Contains("Day Closing") & isDailyOrHigher) output.CloseSlotIndicators.Remove("Day Closing");
            if (output.CloseSlotIndicators.Contains("Hourly High Low") & isDailyOrHigher) output.CloseSlotIndicators.Remove("Hourly High Low");
            if (output.CloseSlotIndicators.Contains("Exit Hour") & isDailyOrHigher) output.CloseSlotIndicators.Remove("Exit Hour");
            if (output.CloseSlotIndicators.Contains("Close and Reverse") &&
                strategy.OppSignalAction != OppositeDirSignalAction.Reverse && generatorProfile.GeneratorOptions.GenerateOppositeDirSignal == false)
                output.CloseSlotIndicators.Remove("Close and Reverse");

            if (output.ClosingIndicatorsWithClosingFilters.Contains("Day Closing") & isDailyOrHigher) output.ClosingIndicatorsWithClosingFilters.Remove("Day Closing");
            if (output.ClosingIndicatorsWithClosingFilters.Contains("Close and Reverse") &&
                strategy.OppSignalAction != OppositeDirSignalAction.Reverse && generatorProfile.GeneratorOptions.GenerateOppositeDirSignal == false)
                output.ClosingIndicatorsWithClosingFilters.Remove("Close and Reverse");

            if (output.CloseFilterIndicators.Contains("Hourly High Low") & isDailyOrHigher) output.CloseFilterIndicators.Remove("Hourly High Low");

            return output;
        }

        /// <summary>
        /// Sets the start/stop error text and shows only the first problem found, checking in this
        /// order: missing data, too few in-sample bars, the validator's verdict, and a strategy
        /// with no stats buffer yet.
        /// </summary>
        private void ValidateStartup()
        {
            if (missedDataId.Count > 0)
            {
                view.SetStartStopError(translationManager.T("Interface", "Data files wanted. Change market or provide files."));
                return;
            }

            int oosPercent = generatorProfile.GeneratorSettings.OOSPercent;
            if (oosPercent > 0)
            {
                // Example: 500 bars at 30 percent leaves 500 * 70 / 100 = 350 in-sample bars. If
                // the data source's MinimumBars is 400, starting is refused.
                int dataBars = dataHolder.DataBars(strategy.TradeContext.DataId);
                int oosBars = dataBars * (100 - oosPercent) / 100;

                IDataSource dataSource = dataSourceManager.GetDataSource(strategy.DataSourceName);
                if (oosBars < dataSource.MinimumBars)
                {
                    view.SetStartStopError(translationManager.T("Interface", "There is no enough bars. Reduce OOS percent."));
                    return;
                }
            }

            IndicatorNamesBySlots indicators = RemoveSpacialCaseIndicators(generatorIndicators);
            string error = generatorValidator.ValidateStartup(strategy, generatorProfile.GetClone(), indicators);

            // The not-calculated message is used only when the validator found nothing; a
            // validator error takes precedence.
            if (backtestManager.GetStatsBuffer(strategy.StrategyName) == null && String.IsNullOrEmpty(error))
            {
                error = translationManager.T("Interface", "The strategy is not calculated.");
            }

            view.SetStartStopError(error);
        }

        /// <summary>
        /// Every slot gets the same status, so the whole strategy panel is rebuilt rather than
        /// single slots.
        /// </summary>
        private void SetSlotsLockStatus(SlotLockStatus lockStatus)
        {
            for (int i = 0; i < strategy.Slots; i++)
                strategy.Slot[i].SlotLockStatus = lockStatus;

            view.RebuildStrategyControls(strategy);
        }

        /// <summary>
        /// Forces the strategy panel to update
        /// </summary>
        private void UpdateStrategyLayout()
        {
            string[] array = indicatorManager.ClosingIndWithFilters.ToArray();
            bool showTooltip = settings.ShowToolTipPanelOverStrategySlot;
            view.SetStrategyLayout(strategy, array, showTooltip);
        }

        private void SaveStrategy()
        {
            strategyHolder.SetStrategy(strategy);
        }

        /// <summary>
        /// If data is missing, the charts are cleared and the not-calculated state is shown
        /// instead. Otherwise, when backtesterOnly is set, every slot is marked as needing
        /// calculation. A new backtestId is stamped, and a clone is sent to the worker, so edits
        /// made meanwhile do not touch the running backtest.
        /// </summary>
        private void RecalculateStrategy(bool backtesterOnly)
        {
            if (!CheckStrategyData())
            {
                ShowStrategyNotCalculated();
                return;
            }

            if (backtesterOnly)
            {
                IIndicatorSlot[] array = strategy.Slot;
                for (int k = 0; k < array.Length; k++)
                    array[k].IsCalculated = false;
            }

            UpdatePreviousBarValue();
            backtestId = backtestManager.GetBacktestId();
            strategy.BacktestId = backtestId;
            backtestManager.StartBacktestWorker(strategy.Clone());
        }

        /// <summary>
        /// Validates the strategy properties, checks the data availability
        /// </summary>
        /// <returns>True when the strategy is valid and the data exists in the data holder.</returns>
        private bool CheckStrategyData()
        {
            // Rebuilt on each check, so ids that have since loaded drop out of the list.
            missedDataId.Clear();
            DataId[] array = strategy.UsedDataId.ToArray();
            for (int l = 0; l < array.Length; l++)
            {
                DataId usedDataId = array[l];
                if (!dataHolder.IsData(usedDataId))
                    missedDataId.Add(usedDataId);
            }

            // Requesting each missing id makes the data holder start loading it. If every missing
            // id is a cache record, the method quietly returns false and leaves the rest to
            // DataFileLoaded. Otherwise the missing ids are shown as warnings.
            if (missedDataId.Count > 0)
            {
                // If the needed data is not in the cache: it is asyncronously reloaded.
                foreach (DataId id in missedDataId)
                    dataHolder.GetData(id);

                // If all the missed data is being reloaded from the cache, wait for the DataFileLoaded event.
                if (missedDataId.All(id => dataHolder.IsCacheRecord(id)))
                    return false;

                ShowMissedData(InfoRecordFlag.Warning);
                view.UpdateInputParameters(
                    statsBuilder.GetInputParameters(strategy.StrategyName));
                return false;
            }
            else
            {
                view.UpdateInputParameters(
                    statsBuilder.GetInputParameters(strategy.StrategyName));
            }

            DataId dataId = strategy.TradeContext.DataId;
            // With Autoscan on in the stored profile, intrabar data for the main data id is
            // requested. It arrives later through IntrabarDataSetLoaded and triggers a
            // recalculation.
            if (profileManager.GetProfile(strategy.ProfileName).Autoscan)
                dataHolder.AskForIntrabarData(dataId);

            return true;
        }

        /// <summary>
        /// Each missing id is shown as a Wanted data record in the statistics panel, with
        /// semicolons in its text replaced by spaces.
        /// </summary>
        private void ShowMissedData(InfoRecordFlag flag)
        {
            view.UpdateAccountStatistics(missedDataId.Select(dataId =>
                new InfoRecord {Name = "Wanted data", Value = dataId.ToString().Replace(';', ' '), Flag = flag}).ToArray());
        }

        /// <summary>
        /// Does nothing unless SetUsePreviousBarValue reports a change. In that case the changed
        /// strategy is saved and every slot still marked uncalculated is redrawn. After
        /// RecalculateStrategy(true) that means all slots.
        /// </summary>
        private void UpdatePreviousBarValue()
        {
            if (!strategy.SetUsePreviousBarValue())
                return;

            SaveStrategy();

            IIndicatorSlot[] slots = strategy.Slot;
            for (int l = 0; l < slots.Length; l++)
            {
                IIndicatorSlot slot = slots[l];
                if (!slot.IsCalculated)
                    view.InvalidateStrategySlot(strategy, slot.SlotNumber);
            }
        }

        /// <summary>
        /// Event handler. Called when the strategy is calculated.
        /// </summary>
        private void BacktestManager_StrategyBacktested(object sender, StrategyBacktestEventArgs e)
        {
            // Results for other strategies, and results from an older run of this one, are
            // ignored. Example: two quick recalculations stamp ids 7 and 8, so a late result for 7
            // is dropped.
            if (e.BacktestObject.StrategyName != strategy.StrategyName)
                return;

            if (e.BacktestObject.Backtester.Strategy.BacktestId != backtestId)
                return;

            BacktestObject backtestObject = e.BacktestObject;

            ShowBacktestResults(backtestObject);

            // The result is stored and announced. ValidateStartup then runs again because a stats
            // buffer now exists, which can clear the not-calculated error.
            backtestManager.SetBacktestObject(backtestObject);
            backtestManager.OnStrategyCalculated(new StrategyCalculatedEventArgs(strategy.StrategyName));
            ValidateStartup();
        }

        /// <summary>
        /// Event handler. Called when the generator generated a strategy.
        /// </summary>
        private void GeneratorService_StrategyGenerated(object sender, StrategyBacktestEventArgs e)
        {
            // The reported strategy takes the page strategy's name so it can replace it cleanly. A
            // result with the same hash as the last one is skipped, so ind counts only distinct
            // strategies.
            IStrategy backupStrategy = e.BacktestObject.Backtester.Strategy;
            backupStrategy.StrategyName = strategy.StrategyName;

            // If the new is same as the generated strategy, then it is not updated!
            if (generatedStrategy != null)
                if (generatedStrategy.StrategyHash == backupStrategy.StrategyHash)
                    return;

            // Back test stats
            BacktestObject backtestObject = e.BacktestObject;
            backtestManager.CalculateStats(backtestObject);

            // Stats are computed here, on the generator's event, and the view then shows the new
            // strategy's charts, counter and layout. The page strategy itself changes only in
            // StopGenerator.
            generatedStrategy = backtestObject.Backtester.Strategy.ShallowCopy();
            ind++;

            ShowBacktestResults(backtestObject);

            view.UpdateStrategies(ind);

            view.SetStrategyLayout(generatedStrategy, indicatorManager.ClosingIndWithFilters.ToArray(), settings.ShowToolTipPanelOverStrategySlot);
        }

        private void ShowBacktestResults(BacktestObject backtestObject)
        {
            IDataSet dataSet = backtestObject.Backtester.DataSet;
            IProfile profile1 = backtestObject.Backtester.Profile;
            IStatsBuffer statsBuffer1 = backtestObject.StatsBuffer;
            // The out-of-sample bar is written into the chart data so the balance chart can mark
            // the split. It is 0 when there is no split.
            backtestObject.BalanceChartDto.OutOfSampleBar = oosBar;

            view.UpdateAccountStatistics(backtestObject.AccountStatsInfoRecords);
            view.UpdateBalanceChart(backtestObject.BalanceChartDto, dataSet, profile1);
            view.UpdateIndicatorChart(dataSet, statsBuffer1);
        }

        /// <summary>
        /// Progress is the share of the planned span already elapsed, clamped to 0 to 100. Example:
        /// 90 seconds into a 5-minute run gives 100 * 90 / 300 = 30. Once the span has elapsed, the
        /// run is stopped and the view's button is switched to its stopped state.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimeSpan periodOfGenerating = endTime - startTime;
            DateTime elapsedTime = e.SignalTime;
            TimeSpan timeRunning = elapsedTime.Subtract(startTime);
            var progress = (int) (100*timeRunning.TotalSeconds/periodOfGenerating.TotalSeconds);

            if (progress < 0) progress = 0;
            if (progress > 100) progress = 100;

            view.UpdateProgress(progress);

            if (timeRunning >= periodOfGenerating)
            {
                StopGenerator();
                view.SetStartStopButton(StartStopStatus.Stop);
            }
        }

        /// <summary>
        /// Forwards the generator's calculation count to the view.
        /// </summary>
        private void GeneratorService_CalculationsChanged(object sender, ProgressNumberEventArgs e)
        {
            view.UpdateCalculations(e.Progress);
        }

        private void GeneratorService_CollectedChanged(object sender, ProgressNumberEventArgs e)
        {
            view.UpdateCollected(e.Progress);
        }

        /// <summary>
        /// Forwards generator errors to the view as a message with caption.
        /// </summary>
        private void GeneratorService_CalculationErrorArrise(object sender, ErrorMessageEventArgs e)
        {
            view.SendErrorMessage(e.Message, e.Caption);
        }

        /// <summary>
        /// Removes the loaded id from the missing list. While ids remain missing, warnings are
        /// shown only if some of them are not cache records, because cached ones are expected to
        /// arrive. Once nothing is missing, startup is revalidated and the strategy is recalculated
        /// if it uses this data.
        /// </summary>
        private void DataHolder_DataFileLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId = e.DataId;

            if (missedDataId.Contains(dataId))
                missedDataId.Remove(dataId);

            if (missedDataId.Count > 0)
            {
                if (missedDataId.Any(id => !dataHolder.IsCacheRecord(id)))
                    ShowMissedData(InfoRecordFlag.Warning);
                return;
            }

            ValidateStartup();
            if (strategy.UsedDataId.Contains(dataId))
                RecalculateOnDataChange();
        }

        /// <summary>
        /// Reload and property changes are ignored while data is missing; the pending
        /// DataFileLoaded path handles recalculation then.
        /// </summary>
        private void DataHolder_DataFileReloaded(object sender, DataIdEventArgs e)
        {
            if (missedDataId.Count > 0)
                return;

            if (strategy.UsedDataId.Contains(e.DataId))
                RecalculateOnDataChange();
        }

        private void DataHolder_DataPropertiesChange(object sender, DataIdEventArgs e)
        {
            if (missedDataId.Count > 0)
                return;

            if (strategy.UsedDataId.Contains(e.DataId))
                RecalculateOnDataChange();
        }

        /// <summary>
        /// Only failures for ids this page is waiting on matter. They are shown as warnings, and
        /// the strategy is reported as not calculated.
        /// </summary>
        private void DataHolder_DataFileNotLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId = e.DataId;
            if (!missedDataId.Contains(dataId))
                return;

            ShowMissedData(InfoRecordFlag.Warning);
            view.UpdateInputParameters(
                statsBuilder.GetInputParameters(strategy.StrategyName));

            ShowStrategyNotCalculated();
        }

        /// <summary>
        /// Clears both charts, tells listeners the strategy has no result, and revalidates, which
        /// yields the not-calculated or missing-data message.
        /// </summary>
        private void ShowStrategyNotCalculated()
        {
            view.UpdateBalanceChart(null, null, null);
            view.UpdateIndicatorChart(null, null);
            backtestManager.OnStrategyNotCalculated(new StrategyCalculatedEventArgs(strategy.StrategyName));
            ValidateStartup();
        }

        /// <summary>
        /// Intrabar and tick data matter only for the main data id of the trade context.
        /// </summary>
        private void DataHolder_IntrabarDataSetLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId = e.DataId;
            if (dataId.Equal(strategy.TradeContext.DataId))
                RecalculateOnDataChange();
        }

        private void DataHolder_TickDataLoaded(object sender, DataIdEventArgs e)
        {
            DataId dataId = e.DataId;
            if (dataId.Equal(strategy.TradeContext.DataId))
                RecalculateOnDataChange();
        }

        /// <summary>
        /// While the page is left, the recalculation is postponed by setting isProfileChanged,
        /// which View_Enter acts on.
        /// </summary>
        private void RecalculateOnDataChange()
        {
            if (isUiLocked)
            {
                isProfileChanged = true;
                return;
            }

            RecalculateStrategy(true);
        }

        /// <summary>
        /// Only the rename of this page's strategy applies. The renamed strategy is reloaded from
        /// the holder, and its meta is copied into the generated result and the reset snapshot so
        /// they keep the new name. A running generator is not disturbed.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            if (strategy.StrategyName != e.OldName)
                return;

            strategy = strategyHolder.GetStrategy(e.NewName);

            view.SetStrategyName(strategy.StrategyName);
            PushUndo();

            if (generatedStrategy != null)
                generatedStrategy.StrategyMeta = strategy.StrategyMeta.Clone();
            initialStrategy.StrategyMeta = strategy.StrategyMeta.Clone();

            if (isWorking)
                return;

            // Rebuilds and recalculates the strategy
            UpdateStrategyLayout();
            RecalculateStrategy(true);
        }

        /// <summary>
        /// Honoured only when this strategy is the active one and no generation is running.
        /// </summary>
        private void EventAggregator_RecalculateStrategyClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategy.StrategyName)
                return;

            if (isWorking)
                return;

            RecalculateStrategy(true);
        }

        /// <summary>
        /// Undo and redo apply only to the active strategy. A null result from the undo manager
        /// means there is nothing to restore.
        /// </summary>
        private void EventAggregator_UndoClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategy.StrategyName)
                return;

            RestoreStrategy(undoManager.Undo(strategy.StrategyName));
        }

        private void EventAggregator_RedoClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategy.StrategyName)
                return;

            RestoreStrategy(undoManager.Redo(strategy.StrategyName));
        }

        private void EnableUndoRedo()
        {
            undoManager.EnableUndoRedo(strategy.StrategyName);
        }

        private void DisableUndoRedo()
        {
            undoManager.DisableUndoRedo(strategy.StrategyName);
        }

        private void PushUndo()
        {
            undoManager.Push(strategy);
        }

        /// <summary>
        /// The restored strategy also becomes the new reset snapshot, and any generated result is
        /// dropped, so Reset starts disabled. After saving and rebuilding, it recalculates, marks
        /// the strategy dirty and raises a document status change carrying a clone of the status.
        /// </summary>
        private void RestoreStrategy(IStrategy undoStrategy)
        {
            if (undoStrategy == null)
                return;

            view.IsReportChanges = false;
            strategy = undoStrategy.ShallowCopy();
            initialStrategy = undoStrategy.ShallowCopy();
            generatedStrategy = null;
            view.SetResetEnabled(false);

            SaveStrategy(); // Save the new strategy in the strategy holder
            UpdateStrategyLayout();
            view.IsReportChanges = true;

            RecalculateStrategy(true);

            SetIsDirty();

            var docStatusChangedEventArgs =
                new DocStatusChangedEventArgs(strategy.StrategyName, strategy.DocStatus.Clone());
            strategyHolder.OnDocStatusChanged(docStatusChangedEventArgs);
        }

        private void SetIsDirty()
        {
            strategyHolder.SetIsDirtyStatus(strategy.StrategyName);
        }

        #endregion

        #endregion
    }
}
