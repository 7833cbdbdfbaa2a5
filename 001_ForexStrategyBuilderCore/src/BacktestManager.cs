/*
 * Runs strategy backtests by first calculating any indicator slots of the strategy that are not
 * yet calculated, then running a factory-supplied backtester over bar, intrabar and tick data, and
 * then computing account statistics. CalculateStats must follow CalculateStrategy, because it
 * reads the AccountStatistics that CalculateStrategy attaches to the BacktestObject.
 * StartBacktestWorker runs both steps on a BackgroundWorker and raises StrategyBacktested when it
 * finishes. A concurrent dictionary keyed by strategy name holds BacktestObjects, and its getters
 * return null for unknown names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// It's used for core functionalities of the backtester.
    /// </summary>
    public sealed class BacktestManager : IBacktestManager
    {
        private readonly IBacktestFactory ibacktestFactory;
        private readonly IDataHolder idataHolder;
        private readonly IIndicatorManager iindicatorManager;
        private readonly IProfileManager iprofileManager;
        /// <summary>
        /// Guards backtestId so that the increment and the read in GetBacktestId happen as one
        /// step.
        /// </summary>
        private readonly object backtestIdLock;
        /// <summary>
        /// Holds one BacktestObject per strategy name; SetBacktestObject replaces an existing entry
        /// rather than adding a second one.
        /// </summary>
        private readonly ConcurrentDictionary<string, BacktestObject> backtestDictionary;

        /// <summary>
        /// Holds the last id handed out; it starts at 0, so the first call to GetBacktestId returns
        /// 1.
        /// </summary>
        private int backtestId;

        /// <summary>
        /// Occurs after the Backtester is calculated.
        /// </summary>
        public event EventHandler<StrategyBacktestEventArgs> StrategyBacktested;

        /// <summary>
        /// Occurs after a strategy is calculated.
        /// </summary>
        public event EventHandler<StrategyCalculatedEventArgs> StrategyCalculated;

        /// <summary>
        /// Occurs after the calculation of the strategy failed
        /// </summary>
        public event EventHandler<StrategyCalculatedEventArgs> StrategyNotCalculated;

        /// <summary>
        /// Stores the dependencies and throws ArgumentNullException when the factory, the indicator
        /// manager or the profile manager is null.
        /// </summary>
        public BacktestManager(IBacktestFactory backtestFactory, IIndicatorManager indicatorManager, IDataHolder dataHolder, IProfileManager profileManager)
        {
            if (backtestFactory == null)
                throw new ArgumentNullException("backtestFactory");

            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");

            if (profileManager == null)
                throw new ArgumentNullException("profileManager");

            ibacktestFactory = backtestFactory;
            iindicatorManager = indicatorManager;
            idataHolder = dataHolder;
            iprofileManager = profileManager;
            backtestDictionary = new ConcurrentDictionary<string, BacktestObject>();
            backtestIdLock = new object();
        }

        public void LoadCustomCode()
        {
            ibacktestFactory.LoadCustomCode();
        }

        /// <summary>
        /// The lock gives concurrent callers distinct, increasing ids such as 1, 2 and 3, with no
        /// repeats.
        /// </summary>
        public int GetBacktestId()
        {
            lock (backtestIdLock)
                return ++backtestId;
        }

        /// <summary>
        /// Passes null Monte Carlo settings, which are then assigned as they are to the backtester.
        /// </summary>
        public BacktestObject CalculateStrategy(IStrategy strategy, IProfile profile, IDataSet dataSet, IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet)
        {
            return CalculateStrategy(strategy, profile, dataSet, intrabarDataSet, tickDataSet, null);
        }

        /// <summary>
        /// Ensures every slot has calculated indicator components, sets the strategy's first bar
        /// and required bars from them, runs the backtest, and attaches account statistics. The
        /// returned object still needs CalculateStats before its display data is filled in.
        /// </summary>
        public BacktestObject CalculateStrategy(IStrategy strategy, IProfile profile, IDataSet dataSet, IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet, MonteCarloSettings monteCarloSettings)
        {
            IBacktester backtester = null;
            IAccountStatistics accountStatistics = null;
            IIndicatorSlot[] iindicatorSlotCalculatedArray = null;
            int i = 0;
            IIndicatorSlot iindicatorSlot = null;

            //Calculates the Strategy indicators
            iindicatorSlotCalculatedArray = strategy.Slot;
            for (i = 0; i < iindicatorSlotCalculatedArray.Length; i++)
            {
                iindicatorSlot = iindicatorSlotCalculatedArray[i];
                // Slots already flagged as calculated keep their components; CalculateIndicator
                // sets the flag, so repeated backtests skip that work.
                if (iindicatorSlot.IsCalculated == false)
                    CalculateIndicator(iindicatorSlot, strategy.TradeContext.DataId);
            }

            // Index of the first calculated bar in the strategy.
            strategy.SetFirstBar();

            // Minimum number of bars required for calculation of the strategy.
            strategy.SetBarsRequired();

            // Backtester calculation.
            BacktestObject backtestObject = ibacktestFactory.GetBackTestObject();

            // MuCarlo Settings
            backtester = backtestObject.Backtester;
            // Set before Calculate so the run uses these settings; the shorter overload passes
            // null.
            backtester.MonteCarloSettings = monteCarloSettings;

            // Calculate
            backtester.Calculate(dataSet, intrabarDataSet, tickDataSet, profile, strategy);

            // Statistics calculation.
            accountStatistics = ibacktestFactory.GetAccountStats();
            // Statistics are computed only when at least one bar is past FirstBar. For example,
            // FirstBar 50 with 40 bars leaves the statistics object uncalculated but still
            // attached.
            if (strategy.FirstBar < dataSet.Bars) // There are calculated bars.
            {
                accountStatistics.CalculateAccountStats(backtester);
                accountStatistics.CalculateAcceptanceCriteria(backtester, profile.AcceptanceCriteria);
            }

            backtestObject.AccountStatistics = accountStatistics;

            return backtestObject;
        }

        /// <summary>
        /// Fills the display-side results: info records, additional statistics and their panel
        /// data, a small balance chart, and a stats buffer that also receives the account
        /// statistics.
        /// </summary>
        public void CalculateStats(BacktestObject backtestObject)
        {
            IBacktester backtester = null;
            IAdditionalStatistics additionalStatistics = null;
            IBalanceChartStats balanceChartStats = null;

            backtester = backtestObject.Backtester;

            backtestObject.AccountStatsInfoRecords = backtestObject.AccountStatistics.GetInfoRecords();

            additionalStatistics = ibacktestFactory.GetAdditionalStats(backtester);
            additionalStatistics.CalculateAdditionalStatistics();
            backtestObject.AdditionalStatistics = additionalStatistics;
            backtestObject.AdditionalStatsPanelDto = additionalStatistics.GetAdditionalStatsPanelDto();

            balanceChartStats = ibacktestFactory.GetBalanceChartStats(backtester);
            backtestObject.BalanceChartDto = balanceChartStats.GetSmallBalanceChartDto();

            backtestObject.StatsBuffer = ibacktestFactory.GetStatsBuffer(backtester);
            backtestObject.StatsBuffer.SetAccountStats(backtestObject.AccountStatistics);
        }

        public void StartBacktestWorker(IStrategy strategy)
        {
            // Each call creates its own worker. DoWork runs on a thread-pool thread, and
            // RunWorkerCompleted runs on the context captured when RunWorkerAsync was called.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += backtestWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backtestWorker_RunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(strategy);
        }

        public void RemoveStrategy(string strategyName)
        {
            BacktestObject tmp = null;

            // Does nothing when no entry exists under the name.
            backtestDictionary.TryRemove(strategyName, out tmp);
        }
        
        public InfoRecord[] GetAccountStatsInfoRecords(string strategyName)
        {
            // Returns null when no backtest has been stored under this name.
            if (!backtestDictionary.ContainsKey(strategyName))
                return null;
            
            BacktestObject backtestObject = backtestDictionary[strategyName];
            return backtestObject.AccountStatsInfoRecords;
        }

        public AdditionalStatsPanelDto GetAdditionalStatsPanelDto(string strategyName)
        {
            if (!backtestDictionary.ContainsKey(strategyName))
                return null;
            
            BacktestObject backtestObject = backtestDictionary[strategyName];
            return backtestObject.AdditionalStatsPanelDto;
        }

        public BalanceChartDto GetBalanceChartDto(string strategyName)
        {
            if (!backtestDictionary.ContainsKey(strategyName))
                return null;
            
            BacktestObject backtestObject = backtestDictionary[strategyName];
            return backtestObject.BalanceChartDto;
        }

        public IStatsBuffer GetStatsBuffer(string strategyName)
        {
            if (!backtestDictionary.ContainsKey(strategyName))
                return null;
            
            BacktestObject backtestObject = backtestDictionary[strategyName];
            return backtestObject.StatsBuffer;
        }

        public BacktestObject GetBacktestObject(string strategyName)
        {
            if (!backtestDictionary.ContainsKey(strategyName))
                return null;

            return backtestDictionary[strategyName];
        }

        /// <summary>
        /// The key comes from the backtester's strategy, so the object must already have a
        /// backtester with a strategy.
        /// </summary>
        public void SetBacktestObject(BacktestObject backtestObject)
        {
            string strategyName = null;

            strategyName = backtestObject.Backtester.Strategy.StrategyName;

            if (backtestDictionary.ContainsKey(strategyName))
            {
                backtestDictionary[strategyName] = backtestObject;
            }
            else
            {
                backtestDictionary.TryAdd(strategyName, backtestObject);
            }
        }

        public void OnStrategyCalculated(StrategyCalculatedEventArgs e)
        {
            // Copying the delegate to a local stops a subscriber that leaves between the check and
            // the call from causing a null invocation.
            var handler = StrategyCalculated;
            if (handler != null)
                handler(this, e);
        }

        public void OnStrategyNotCalculated(StrategyCalculatedEventArgs e)
        {
            BacktestObject tmp = null;

            // The stored result is dropped before the event is raised, so the getters return null
            // for that strategy from then on.
            if (backtestDictionary.ContainsKey(e.StrategyName))
                backtestDictionary.TryRemove(e.StrategyName, out tmp);

            var handler = StrategyNotCalculated;
            if (handler != null)
                handler(this, e);
        }

        #region Private methods

        /// <summary>
        /// Runs off the UI thread. The argument must be an IStrategy, and its profile and data sets
        /// are looked up by the strategy's profile name and DataId. Any exception reaches
        /// RunWorkerCompleted through e.Error.
        /// </summary>
        private void backtestWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            IStrategy strategy = null;
            IProfile profile = null;
            IDataSet dataSet = null;
            IIntrabarDataSet intrabarDataSet = null;
            ITickDataSet tickDataSet = null;
            BacktestObject backtestObject = null;

            strategy = (IStrategy)e.Argument;
            profile = iprofileManager.GetProfile(strategy.ProfileName);
            dataSet = idataHolder.GetData(strategy.TradeContext.DataId);
            intrabarDataSet = idataHolder.GetIntrabarData(strategy.TradeContext.DataId);
            tickDataSet = idataHolder.GetTickData(strategy.TradeContext.DataId);
            backtestObject = CalculateStrategy(strategy, profile, dataSet, intrabarDataSet, tickDataSet);
            CalculateStats(backtestObject);
            e.Result = backtestObject;
        }

        /// <summary>
        /// Creates and calculates the slot's indicator on the data of the slot's symbol and period.
        /// It maps the results onto the strategy's own bars when the symbol or period differs,
        /// applies shift and repeat, and copies the outcome into the slot.
        /// </summary>
        private void CalculateIndicator(IIndicatorSlot iindicatorSlot, DataId dataId)
        {
            IIndicator iindicator = null;
            string symbol = null;
            DataPeriod period = 0;
            DataId indicatorDataId = null;
            int minBarsRequired = 0;
            bool isNormalize = false;
            int calculateUsePreviousVersion = 0;
            bool isOsMa = false;
            IDataSet iindicatorDataSet = null;

            // Creates an instance of the indicator
            iindicator = iindicatorManager.CreateIndicator(iindicatorSlot.IndicatorName);
            iindicator.Initialize(iindicatorSlot.SlotType);
            iindicator.IndParam = iindicatorSlot.IndParam;

            // Indicator symbol and period
            symbol = string.IsNullOrEmpty(iindicatorSlot.IndicatorSymbol) ? dataId.Symbol : iindicatorSlot.IndicatorSymbol;
            // The period is raised to the strategy's period when it would be equal or shorter. For
            // example, an M15 indicator on an H1 strategy uses H1, while a D1 indicator keeps D1.
            period = iindicatorSlot.IndicatorPeriod <= dataId.Period ? dataId.Period : iindicatorSlot.IndicatorPeriod; // Cannot be shorter than strategy period
            indicatorDataId = new DataId(dataId.Source, symbol, period);

            // Calculates the indicator's value
            iindicator.Calculate(idataHolder.GetData(indicatorDataId));

            // Minimum number of bars required for the indicator calculation
            minBarsRequired = iindicator.Component.Length > 0 ? iindicator.Component.Max(ic => ic.FirstBar) + 1 : 5;

            // Normalization is needed only when the indicator runs on a different period than the
            // strategy.
            isNormalize = period != dataId.Period;
            // Normalizes or use the previous bar value
            if ((symbol != dataId.Symbol) || isNormalize) // To avoid unnecessary actions
            {
                isOsMa = false;
                iindicatorDataSet = idataHolder.GetData(dataId);
                // A base price of Open always selects mode 0, whatever the period.
                if (iindicatorSlot.IndParam.ListParam.Any(listParam => listParam.Caption == "Base price" && listParam.Text == "Open"))
                {
                    calculateUsePreviousVersion = 0;
                }
                else
                {
                    isOsMa = iindicatorSlot.SlotType == SlotTypes.CloseFilter;
                    // Mode 1 applies only when the periods differ, the indicator does not already
                    // use the previous bar value, and the slot is not a close filter. For example,
                    // an H4 entry filter on H1 data selects 1.
                    calculateUsePreviousVersion =
                        isNormalize
                        && !iindicator.UsePreviousBarValue
                        && !isOsMa
                        ? 1
                        : 0;
                }
                // Maps the components onto the strategy's data set, which was fetched above by the
                // strategy's own DataId.
                iindicator.NormalizeComponents(iindicatorDataSet, calculateUsePreviousVersion, isOsMa);
            }

            // Shifts the signal charts
            if (iindicatorSlot.SignalShift > 0)
                iindicator.ShiftSignal(iindicatorSlot.SignalShift);

            // Repeats the signal charts after delay
            if (iindicatorSlot.SignalRepeat > 0)
                iindicator.RepeatSignal(iindicatorSlot.SignalRepeat);

            // IsCalculated is set last, after all results are stored, so CalculateStrategy skips
            // this slot next time.
            iindicatorSlot.MinBarsRequired = minBarsRequired;
            iindicatorSlot.MaxValue = iindicator.SeparatedChartMaxValue;
            iindicatorSlot.MinValue = iindicator.SeparatedChartMinValue;
            iindicatorSlot.SpecValue = iindicator.SpecialValues;
            iindicatorSlot.Component = iindicator.Component;
            iindicatorSlot.IndicatorNote = iindicator.ToString();
            iindicatorSlot.IsCalculated = true;
        }

        private void backtestWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the error is published and StrategyBacktested is not raised.
            if (e.Error != null)
            {
                ExceptionManager.Publish(e.Error, this);
                return;
            }
            // DoWork placed the calculated object with its statistics here.
            BacktestObject backtestObject = (BacktestObject)e.Result;
            OnStrategyBacktested(new StrategyBacktestEventArgs(backtestObject));
        }

        /// <summary>
        /// Raises the event through a local copy of the delegate, as OnStrategyCalculated does.
        /// </summary>
        private void OnStrategyBacktested(StrategyBacktestEventArgs strategyBacktestEventArgs)
        {
            var handler = StrategyBacktested;
            if (handler != null)
                handler(this, strategyBacktestEventArgs);
        }
        #endregion
    }
}
