/*
 * Runs a batch of strategies through backtests one after another and puts qualifying results into
 * an output collection, optionally optimizing each one. Start applies the overrides, marks the
 * strategies' data busy, queues the data that is not yet held, subscribes to data-holder,
 * backtest-manager and optimizer events, and then begins loading. Data files load one at a time:
 * each loaded or not-loaded event requests the next missing id, and testing begins once the queue
 * is empty. StartTesting skips unsuitable strategies and launches one backtest. Either the
 * backtest-finished path or the optimizer's ready event then advances strategyIndex and calls
 * StartTesting again. When the index reaches the count or a stop is requested, FinishEndTesting
 * unsubscribes everything, releases the data and raises ServiceReady.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    public class MultiTesterService : IMultiTesterService
    {
        #region Fields

        private MultiTesterSettings multiTesterSettings;
        /// <summary>
        /// Copied from the caller's sequence; indexed by strategyIndex and set to null when the run
        /// finishes, so late events are ignored.
        /// </summary>
        private IStrategy[] strategies;
        /// <summary>
        /// Data ids the run needs but the data holder does not yet have; they are requested first
        /// to last, one per load event.
        /// </summary>
        private List<DataId> missingDataIdList;
        /// <summary>
        /// Counts finished backtests and optimizer calculations together, reported through
        /// CalculatedChanged.
        /// </summary>
        private int counter;
        private int collected;
        /// <summary>
        /// Position of the strategy being tested; StartTesting, LogResults and OptimizerReady
        /// advance it.
        /// </summary>
        private int strategyIndex;
        private int strategyCount;
        /// <summary>
        /// Set by Stop; the run only ends at the next EndTesting check or data-load event.
        /// </summary>
        private bool isStopping;
        /// <summary>
        /// Holds the last logged text so OnMessageLogged can drop repeats.
        /// </summary>
        private string lastMessage;

        private readonly IDataHolder dataHolder;
        private readonly IBacktestManager backtestManager;
        private readonly ICollectionsManager collectionsManager;
        private readonly IProfileManager profileManager;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IOptimizerService optimizerService;
        private readonly IStrategyHolder strategyHolder;
        private readonly IEventAggregator eventAggregator;
        private readonly ITranslationManager translationManager;
        

        #endregion Fields
        
        public MultiTesterService(IDataHolder dataHolder,
            IBacktestManager backtestManager,
            ICollectionsManager collectionsManager,
            IProfileManager profileManager,
            IDataSourceManager dataSourceManager,
            IOptimizerService optimizerService,
            IStrategyHolder strategyHolder,
            IEventAggregator eventAggregator,
            ITranslationManager tm)
        {
            this.dataHolder = dataHolder;
            this.backtestManager = backtestManager;
            this.collectionsManager = collectionsManager;
            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.optimizerService = optimizerService;
            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            translationManager = tm;
        }

        #region Properties

        /// <summary>
        /// True from Start until FinishEndTesting; guards Start and Stop and makes the event
        /// handlers ignore events outside a run.
        /// </summary>
        public bool IsWorking { get; private set; }

        #endregion Properties

        #region Public methods

        public void Start(IEnumerable<IStrategy> strategies, MultiTesterSettings testerSettings)
        {
            // A second Start during a run is ignored, not queued.
            if (IsWorking) return;

            IsWorking = true;
            isStopping = false;
            multiTesterSettings = testerSettings;
            missingDataIdList = new List<DataId>();
            this.strategies = strategies.ToArray();
            counter = 0;
            collected = 0;
            strategyIndex = 0;
            strategyCount = this.strategies.Length;
            // Seeded with placeholder text because OnMessageLogged calls Contains on this field,
            // which would fail on null.
            lastMessage = "####";

            // Names are renumbered from 1. BacktestManager_StrategyBacktested matches results to
            // the current strategy by this name.
            for (var i = 0; i < this.strategies.Length; i++)
                this.strategies[i].StrategyName = string.Format(
                    translationManager.T("General", "Strategy No: {0}"),
                    i + 1);

            // Override the strategy if it is necessary.
            foreach (var strategy in this.strategies)
            {
                if (multiTesterSettings.IsOverrideProfile)
                    strategy.ProfileName = multiTesterSettings.Profile;
                if (multiTesterSettings.IsOverrideDataSource)
                    strategy.DataSourceName = multiTesterSettings.DataSource;
                if (multiTesterSettings.IsOverrideSymbol)
                    strategy.Symbol = multiTesterSettings.Symbol;
                if (multiTesterSettings.IsOverridePeriod)
                    strategy.Period = multiTesterSettings.Period;
            }

            // Runs after the overrides, so the data ids are read from the overridden strategies.
            // Each id is marked busy under "Repository" until FinishEndTesting releases it, and
            // duplicates or ids already held are not queued.
            foreach (var strategy in this.strategies)
                foreach (var dataId in strategy.UsedDataId)
                {
                    strategyHolder.SetNoStrategyBusyData("Repository", dataId);

                    if (!missingDataIdList.Contains(dataId) && !dataHolder.IsData(dataId))
                        missingDataIdList.Add(dataId);
                }

            // Every subscription made here is removed in FinishEndTesting, so a later Start does
            // not attach the handlers twice.
            dataHolder.DataFileLoaded += DataHolder_DataFileLoaded;
            dataHolder.DataFileNotLoaded += DataHolder_DataFileNotLoaded;

            backtestManager.StrategyBacktested += BacktestManager_StrategyBacktested;

            optimizerService.CalculationsChanged += new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CalculationsChanged);
            optimizerService.StrategyOptimized += new EventHandler<StrategyBacktestEventArgs>(this.OptimizerService_StrategyOptimized);
            optimizerService.OptimizerReady += new EventHandler<EventArgs>(this.OptimizerService_OptimizerReady);

            // Loading data if necessary
            Load_Datafiles();
        }

        /// <summary>
        /// Does not end the run at once; IsWorking stays true until EndTesting or
        /// UpdateMissingDataIdList sees the flag.
        /// </summary>
        public void Stop()
        {
            if (!IsWorking) return;

            isStopping = true;
            optimizerService.Stop();
        }

        #endregion Public methods

        #region Events

        // Progress of all calculations
        public event EventHandler<ProgressNumberEventArgs> ProgressChanged;

        // Progress of Optimizations
        public event EventHandler<ProgressNumberEventArgs> CalculatedChanged;

        // Collected Strategies Progress changed event
        public event EventHandler<ProgressNumberEventArgs> CollectedChanged;

        // Optimization progress changed
        public event EventHandler<ProgressNumberEventArgs> OptimizationProgressChanged;

        // Progress messages
        public event EventHandler<TextMessageEventArgs> MessageLogged;

        // Ready event
        public event EventHandler<EventArgs> ServiceReady;

        #endregion Events

        #region Private methods

        /// <summary>
        /// Only the first missing id is requested here. UpdateMissingDataIdList requests the rest
        /// as each load event arrives.
        /// </summary>
        private void Load_Datafiles()
        {
            dataHolder.ClearBadDataList();
            
            if (missingDataIdList.Any())
                dataHolder.GetData(missingDataIdList.First());
            else
                StartTesting();
        }

        /// <summary>
        /// EndTesting is checked before strategies[strategyIndex] is read, so the index never goes
        /// past the array. Each skipped strategy advances the progress. For example, with 3
        /// strategies where the first has an unknown profile, the index moves from 0 to 1 and
        /// progress reports 33.
        /// </summary>
        private void StartTesting()
        {
            if (EndTesting())
                return;

            while (!StrategyIsAppropriate(strategies[strategyIndex]))
            {
                Interlocked.Increment(ref strategyIndex);
                OnProgressChanged();

                if (EndTesting())
                    return;
            }

            OnOptimizationProgressChanged(0);

            OnMessageLogged(Environment.NewLine + string.Format(
                translationManager.T("General", "Testing {0}"),
                strategies[strategyIndex].StrategyName));

            backtestManager.StartBacktestWorker(strategies[strategyIndex]);
        }

        /// <summary>
        /// Every check runs, so the log lists all the reasons a strategy is rejected, not just the
        /// first one.
        /// </summary>
        private bool StrategyIsAppropriate(IStrategy strategy)
        {
            var message = new StringBuilder();

            if (!profileManager.ProfilesNames.Contains(strategy.ProfileName))
                message.AppendLine("There is no profile named: " + strategy.ProfileName);

            if (!dataSourceManager.DataSourceNames.Contains(strategy.DataSourceName))
                message.AppendLine("There is no Data Source named: " + strategy.DataSourceName);

            if (!dataSourceManager.IsSymbol(strategy.DataSourceName, strategy.Symbol))
                message.AppendLine(strategy.DataSourceName + " Data Source does not contain " + strategy.Symbol);

            if (!strategy.UsedDataId.All(dataId => dataHolder.IsData(dataId)))
                message.AppendLine("There are missing data files.");

            if (message.Length == 0)
                return true;

            OnMessageLogged(Environment.NewLine + "Not calculated " + strategy.StrategyName);
            OnMessageLogged(message.ToString());
            return false;
        }

        /// <summary>
        /// Uses integer percentage. With index 2 of 3 it reports 200/3 = 66, and reaching the count
        /// reports exactly 100.
        /// </summary>
        private void OnProgressChanged()
        {
            if (strategyIndex > strategyCount)
                strategyIndex = strategyCount;

            var percent = strategyIndex == strategyCount ? 100 : 100*strategyIndex/strategyCount;
            if (percent > 100) percent = 100;
            if (percent < 0) percent = 0;
            OnProgressChanged(percent);
        }

        /// <summary>
        /// Has a side effect: when true it has already finished the run, so callers must return
        /// immediately.
        /// </summary>
        private bool EndTesting()
        {
            bool ended = strategyIndex == strategyCount || isStopping;

            if (ended)
                FinishEndTesting();

            return ended;
        }

        /// <summary>
        /// Setting strategies to null makes any later StrategyBacktested event fail the guard in
        /// BacktestManager_StrategyBacktested.
        /// </summary>
        private void FinishEndTesting()
        {
            strategies = null;

            missingDataIdList.Clear();

            strategyHolder.ReleaseNoStrategyBusyData("Repository");
            IsWorking = false;

            backtestManager.StrategyBacktested -= BacktestManager_StrategyBacktested;

            dataHolder.DataFileLoaded -= DataHolder_DataFileLoaded;
            dataHolder.DataFileNotLoaded -= DataHolder_DataFileNotLoaded;

            optimizerService.CalculationsChanged -= new EventHandler<ProgressNumberEventArgs>(this.OptimizerService_CalculationsChanged);
            optimizerService.StrategyOptimized -= new EventHandler<StrategyBacktestEventArgs>(this.OptimizerService_StrategyOptimized);
            optimizerService.OptimizerReady -= new EventHandler<EventArgs>(this.OptimizerService_OptimizerReady);

            OnProgressChanged(100);
            OnServiceReady();
        }

        /// <summary>
        /// This Subroutine is called when a backtest is done.
        /// </summary>
        private void BacktestManager_StrategyBacktested(object sender, StrategyBacktestEventArgs e)
        {
            // Ignores backtests from outside a run and those whose name differs from the current
            // strategy.
            if (!IsWorking || strategies == null || strategies[strategyIndex].StrategyName != e.BacktestObject.StrategyName)
                return;

            Interlocked.Increment(ref this.counter);
            OnCalculatedChanged(this.counter);

            LogResults(e);
        }

        /// <summary>
        /// The result is collected first. If the optimizer is started, the method returns without
        /// advancing, because OptimizerService_OptimizerReady advances instead. Advancing here as
        /// well would skip a strategy.
        /// </summary>
        private void LogResults(StrategyBacktestEventArgs args)
        {
            Collect(args);
    
            // Optimizing the strategy if necessary
            if (multiTesterSettings.IsOptimization &&
                ShouldOptimize(args.BacktestObject.Backtester.Strategy))
            {
                OptimizeStrategy(args.BacktestObject.Backtester.Strategy);
                return;
            }

            Interlocked.Increment(ref strategyIndex);
            OnProgressChanged();

            StartTesting();
        }

        /// <summary>
        /// Returns true when Optimization is necessary.
        /// </summary>
        private bool ShouldOptimize(IStrategy strategy)
        {
            // Optimization is needed when a permanent stop loss, take profit or break-even is in
            // use, or when any slot has an enabled numeric parameter among its first six.
            if (!strategy.UsePermanentSL && !strategy.UsePermanentTP && !strategy.UseBreakEven)
            {
                foreach (var slot in strategy.Slot)
                    for (var p = 0; p < 6; p++)
                        if (slot.IndParam.NumParam[p].Enabled) return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Here GetData is used for its return value, the loaded data set. Intrabar and tick data
        /// are cleared, so the optimizer works only on the main data set.
        /// </summary>
        private void OptimizeStrategy(IStrategy strategy)
        {
            optimizerService.CollectionId = string.Empty;
            optimizerService.DataSet = dataHolder.GetData(strategy.TradeContext.DataId);
            optimizerService.IntrabarDataSet = null;
            optimizerService.TickDataSet = null;

            var profile = profileManager.GetProfile(strategy.ProfileName);
            profile.OptimizerSettings.UseAcceptanceCriteria = multiTesterSettings.IsFulfilCriteria;
            profile.OptimizerSettings.OOSPercent = 0; // There is no need of OOS analysis
            profile.OptimizerSettings.PushStrategyToCollection = false; // Collecting is used instead
            profile.OptimizerSettings.SortingMethodIndex = multiTesterSettings.SortingMethodIndex;
            optimizerService.Profile = profile;

            // The optimizer receives a shallow copy rather than the backtested strategy object.
            optimizerService.Start(strategy.ShallowCopy());
        }

        /// <summary>
        /// When IsFulfilCriteria is off, every result is offered to the collection. It counts as
        /// collected only if SetRecord returns true.
        /// </summary>
        private void Collect(StrategyBacktestEventArgs args)
        {
            // Collecting the strategy
            var isCollected = false;
            if (!multiTesterSettings.IsFulfilCriteria || args.BacktestObject.AccountStatistics.IsCriteriaPassed)
                if (collectionsManager.SetRecord(multiTesterSettings.OutputCollection, args.BacktestObject))
                {
                    Interlocked.Increment(ref this.collected);
                    OnCollectedChanged(this.collected);
                    isCollected = true;
                }
                

            // Figures are formatted with two decimals for the log line, which is appended to only
            // when the strategy was collected.
            var balance = args.BacktestObject.Backtester.NetMoneyBalance.ToString("F2");
            var perDay = args.BacktestObject.Backtester.MoneyProfitPerDay.ToString("F2");
            var ratio = args.BacktestObject.Backtester.WinLossRatio.ToString("F2");
            var message = translationManager.T("Statistics", "Balance") + ": " + balance + ", " +
                          translationManager.T("Statistics", "Profit per day") + ": " + perDay + ", " +
                          translationManager.T("Statistics", "Win/loss ratio") + ": " + ratio;

            if (isCollected)
                message += ", " + translationManager.T("General", "put in a collection");

            OnMessageLogged(message);
        }

        /// <summary>
        /// Ends the optimization path the same way LogResults ends the plain path: advance, report
        /// progress, test the next strategy.
        /// </summary>
        private void OptimizerService_OptimizerReady(object sender, EventArgs e)
        {
            Interlocked.Increment(ref strategyIndex);
            OnProgressChanged();

            StartTesting();
        }

        /// <summary>
        /// Every strategy the optimizer reports goes through the same criteria check and collection
        /// as a plain backtest.
        /// </summary>
        private void OptimizerService_StrategyOptimized(object sender, StrategyBacktestEventArgs e)
        {
            // Collecting the optimized strategy
            Collect(e);
        }

        /// <summary>
        /// Each optimizer calculation also counts toward counter. Progress1 is forwarded as the
        /// optimization percentage.
        /// </summary>
        private void OptimizerService_CalculationsChanged(object sender, ProgressNumberEventArgs e)
        {
            Interlocked.Increment(ref this.counter);
            OnCalculatedChanged(this.counter); //Tested Strategies Progress
            OnOptimizationProgressChanged(e.Progress1);
        }

        private void DataHolder_DataFileLoaded(object sender, DataIdEventArgs e)
        {
            string str = translationManager.T("General", "Data file is loaded:") + " " + e.DataId.ToNormalizedString();
            UpdateMissingDataIdList(e, str);
        }

        /// <summary>
        /// A failed load advances the queue just like a successful one, so loading never stalls.
        /// The strategy is later rejected by the "missing data files" check.
        /// </summary>
        private void DataHolder_DataFileNotLoaded(object sender, DataIdEventArgs e)
        {
            string str = "Data file not loaded: " + e.DataId.ToNormalizedString();
            UpdateMissingDataIdList(e, str);
        }

        /// <summary>
        /// Events for ids this run did not queue are ignored, so loads requested elsewhere do not
        /// advance the queue.
        /// </summary>
        private void UpdateMissingDataIdList(DataIdEventArgs dataIdEventArgs, string message)
        {
            if (!IsWorking)
                return;

            var dataId = dataIdEventArgs.DataId;
            if (!missingDataIdList.Contains(dataId))
                return;

            // While stopping, the run finishes here without requesting the remaining files.
            if (isStopping)
            {
                FinishEndTesting();
                return;
            }

            // The id is removed before the next request, so First() always returns a file not yet
            // requested.
            missingDataIdList.Remove(dataId);
            var strategyBusyEventArgs = new StrategyBusyEventArgs("Repository", BusyStatus.Ready);
            eventAggregator.OnStrategyBusyChanged(strategyBusyEventArgs);

            OnMessageLogged(message);

            if (missingDataIdList.Count > 0)
                dataHolder.GetData(missingDataIdList.First());
            else
                StartTesting();
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnProgressChanged(int percent)
        {
            var handler = ProgressChanged;

            if (handler != null)
                handler(this, new ProgressNumberEventArgs(percent));
        }

        protected virtual void OnCalculatedChanged(int count)
        {
            var handler = CalculatedChanged;

            if (handler != null)
                handler(this, new ProgressNumberEventArgs(count));
        }

        protected virtual void OnCollectedChanged(int count)
        {
            var handler = CollectedChanged;

            if (handler != null)
                handler(this, new ProgressNumberEventArgs(count));
        }

        /// <summary>
        /// A message is dropped when its text is contained in the previous message. For example,
        /// the same "Testing" line raised twice in a row is logged once.
        /// </summary>
        protected virtual void OnMessageLogged(string message)
        {
            if (lastMessage.Contains(message)) return;
            lastMessage = message;

            var handler = MessageLogged;

            if (handler != null)
                handler(this, new TextMessageEventArgs(message));
        }

        /// <summary>
        /// Raised only from FinishEndTesting, after the 100% progress report.
        /// </summary>
        private void OnServiceReady()
        {
            var handler = ServiceReady;

            if (handler != null)
                handler(this, new EventArgs());
        }

        protected virtual void OnOptimizationProgressChanged(int percent)
        {
            var handler = OptimizationProgressChanged;

            if (handler != null)
                handler(this, new ProgressNumberEventArgs(percent));
        }

        #endregion Private methods
    }
}
