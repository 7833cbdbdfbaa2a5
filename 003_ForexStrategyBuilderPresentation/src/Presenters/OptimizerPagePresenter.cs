/*
 * Drives the strategy optimizer page, binding one strategy, its profile and its market data to the
 * view. SetView loads the strategy, fills the option panels, starts a first backtest and
 * subscribes to backtest, data, optimizer, profile and undo events; View_Closing removes those
 * handlers and saves the optimizer settings back to the profile. While optimizing, each improved
 * strategy the optimizer service reports becomes the best candidate, and when the service signals
 * readiness that candidate replaces the working strategy and is stored and pushed to undo history.
 * Backtest results are matched by strategy name and backtest id, and recalculations requested
 * while the view is not shown wait until it is entered again.
 */
namespace ForexStrategyBuilder.Presentation.Presenters {
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Presentation.Enums;
    using ForexStrategyBuilder.Presentation.Entities;
    using ForexStrategyBuilder.Presentation.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <summary>
    /// Presenter behind one optimizer page; each instance serves the one strategy named by the dto
    /// given to SetView.
    /// </summary>
    public class OptimizerPagePresenter : IOptimizerPagePresenter {
        
        private readonly IBacktestManager backtestManager;

        private readonly ICollectionsManager collectionsManager;

        private readonly IDataHolder dataHolder;

        private readonly IDataSourceManager dataSourceManager;

        private readonly IEventAggregator eventAggregator;

        private readonly IOptimizerService optimizerService;

        private readonly IPageFactory pageFactory;

        private readonly IProfileManager profileManager;

        private readonly IStatsBuilder statsBuilder;

        private readonly IStrategyHolder strategyHolder;

        private readonly ITranslationManager translationManager;

        private readonly IUndoManager undoManager;

        /// <summary>
        /// Id stamped on the latest backtest request; results carrying any other id are ignored as
        /// stale.
        /// </summary>
        private int backtestId;

        /// <summary>
        /// Strategy state that Reset returns to; replaced in SetView and again whenever an undo or
        /// redo state is applied.
        /// </summary>
        private IStrategy initialStrategy;

        /// <summary>
        /// Set when a recalculation was requested while the view was not shown or the profile
        /// changed; consumed by View_Enter.
        /// </summary>
        private bool isRecalculationPending;

        /// <summary>
        /// True between View_Leave and the next View_Enter, so data events defer their
        /// recalculation instead of running it.
        /// </summary>
        private bool isViewLeft;

        /// <summary>
        /// True from StartOptimizer until the optimizer service raises OptimizerReady; blocks
        /// recalculation on enter, rename and the recalculate command.
        /// </summary>
        private bool isOptimizing;

        /// <summary>
        /// Last progress value shown, so the view is updated only when the value reported by the
        /// optimizer changes.
        /// </summary>
        private int lastProgress;

        /// <summary>
        /// First bar left out of optimization when an out-of-sample percent is set; zero otherwise,
        /// and passed to the balance chart to mark the split.
        /// </summary>
        private int outOfSampleBar;

        /// <summary>
        /// Number of distinct improved strategies reported during the current run.
        /// </summary>
        private int strategiesCount;

        /// <summary>
        /// Best strategy reported during the current run; null before any result, after Reset or an
        /// undo/redo, and once adopted at the end of a run.
        /// </summary>
        private IStrategy bestStrategy;

        private IStrategy strategy;

        /// <summary>
        /// Working profile whose OptimizerSettings may hold edits not yet written back through the
        /// profile manager.
        /// </summary>
        private IProfile profile;

        private IOptimizerPage optimizerPage;

        /// <summary>
        /// Data ids the strategy uses that the data holder did not have at the last check; while
        /// non-empty, no backtest is started and Start is blocked.
        /// </summary>
        private readonly List<DataId> wantedData = new List<DataId>();
        
        /// <summary>
        /// Every dependency is required and checked for null before any field is assigned, so a
        /// failed check leaves no half-built presenter.
        /// </summary>
        public OptimizerPagePresenter(IEventAggregator eventAggregator, IStrategyHolder strategyHolder, IProfileManager profileManager, IDataHolder dataHolder, IDataSourceManager dataSourceManager, IBacktestManager backtestManager, IStatsBuilder statsBuilder, IUndoManager undoManager, IPageFactory pageFactory, IOptimizerService optimizer, ICollectionsManager collectionsManager, ITranslationManager tm) {
            if ((object)eventAggregator == null) {
                throw new ArgumentNullException("eventAggregator");
            }
            if ((object)strategyHolder == null) {
                throw new ArgumentNullException("strategyHolder");
            }
            if ((object)profileManager == null) {
                throw new ArgumentNullException("profileManager");
            }
            if ((object)dataHolder == null) {
                throw new ArgumentNullException("dataHolder");
            }
            if ((object)dataSourceManager == null) {
                throw new ArgumentNullException("dataSourceManager");
            }
            if ((object)backtestManager == null) {
                throw new ArgumentNullException("backtestManager");
            }
            if ((object)statsBuilder == null) {
                throw new ArgumentNullException("statsBuilder");
            }
            if ((object)undoManager == null) {
                throw new ArgumentNullException("undoManager");
            }
            if (pageFactory == null) {
                throw new ArgumentNullException("pageFactory");
            }
            if ((object)optimizer == null) {
                throw new ArgumentNullException("optimizer");
            }
            if ((object)collectionsManager == null) {
                throw new ArgumentNullException("collectionsManager");
            }
            if ((object)tm == null) {
                throw new ArgumentNullException("tm");
            }
            this.profileManager = profileManager;
            this.dataHolder = dataHolder;
            this.dataSourceManager = dataSourceManager;
            this.eventAggregator = eventAggregator;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.statsBuilder = statsBuilder;
            this.undoManager = undoManager;
            this.pageFactory = pageFactory;
            this.optimizerService = optimizer;
            this.collectionsManager = collectionsManager;
            this.translationManager = tm;
        }
        
        /// <summary>
        /// Sets up the page for one strategy and must run before any other view callback, since
        /// nearly all of them use the strategy, profile and page set here.
        /// </summary>
        public void SetView(IOptimizerPage optimizerPage, object pageDto) {
            if (optimizerPage == null) {
                throw new ArgumentNullException("optimizerPage");
            }
            this.optimizerPage = optimizerPage;
            // Change reporting stays off while the presenter itself fills the view, and is turned
            // back on only after the options, selection and first calculation are in place.
            this.optimizerPage.IsReportChanges = false;
            // The page dto's text is the strategy name used to fetch the strategy from the holder.
            string text = pageDto.ToString();
            this.strategy = this.strategyHolder.GetStrategyShallowCopy(text);
            this.initialStrategy = this.strategy.ShallowCopy();
            this.optimizerPage.StrategyName = text;
            this.profile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            // The list of percent choices is set before the value, so the profile's saved
            // out-of-sample percent can be selected.
            this.optimizerPage.SetOOSPercents();
            this.optimizerPage.OOSPercent = this.profile.OptimizerSettings.OOSPercent;
            // Protection and indicator options must be on the page before SelectLastOptions
            // applies the saved selection to them.
            this.SetInitialProtectionParameters();
            this.SetInitialIndicatorsParameters();
            this.SelectLastOptions();
            this.CalculateInitialStrategy();
            // Ensures a collection name exists and is registered for this strategy before the user
            // can start a run.
            this.SetCollectionName();
            this.optimizerPage.IsReportChanges = true;
            // Nothing has changed yet, so Reset starts disabled; it becomes enabled only when an
            // optimized strategy differs from the initial one.
            this.optimizerPage.ResetEnabled = false;
            this.UpdateStartStopError();
            // Handlers are attached last, after the view is filled; View_Closing detaches each of
            // them, and any new handler added here must be removed there too.
            this.backtestManager.StrategyBacktested += new EventHandler<StrategyBacktestEventArgs>(this.BacktestManager_StrategyBacktested);
            this.dataHolder.DataFileLoaded += new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileLoaded);
            this.dataHolder.DataFileReloaded += new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileReloaded);
            this.dataHolder.DataFileNotLoaded += new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileNotLoaded);
            this.dataHolder.IntrabarDataSetLoaded += new EventHandler<DataIdEventArgs>(this.DataHolder_IntrabarDataSetLoaded);
            this.dataHolder.TickDataLoaded += new EventHandler<DataIdEventArgs>(this.DataHolder_TickDataLoaded);
            this.dataHolder.DataPropertiesChange += new EventHandler<DataIdEventArgs>(this.DataHolder_DataPropertiesChange);
            this.eventAggregator.StrategyRenamed += new EventHandler<StrategyRenamedEventArgs>(this.EventAggregator_StrategyRenamed);
            this.eventAggregator.RecalculateStrategyClicked += new EventHandler(this.EventAggregator_RecalculateStrategyClicked);
            this.eventAggregator.UndoClicked += new EventHandler(this.EventAggregator_UndoClicked);
            this.eventAggregator.RedoClicked += new EventHandler(this.EventAggregator_RedoClicked);
            this.optimizerService.CalculationsChanged += new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CalculationsChanged);
            this.optimizerService.CollectedChanged += new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CollectedChanged);
            this.optimizerService.StrategyOptimized += new EventHandler<StrategyBacktestEventArgs>(this.OptimizerService_StrategyOptimized);
            this.optimizerService.OptimizerReady += new EventHandler<EventArgs>(this.OptimizerService_OptimizerReady);
            this.profileManager.ProfileChanged += new EventHandler<ProfileChangedEventArgs>(this.ProfileManager_ProfileChanged);
        }
        
        public void View_Load() {
        }
        
        /// <summary>
        /// Entering the view clears the left flag and runs a deferred recalculation, except while
        /// optimizing, when both the pending recalculation and re-enabling undo wait until a later
        /// enter.
        /// </summary>
        public void View_Enter() {
            this.isViewLeft = false;
            if (this.isOptimizing) {
                return;
            }
            if (this.isRecalculationPending) {
                this.isRecalculationPending = false;
                this.CalculateStrategy(true);
            }
            this.EnableUndoRedo();
        }
        
        /// <summary>
        /// Leaving the view makes data events defer their recalculation and turns off undo/redo for
        /// this strategy.
        /// </summary>
        public void View_Leave() {
            this.isViewLeft = true;
            this.DisableUndoRedo();
        }
        
        /// <summary>
        /// Tears the page down: detaches every handler from SetView, stops a running optimization
        /// and reports the strategy ready again, then writes the page's optimizer settings and
        /// acceptance criteria into the stored profile.
        /// </summary>
        public void View_Closing() {
            this.backtestManager.StrategyBacktested -= new EventHandler<StrategyBacktestEventArgs>(this.BacktestManager_StrategyBacktested);
            this.dataHolder.DataFileLoaded -= new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileLoaded);
            this.dataHolder.DataFileReloaded -= new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileReloaded);
            this.dataHolder.IntrabarDataSetLoaded -= new EventHandler<DataIdEventArgs>(this.DataHolder_IntrabarDataSetLoaded);
            this.dataHolder.TickDataLoaded -= new EventHandler<DataIdEventArgs>(this.DataHolder_TickDataLoaded);
            this.dataHolder.DataFileNotLoaded -= new EventHandler<DataIdEventArgs>(this.DataHolder_DataFileNotLoaded);
            this.dataHolder.DataPropertiesChange -= new EventHandler<DataIdEventArgs>(this.DataHolder_DataPropertiesChange);
            this.eventAggregator.StrategyRenamed -= new EventHandler<StrategyRenamedEventArgs>(this.EventAggregator_StrategyRenamed);
            this.eventAggregator.RecalculateStrategyClicked -= new EventHandler(this.EventAggregator_RecalculateStrategyClicked);
            this.eventAggregator.UndoClicked -= new EventHandler(this.EventAggregator_UndoClicked);
            this.eventAggregator.RedoClicked -= new EventHandler(this.EventAggregator_RedoClicked);
            this.optimizerService.CalculationsChanged -= new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CalculationsChanged);
            this.optimizerService.CollectedChanged -= new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CollectedChanged);
            this.optimizerService.StrategyOptimized -= new EventHandler<StrategyBacktestEventArgs>(this.OptimizerService_StrategyOptimized);
            this.optimizerService.OptimizerReady -= new EventHandler<EventArgs>(this.OptimizerService_OptimizerReady);
            this.profileManager.ProfileChanged -= new EventHandler<ProfileChangedEventArgs>(this.ProfileManager_ProfileChanged);
            if (this.isOptimizing) {
                this.optimizerService.Stop();
                StrategyBusyEventArgs e = new StrategyBusyEventArgs(this.strategy.StrategyName, BusyStatus.Ready);
                this.eventAggregator.OnStrategyBusyChanged(e);
            }
            // The profile is fetched fresh and only the two settings objects are replaced, so
            // other profile changes made elsewhere are kept.
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            iprofile.OptimizerSettings = this.profile.OptimizerSettings.GetClone();
            iprofile.AcceptanceCriteria = this.profile.AcceptanceCriteria.GetClone();
            this.profileManager.ChangeProfile(iprofile);
            this.SetCollectionName();
            string historyName = this.strategy.StrategyName;
            this.undoManager.DisableUndoRedo(historyName);
        }
        
        public void NavigateToAcceptanceCriteria() {
            this.pageFactory.NavigateToPage("Acceptance Criteria", "Control Panel", this.strategy.TradeContext.ProfileName);
        }
        
        /// <summary>
        /// The dialog gets a clone of the working settings, so edits reach the profile only through
        /// the SettingsDialog callbacks.
        /// </summary>
        public void BtnSettings_Clicked() {
            this.optimizerPage.IsReportChanges = false;
            this.optimizerPage.SetOptimizerSettings(this.profile.OptimizerSettings.GetClone());
            this.optimizerPage.ShowSettingsDialog();
            this.optimizerPage.IsReportChanges = true;
        }
        
        public void OptimizerOption_OptionChanged() {
            this.UpdateStartStopError();
        }
        
        /// <summary>
        /// Applies a select-all, select-none or random selection and records the choice so
        /// SelectLastOptions can repeat it when options are rebuilt.
        /// </summary>
        public void SelectOptions_Click(OptimizerSelectParams status) {
            switch (status) {
                case OptimizerSelectParams.All:
                    this.optimizerPage.SelectAllOptions();
                    break;
                case OptimizerSelectParams.None:
                    this.optimizerPage.SelectNoneOptions();
                    break;
                case OptimizerSelectParams.Random:
                    this.optimizerPage.SelectRandomOptions();
                    break;
            }
            this.profile.OptimizerSettings.LastSelectParams = status;
        }
        
        public void UpdateDynamicInfo(string info) {
            this.eventAggregator.OnDynamicInfoUpdate(new DynamicInfoEventArgs(info));
        }
        
        /// <summary>
        /// The new percent is kept in the working profile and saved on closing; the start check is
        /// rerun because it depends on the bars left in-sample.
        /// </summary>
        public void OOSPercent_Changed(int oosPercent) {
            this.profile.OptimizerSettings.OOSPercent = oosPercent;
            this.UpdateStartStopError();
        }
        
        /// <summary>
        /// Dialog edits go only into the working profile; SettingsDialog_AcceptClicked writes them
        /// through the profile manager and SettingsDialog_CancelClicked reverts them.
        /// </summary>
        public void SettingsDialog_OptionChanged(OptimizerSettings optimizerSettings) {
            this.profile.OptimizerSettings = optimizerSettings.GetClone();
        }
        
        public void SettingsDialog_AcceptClicked(OptimizerSettings optimizerSettings) {
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            iprofile.OptimizerSettings = optimizerSettings.GetClone();
            this.profileManager.ChangeProfile(iprofile);
            this.optimizerPage.CloseOptionsDialogs();
        }
        
        /// <summary>
        /// Cancel restores the working settings from the stored profile, undoing any edits made
        /// through SettingsDialog_OptionChanged.
        /// </summary>
        public void SettingsDialog_CancelClicked() {
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            this.profile.OptimizerSettings = iprofile.OptimizerSettings.GetClone();
            this.optimizerPage.CloseOptionsDialogs();
        }
        
        /// <summary>
        /// Reset applies default settings to the working profile, the open dialog and the stored
        /// profile together.
        /// </summary>
        public void SettingsDialog_ResetClicked() {
            this.profile.OptimizerSettings = new OptimizerSettings();
            this.optimizerPage.IsReportChanges = false;
            this.optimizerPage.SetOptimizerSettings(this.profile.OptimizerSettings.GetClone());
            this.optimizerPage.IsReportChanges = true;
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            iprofile.OptimizerSettings = this.profile.OptimizerSettings.GetClone();
            this.profileManager.ChangeProfile(iprofile);
        }
        
        /// <summary>
        /// Builds a clone of the option whose min and max spinners sit delta steps either side of
        /// the current value, clamped to the option's range and rounded to its decimal places. With
        /// value 50, step 2, delta 5 and range 5 to 100, min is max(50 - 10, 5) = 40 and max is
        /// min(50 + 10, 100) = 60; with value 8 the min is clamped up to 5.
        /// </summary>
        public IOptimizerOption SetOptionMinMaxValues(int delta, IOptimizerOption option) {
            int point = option.Point;
            decimal value = (decimal)option.CurrentValue;
            decimal minimum = (decimal)option.Minimum;
            decimal maximum = (decimal)option.Maximum;
            decimal step = option.NudStep.Value;
            decimal minValue = System.Math.Round(System.Math.Max(value - (delta * step), minimum), point);
            decimal maxValue = System.Math.Round(System.Math.Min(value + (delta * step), maximum), point);
            // The spinner dtos are cloned before their values change, so the option passed in
            // keeps its own spinners.
            NudDto nudMinimum = option.NudMinimum.Clone();
            nudMinimum.Value = minValue;
            NudDto nudMaximum = option.NudMaximum.Clone();
            nudMaximum.Value = maxValue;
            IOptimizerOption result = option.Clone();
            result.NudMinimum = nudMinimum;
            result.NudMaximum = nudMaximum;
            return result;
        }
        
        /// <summary>
        /// Returns to the strategy as it was when the page opened or the last undo/redo state was
        /// applied, then stores it, records it in undo history, marks it dirty and recalculates it.
        /// </summary>
        public void ResetStrategy_Clicked() {
            this.optimizerPage.ResetEnabled = false;
            this.bestStrategy = null;
            this.strategy = this.initialStrategy.ShallowCopy();
            this.StoreStrategy();
            this.PushUndo();
            this.EnableUndoRedo();
            this.SetIsDirtyStatus();
            this.CalculateStrategy(true);
        }
        
        /// <summary>
        /// Stop only disables the button and asks the service to stop; the page is re-enabled when
        /// the service raises OptimizerReady.
        /// </summary>
        public void ControlStrip_StartStopClick(StartStopStatus status) {
            if (status == StartStopStatus.Start) {
                this.StartOptimizer();
                return;
            }
            this.optimizerPage.SetStartStopButtonEnable(false);
            this.optimizerService.Stop();
        }
        
        /// <summary>
        /// Resets the run counters, locks the page and reports the strategy busy before the service
        /// starts, so nothing can change the strategy or its options during the run.
        /// </summary>
        private void StartOptimizer() {
            this.isOptimizing = true;
            this.bestStrategy = null;
            this.strategiesCount = 0;
            this.lastProgress = 0;
            this.outOfSampleBar = 0;
            this.DisableUndoRedo();
            this.SetCollectionName();
            this.optimizerPage.UpdateProgress(0);
            this.optimizerPage.UpdateCalculations(0);
            this.optimizerPage.UpdateStrategies(0);
            this.optimizerPage.UpdateCollected(0);
            this.optimizerPage.ResetEnabled = false;
            this.optimizerPage.CollectionNameEnabled = false;
            this.optimizerPage.DisableSideBar(BusyStatus.Optimizing);
            this.optimizerPage.DisableOptionPanels();
            this.optimizerPage.DisableOptionsAndButtons();
            this.eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(this.strategy.StrategyName, BusyStatus.Optimizing));
            // Parameters are read from the page before the data is fetched, so the run uses the
            // selection in place at Start.
            OptimizerParam[] optimizerParams = this.optimizerPage.GetOptimizerParams();
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.TradeContext.ProfileName);
            // The latest acceptance criteria from the stored profile are taken for this run.
            this.profile.AcceptanceCriteria = iprofile.AcceptanceCriteria.GetClone();
            DataId dataId = this.strategy.TradeContext.DataId;
            IIntrabarDataSet intrabarData = this.dataHolder.GetIntrabarData(dataId);
            ITickDataSet tickData = this.dataHolder.GetTickData(dataId);
            IDataSet data;
            // With an out-of-sample percent set, only the leading bars are optimized. For 1000
            // bars at 30 percent, outOfSampleBar is 1000 * 70 / 100 = 700 and bars 0 to 700 are
            // used; the integer division rounds down, so 999 bars at 15 percent give 849.
            if (this.optimizerPage.OOSPercent > 0) {
                int bars = this.dataHolder.DataBars(dataId);
                this.outOfSampleBar = (bars * (100 - this.optimizerPage.OOSPercent)) / 100;
                data = this.dataHolder.GetData(dataId, 0, this.outOfSampleBar);
                // The strategy is backtested once on the in-sample range so the page shows its
                // starting results on the same data the optimizer will use.
                this.optimizerPage.UpdateInputParameters(this.statsBuilder.GetInputParameters(this.strategy.StrategyName, data));
                BacktestObject backtestObject = this.backtestManager.CalculateStrategy(this.strategy, this.profile.GetClone(), data, intrabarData, tickData);
                this.backtestManager.CalculateStats(backtestObject);
                this.ShowBacktestResults(backtestObject);
            }
            else {
                data = this.dataHolder.GetData(dataId);
            }
            this.optimizerService.DataSet = data;
            this.optimizerService.IntrabarDataSet = intrabarData;
            this.optimizerService.TickDataSet = tickData;
            this.optimizerService.CollectionId = this.optimizerPage.CollectionId;
            // The service gets the profile through GetClone, and the strategy through ShallowCopy,
            // not the presenter's own fields.
            this.optimizerService.Profile = this.profile.GetClone();
            this.optimizerService.Start(optimizerParams, this.strategy.ShallowCopy());
        }
        
        /// <summary>
        /// Sets the reason Start cannot be used, or an empty string when all checks pass. Checks
        /// run in order and the first failure wins: missing data, too few in-sample bars for the
        /// data source, no checked parameter, then a strategy without a stats buffer.
        /// </summary>
        private void UpdateStartStopError() {
            if (this.wantedData.Count > 0) {
                this.optimizerPage.StartStopError = this.translationManager.T("Interface", "Data files wanted. Change market or provide files.");
                return;
            }
            if (this.optimizerPage.OOSPercent > 0) {
                // Same in-sample bar count as StartOptimizer, compared against the data source's
                // minimum.
                int bars = (this.dataHolder.DataBars(this.strategy.TradeContext.DataId) * (100 - this.optimizerPage.OOSPercent)) / 100;
                IDataSource idataSource = this.dataSourceManager.GetDataSource(this.strategy.DataSourceName);
                if (bars < idataSource.MinimumBars) {
                    this.optimizerPage.StartStopError = this.translationManager.T("Interface", "There is no enough bars. Reduce OOS percent.");
                    return;
                }
            }
            string message = this.optimizerPage.GetOptimizerParams().Any(optimizerParam => optimizerParam.OptionChecked) ? string.Empty : this.translationManager.T("Interface", "There are no checked parameters");
            // The not-calculated message is only used when at least one parameter is checked, so
            // the no-checked-parameters message takes precedence.
            if ((this.backtestManager.GetStatsBuffer(this.strategy.StrategyName) == null) && string.IsNullOrEmpty(message)) {
                message = this.translationManager.T("Interface", "The strategy is not calculated.");
            }
            this.optimizerPage.StartStopError = message;
        }
        
        /// <summary>
        /// A default collection name is generated only when the page has none, so a name the user
        /// typed is kept; the result is always registered for this strategy.
        /// </summary>
        private void SetCollectionName() {
            if (string.IsNullOrEmpty(this.optimizerPage.CollectionId)) {
                string text = this.collectionsManager.GetDefaultName(this.strategy.DataSourceName, this.strategy.Symbol, this.strategy.Period);
                this.optimizerPage.CollectionId = this.collectionsManager.GetCollectionName(this.strategy.StrategyName, text);
            }
            this.collectionsManager.SetCollectionName(this.strategy.StrategyName, this.optimizerPage.CollectionId);
        }
        
        private void CalculateInitialStrategy() {
            this.CalculateStrategy(true);
        }
        
        private void StoreStrategy() {
            this.strategyHolder.SetStrategy(this.strategy);
        }
        
        /// <summary>
        /// Starts a background backtest of the working strategy unless some of its data is missing,
        /// in which case the charts are cleared. resetSlots marks every indicator slot uncalculated
        /// so all are computed again.
        /// </summary>
        private void CalculateStrategy(bool resetSlots) {
            if (!this.IsDataAvailable()) {
                this.ShowStrategyNotCalculated();
                return;
            }
            if (resetSlots) {
                foreach (IIndicatorSlot slot in this.strategy.Slot) {
                    slot.IsCalculated = false;
                }
            }
            this.SetUsePreviousBarValue();
            // Each request gets a new id; BacktestManager_StrategyBacktested drops any result
            // whose id no longer matches, so only the latest request is shown.
            this.backtestId = this.backtestManager.GetBacktestId();
            this.strategy.BacktestId = this.backtestId;
            // The worker receives the result of Clone(), not the presenter's working strategy.
            this.backtestManager.StartBacktestWorker(this.strategy.Clone());
        }
        
        /// <summary>
        /// Rebuilds wantedData from the strategy's used data ids and asks the data holder for each
        /// missing one. Returns false while any is missing; the warning and input parameters are
        /// shown only if at least one missing id is not a cache record.
        /// </summary>
        private bool IsDataAvailable() {
            this.wantedData.Clear();
            // Iterates over an array built from UsedDataId.
            foreach (DataId usedDataId in this.strategy.UsedDataId.ToArray()) {
                if (!this.dataHolder.IsData(usedDataId)) {
                    this.wantedData.Add(usedDataId);
                }
            }
            if (this.wantedData.Count > 0) {
                foreach (DataId wantedDataId in this.wantedData) {
                    this.dataHolder.GetData(wantedDataId);
                }
                // When every missing id is a cache record no warning is shown here; the load
                // events report the outcome later.
                if (this.wantedData.All(this.IsCacheRecord)) {
                    return false;
                }
                this.ShowWantedData(InfoRecordFlag.Warning);
                this.optimizerPage.UpdateInputParameters(this.statsBuilder.GetInputParameters(this.strategy.StrategyName));
                return false;
            }
            this.optimizerPage.UpdateInputParameters(this.statsBuilder.GetInputParameters(this.strategy.StrategyName));
            DataId dataId = this.strategy.TradeContext.DataId;
            // With autoscan on in the strategy's profile, intrabar data for the trade data id is
            // requested before the backtest.
            if (this.profileManager.GetProfile(this.strategy.ProfileName).Autoscan) {
                this.dataHolder.AskForIntrabarData(dataId);
            }
            return true;
        }
        
        /// <summary>
        /// Shows one warning row per missing data id, with the id's semicolons replaced by spaces.
        /// </summary>
        private void ShowWantedData(InfoRecordFlag flag) {
            this.optimizerPage.UpdateAccountStatistics(this.wantedData.Select(dataId => new InfoRecord {
                Name = "Wanted data",
                Value = dataId.ToString().Replace(';', ' '),
                Flag = flag
            }).ToArray());
        }
        
        /// <summary>
        /// The strategy is stored only when SetUsePreviousBarValue reports a change.
        /// </summary>
        private void SetUsePreviousBarValue() {
            if (!this.strategy.SetUsePreviousBarValue()) {
                return;
            }
            this.StoreStrategy();
        }
        
        /// <summary>
        /// Takes the changed profile but keeps the page's own optimizer settings, then marks a
        /// recalculation pending for the next View_Enter. Changes to other profiles are ignored.
        /// </summary>
        private void ProfileManager_ProfileChanged(object sender, ProfileChangedEventArgs e) {
            if (this.strategy.ProfileName != e.ProfileName) {
                return;
            }
            IProfile iprofile = this.profileManager.GetProfile(this.strategy.ProfileName);
            iprofile.OptimizerSettings = this.profile.OptimizerSettings.GetClone();
            this.profile = iprofile;
            this.isRecalculationPending = true;
        }
        
        /// <summary>
        /// Accepts only results for this strategy and for the latest backtest id, so results of
        /// superseded or other strategies' backtests are never shown.
        /// </summary>
        private void BacktestManager_StrategyBacktested(object sender, StrategyBacktestEventArgs e) {
            if (e.BacktestObject.StrategyName != this.strategy.StrategyName) {
                return;
            }
            if (e.BacktestObject.Backtester.Strategy.BacktestId != this.backtestId) {
                return;
            }
            BacktestObject backtestObject = e.BacktestObject;
            this.ShowBacktestResults(backtestObject);
            // The accepted result is handed to the backtest manager, and the calculated event is
            // raised for this strategy name.
            this.backtestManager.SetBacktestObject(backtestObject);
            this.backtestManager.OnStrategyCalculated(new StrategyCalculatedEventArgs(this.strategy.StrategyName));
            this.UpdateStartStopError();
        }
        
        /// <summary>
        /// Handles each result reported by the optimizer. The result is renamed to the page's
        /// strategy name, a result whose hash equals the current best is skipped, and otherwise it
        /// becomes the best candidate, is shown and counted.
        /// </summary>
        private void OptimizerService_StrategyOptimized(object sender, StrategyBacktestEventArgs e) {
            IStrategy optimizedStrategy = e.BacktestObject.Backtester.Strategy;
            optimizedStrategy.StrategyName = this.strategy.StrategyName;
            if (((object)this.bestStrategy != null) && (this.bestStrategy.StrategyHash == optimizedStrategy.StrategyHash)) {
                return;
            }
            BacktestObject backtestObject = e.BacktestObject;
            this.backtestManager.CalculateStats(backtestObject);
            this.bestStrategy = backtestObject.Backtester.Strategy.ShallowCopy();
            this.strategiesCount = this.strategiesCount + 1;
            this.ShowBacktestResults(backtestObject);
            this.optimizerPage.UpdateStrategies(this.strategiesCount);
        }
        
        /// <summary>
        /// Progress holds the calculation count, shown every time; Progress1 is passed to the
        /// progress display only when it differs from the last value shown.
        /// </summary>
        private void OptimizerService_CalculationsChanged(object sender, ProgressNumberEventArgs e) {
            int calculations = e.Progress;
            int progress = e.Progress1;
            this.optimizerPage.UpdateCalculations(calculations);
            if (this.lastProgress != progress) {
                this.lastProgress = progress;
                this.optimizerPage.UpdateProgress(progress);
            }
        }
        
        private void OptimizerService_CollectedChanged(object sender, ProgressNumberEventArgs e) {
            this.optimizerPage.UpdateCollected(e.Progress);
        }
        
        /// <summary>
        /// Ends a run. A best candidate replaces the working strategy and is stored, recalculated,
        /// pushed to undo history and marked dirty; without one, an out-of-sample run is
        /// recalculated so the in-sample backtest shown at start is replaced. The page is then
        /// unlocked and the strategy reported ready.
        /// </summary>
        private void OptimizerService_OptimizerReady(object sender, EventArgs e) {
            if ((object)this.bestStrategy != null) {
                this.strategy = this.bestStrategy.ShallowCopy();
                this.StoreStrategy();
                this.bestStrategy = null;
                this.CalculateStrategy(true);
                this.PushUndo();
                this.SetIsDirtyStatus();
            }
            else if (this.optimizerPage.OOSPercent > 0) {
                this.CalculateStrategy(true);
            }
            this.isOptimizing = false;
            this.optimizerPage.CollectionNameEnabled = true;
            this.optimizerPage.EnableSideBar();
            this.optimizerPage.EnableOptionPanels();
            this.optimizerPage.EnableOptionsAndButtons();
            this.EnableUndoRedo();
            // Reset is enabled only when the resulting strategy's hash differs from the initial
            // one.
            this.optimizerPage.ResetEnabled = (this.strategy.StrategyHash != this.initialStrategy.StrategyHash);
            this.eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(this.strategy.StrategyName, BusyStatus.Ready));
            this.optimizerPage.SetStartStopButton(StartStopStatus.Stop);
            this.optimizerPage.SetStartStopButtonEnable(true);
        }
        
        /// <summary>
        /// Shows a backtest on the page, marking the out-of-sample split on the balance chart with
        /// the current outOfSampleBar.
        /// </summary>
        private void ShowBacktestResults(BacktestObject backtestObject) {
            IDataSet dataSet = backtestObject.Backtester.DataSet;
            IProfile profile = backtestObject.Backtester.Profile;
            IStatsBuffer statsBuffer = backtestObject.StatsBuffer;
            backtestObject.BalanceChartDto.OutOfSampleBar = this.outOfSampleBar;
            this.ShowOptimizerParamsValues(backtestObject.Backtester.Strategy);
            this.optimizerPage.UpdateAccountStatistics(backtestObject.AccountStatsInfoRecords);
            this.optimizerPage.UpdateBalanceChart(backtestObject.BalanceChartDto, dataSet, profile);
            this.optimizerPage.UpdateIndicatorChart(dataSet, statsBuffer);
        }
        
        /// <summary>
        /// Lists parameter values in the same order as the option panels are built: stop loss, take
        /// profit, break even, then each slot's enabled numeric parameters by index. The view
        /// matches values by position, so both orders must stay in step.
        /// </summary>
        private void ShowOptimizerParamsValues(IStrategy shownStrategy) {
            List<OptimizerParam> list = new List<OptimizerParam>();
            if (shownStrategy.UsePermanentSL) {
                list.Add(new OptimizerParam {
                    Value = shownStrategy.PermanentSL
                });
            }
            if (shownStrategy.UsePermanentTP) {
                list.Add(new OptimizerParam {
                    Value = shownStrategy.PermanentTP
                });
            }
            if (shownStrategy.UseBreakEven) {
                list.Add(new OptimizerParam {
                    Value = shownStrategy.BreakEven
                });
            }
            foreach (IIndicatorSlot indicatorSlot in shownStrategy.Slot) {
                // Each slot is read at numeric parameter indexes 0 to 5, the same range as
                // SetInitialIndicatorsParameters.
                for (int param = 0; param < 6; param++) {
                    NumericParam numericParam = indicatorSlot.IndParam.NumParam[param];
                    if (numericParam.Enabled) {
                        list.Add(new OptimizerParam {
                            Value = numericParam.Value
                        });
                    }
                }
            }
            this.optimizerPage.UpdateOptimizerParamsValues(list.ToArray());
        }
        
        /// <summary>
        /// Removes the loaded id from wantedData. While others are still missing, the warning is
        /// refreshed only if any of them is not a cache record; once none remain, the start check
        /// is rerun and the strategy recalculated if it uses the loaded id.
        /// </summary>
        private void DataHolder_DataFileLoaded(object sender, DataIdEventArgs e) {
            DataId dataId = e.DataId;
            if (this.wantedData.Contains(dataId)) {
                this.wantedData.Remove(dataId);
            }
            if (this.wantedData.Count > 0) {
                if (this.wantedData.Any(this.IsNotCacheRecord)) {
                    this.ShowWantedData(InfoRecordFlag.Warning);
                }
                return;
            }
            this.UpdateStartStopError();
            if (this.strategy.UsedDataId.Contains(dataId)) {
                this.RequestRecalculation();
            }
        }
        
        /// <summary>
        /// Reloads of data the strategy uses trigger a recalculation, unless data is still missing.
        /// </summary>
        private void DataHolder_DataFileReloaded(object sender, DataIdEventArgs e) {
            if (this.wantedData.Count > 0) {
                return;
            }
            if (this.strategy.UsedDataId.Contains(e.DataId)) {
                this.RequestRecalculation();
            }
        }
        
        /// <summary>
        /// A property change on data the strategy uses triggers a recalculation, unless data is
        /// still missing.
        /// </summary>
        private void DataHolder_DataPropertiesChange(object sender, DataIdEventArgs e) {
            if (this.wantedData.Count > 0) {
                return;
            }
            if (this.strategy.UsedDataId.Contains(e.DataId)) {
                this.RequestRecalculation();
            }
        }
        
        /// <summary>
        /// Only failures for ids in wantedData matter; the page then shows the warning, the input
        /// parameters and the cleared charts.
        /// </summary>
        private void DataHolder_DataFileNotLoaded(object sender, DataIdEventArgs e) {
            DataId dataId = e.DataId;
            if (!this.wantedData.Contains(dataId)) {
                return;
            }
            this.ShowWantedData(InfoRecordFlag.Warning);
            this.optimizerPage.UpdateInputParameters(this.statsBuilder.GetInputParameters(this.strategy.StrategyName));
            this.ShowStrategyNotCalculated();
        }
        
        /// <summary>
        /// Clears both charts, raises the not-calculated event for this strategy and refreshes the
        /// start check, which then reports missing data or the missing calculation.
        /// </summary>
        private void ShowStrategyNotCalculated() {
            this.optimizerPage.UpdateBalanceChart(null, null, null);
            this.optimizerPage.UpdateIndicatorChart(null, null);
            this.backtestManager.OnStrategyNotCalculated(new StrategyCalculatedEventArgs(this.strategy.StrategyName));
            this.UpdateStartStopError();
        }
        
        /// <summary>
        /// Intrabar data affects only the trade data id, so loads for any other id are ignored.
        /// </summary>
        private void DataHolder_IntrabarDataSetLoaded(object sender, DataIdEventArgs e) {
            DataId dataId = e.DataId;
            if (dataId.Equal(this.strategy.TradeContext.DataId)) {
                this.RequestRecalculation();
            }
        }
        
        /// <summary>
        /// Tick data affects only the trade data id, so loads for any other id are ignored.
        /// </summary>
        private void DataHolder_TickDataLoaded(object sender, DataIdEventArgs e) {
            DataId dataId = e.DataId;
            if (dataId.Equal(this.strategy.TradeContext.DataId)) {
                this.RequestRecalculation();
            }
        }
        
        /// <summary>
        /// Recalculates now, or, when the view has been left, leaves a pending flag for View_Enter
        /// to pick up.
        /// </summary>
        private void RequestRecalculation() {
            if (this.isViewLeft) {
                this.isRecalculationPending = true;
                return;
            }
            this.CalculateStrategy(true);
        }
        
        /// <summary>
        /// Follows a rename of this strategy: the strategy is fetched under its new name and
        /// recorded in undo history, and its meta is copied into the best and initial strategies so
        /// later adoption or reset keeps the new name.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e) {
            if (this.strategy.StrategyName != e.OldName) {
                return;
            }
            this.strategy = this.strategyHolder.GetStrategyShallowCopy(e.NewName);
            this.optimizerPage.StrategyName = this.strategy.StrategyName;
            this.PushUndo();
            if ((object)this.bestStrategy != null) {
                this.bestStrategy.StrategyMeta = this.strategy.StrategyMeta.Clone();
            }
            this.initialStrategy.StrategyMeta = this.strategy.StrategyMeta.Clone();
            if (!this.isOptimizing) {
                this.CalculateStrategy(true);
            }
        }
        
        /// <summary>
        /// Acts only when this page's strategy is the active one, and never during a run.
        /// </summary>
        private void EventAggregator_RecalculateStrategyClicked(object sender, EventArgs e) {
            if (this.strategyHolder.ActiveStrategyName != this.strategy.StrategyName) {
                return;
            }
            if (!this.isOptimizing) {
                this.CalculateStrategy(true);
            }
        }
        
        /// <summary>
        /// Undo and redo act only when this page's strategy is the active one; a null result from
        /// the undo manager leaves the page unchanged.
        /// </summary>
        private void EventAggregator_UndoClicked(object sender, EventArgs e) {
            if (this.strategyHolder.ActiveStrategyName == this.strategy.StrategyName) {
                this.ApplyHistoryStrategy(this.undoManager.Undo(this.strategy.StrategyName));
            }
        }
        
        private void EventAggregator_RedoClicked(object sender, EventArgs e) {
            if (this.strategyHolder.ActiveStrategyName == this.strategy.StrategyName) {
                this.ApplyHistoryStrategy(this.undoManager.Redo(this.strategy.StrategyName));
            }
        }
        
        private void EnableUndoRedo() {
            this.undoManager.EnableUndoRedo(this.strategy.StrategyName);
        }
        
        private void DisableUndoRedo() {
            this.undoManager.DisableUndoRedo(this.strategy.StrategyName);
        }
        
        private void PushUndo() {
            this.undoManager.Push(this.strategy);
        }
        
        /// <summary>
        /// Applies a strategy from undo history as the new working and initial strategy, drops any
        /// best candidate, rebuilds the option panels with reporting off, then recalculates, marks
        /// it dirty and raises the document status change.
        /// </summary>
        private void ApplyHistoryStrategy(IStrategy historyStrategy) {
            if ((object)historyStrategy == null) {
                return;
            }
            this.optimizerPage.IsReportChanges = false;
            this.strategy = historyStrategy.ShallowCopy();
            this.initialStrategy = historyStrategy.ShallowCopy();
            this.bestStrategy = null;
            this.optimizerPage.ResetEnabled = false;
            this.StoreStrategy();
            this.optimizerPage.ClearOptimizerParameters();
            this.SetInitialProtectionParameters();
            this.SetInitialIndicatorsParameters();
            this.SelectLastOptions();
            this.optimizerPage.IsReportChanges = true;
            this.CalculateStrategy(true);
            this.SetIsDirtyStatus();
            DocStatusChangedEventArgs e = new DocStatusChangedEventArgs(this.strategy.StrategyName, this.strategy.DocStatus.Clone());
            this.strategyHolder.OnDocStatusChanged(e);
        }
        
        private void SetIsDirtyStatus() {
            this.strategyHolder.SetIsDirtyStatus(this.strategy.StrategyName);
        }
        
        /// <summary>
        /// Builds options for the stop loss, take profit and break even that are in use, grouped
        /// under one protection heading shown only if at least one is in use. The step is 10 for
        /// five-digit data or when no data is loaded, and 1 otherwise; the spinners start 10 steps
        /// either side, so a stop loss of 300 spans 200 to 400 with step 10, or 290 to 310 with
        /// step 1.
        /// </summary>
        private void SetInitialProtectionParameters() {
            OptimizerParameterDto optimizerParameterDto = null;
            OptimizerParameterDto optimizerParameterDto2 = null;
            OptimizerParameterDto optimizerParameterDto3 = null;
            IDataSet idataSet = this.dataHolder.GetData(this.strategy.TradeContext.DataId);
            // A null data set gives the five-digit step of 10.
            int step = ((idataSet == null) || idataSet.Properties.IsFiveDigits) ? 10 : 1;
            if (this.strategy.UsePermanentSL) {
                optimizerParameterDto = new OptimizerParameterDto {
                    ParameterType = OptimizerParameterType.PermanentSL,
                    SlotNumber = -1,
                    ParameterName = "Stop Loss",
                    InitialValueText = this.strategy.PermanentSL.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    CurrentValueText = this.strategy.PermanentSL.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    InitialValue = this.strategy.PermanentSL,
                    CurrentValue = this.strategy.PermanentSL,
                    Point = 0,
                    Minimum = 5,
                    Maximum = 100000,
                    NudMinimum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.PermanentSL - (10 * step))
                    },
                    NudMaximum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.PermanentSL + (10 * step))
                    },
                    NudStep = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 1M,
                        Maximum = 10000M,
                        Value = step
                    }
                };
            }
            if (this.strategy.UsePermanentTP) {
                optimizerParameterDto2 = new OptimizerParameterDto {
                    ParameterType = OptimizerParameterType.PermanentTP,
                    SlotNumber = -1,
                    ParameterName = "Take Profit",
                    InitialValueText = this.strategy.PermanentTP.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    CurrentValueText = this.strategy.PermanentTP.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    InitialValue = this.strategy.PermanentTP,
                    CurrentValue = this.strategy.PermanentTP,
                    Point = 0,
                    Minimum = 5,
                    Maximum = 100000,
                    NudMinimum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.PermanentTP - (10 * step))
                    },
                    NudMaximum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.PermanentTP + (10 * step))
                    },
                    NudStep = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 1M,
                        Maximum = 10000M,
                        Value = step
                    }
                };
            }
            if (this.strategy.UseBreakEven) {
                optimizerParameterDto3 = new OptimizerParameterDto {
                    ParameterType = OptimizerParameterType.BreakEven,
                    SlotNumber = -1,
                    ParameterName = "Break Even",
                    InitialValueText = this.strategy.BreakEven.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    CurrentValueText = this.strategy.BreakEven.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    InitialValue = this.strategy.BreakEven,
                    CurrentValue = this.strategy.BreakEven,
                    Point = 0,
                    Minimum = 5,
                    Maximum = 100000,
                    NudMinimum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.BreakEven - (10 * step))
                    },
                    NudMaximum = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 5M,
                        Maximum = 100000M,
                        Value = (this.strategy.BreakEven + (10 * step))
                    },
                    NudStep = new NudDto {
                        DecimalPlaces = 0,
                        Increment = 1M,
                        Minimum = 1M,
                        Maximum = 10000M,
                        Value = step
                    }
                };
            }
            // The group heading is set before its options, so they are placed under it.
            if (((optimizerParameterDto != null) || (optimizerParameterDto2 != null)) || (optimizerParameterDto3 != null)) {
                this.optimizerPage.SetOptionsGroup("Protection");
            }
            if (optimizerParameterDto != null) {
                this.optimizerPage.SetOptionParam(optimizerParameterDto);
            }
            if (optimizerParameterDto2 != null) {
                this.optimizerPage.SetOptionParam(optimizerParameterDto2);
            }
            if (optimizerParameterDto3 != null) {
                this.optimizerPage.SetOptionParam(optimizerParameterDto3);
            }
        }
        
        /// <summary>
        /// Builds one option group per slot that has at least one enabled numeric parameter. The
        /// unit is one at the parameter's last decimal place: Point 2 gives 0.01, so a value of 1.5
        /// starts from 1.4 to 1.6 with step 0.01; Point 0 gives a unit of 1.
        /// </summary>
        private void SetInitialIndicatorsParameters() {
            foreach (IIndicatorSlot indicatorSlot in this.strategy.Slot) {
                List<OptimizerParameterDto> list = new List<OptimizerParameterDto>();
                for (int param = 0; param < 6; param++) {
                    NumericParam numericParam = indicatorSlot.IndParam.NumParam[param];
                    if (numericParam.Enabled) {
                        double unit = System.Math.Round(System.Math.Pow(10, -numericParam.Point), numericParam.Point);
                        OptimizerParameterDto optimizerParameterDto = new OptimizerParameterDto {
                            ParameterType = OptimizerParameterType.StrategyParameter,
                            SlotNumber = indicatorSlot.SlotNumber,
                            NumParam = param,
                            ParameterName = numericParam.Caption,
                            InitialValueText = numericParam.ValueToString,
                            CurrentValueText = numericParam.ValueToString,
                            InitialValue = numericParam.Value,
                            CurrentValue = numericParam.Value,
                            Point = numericParam.Point,
                            Minimum = numericParam.Min,
                            Maximum = numericParam.Max,
                            NudMinimum = new NudDto {
                                DecimalPlaces = numericParam.Point,
                                Increment = ((decimal)(unit)),
                                Minimum = ((decimal)(numericParam.Min)),
                                Maximum = ((decimal)(numericParam.Max)),
                                Value = ((decimal)((numericParam.Value - (10 * unit))))
                            },
                            NudMaximum = new NudDto {
                                DecimalPlaces = numericParam.Point,
                                Increment = ((decimal)(unit)),
                                Minimum = ((decimal)(numericParam.Min)),
                                Maximum = ((decimal)(numericParam.Max)),
                                Value = ((decimal)((numericParam.Value + (10 * unit))))
                            },
                            NudStep = new NudDto {
                                DecimalPlaces = numericParam.Point,
                                Increment = ((decimal)(unit)),
                                Minimum = ((decimal)(unit)),
                                Maximum = ((decimal)(System.Math.Max(unit, System.Math.Abs((numericParam.Max - numericParam.Min))))),
                                Value = ((decimal)(unit))
                            }
                        };
                        list.Add(optimizerParameterDto);
                    }
                }
                // Slots with no enabled parameter get no group heading.
                if (list.Count > 0) {
                    this.optimizerPage.SetOptionsGroup(indicatorSlot.IndicatorName);
                    foreach (OptimizerParameterDto current in list) {
                        this.optimizerPage.SetOptionParam(current);
                    }
                }
            }
        }
        
        /// <summary>
        /// Repeats the selection stored in the profile, then refreshes the start check because the
        /// set of checked parameters may have changed.
        /// </summary>
        private void SelectLastOptions() {
            OptimizerSelectParams lastSelectParams = this.profile.OptimizerSettings.LastSelectParams;
            this.SelectOptions_Click(lastSelectParams);
            this.UpdateStartStopError();
        }
        
        /// <summary>
        /// Method-group form used by the All and Any checks on wantedData.
        /// </summary>
        private bool IsCacheRecord(DataId dataId) {
            return this.dataHolder.IsCacheRecord(dataId);
        }
        
        private bool IsNotCacheRecord(DataId dataId) {
            return !this.dataHolder.IsCacheRecord(dataId);
        }
    }
}
