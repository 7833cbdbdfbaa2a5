using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Backtests one strategy on several markets. The missing data files are loaded one at a
    /// time first; then each worker run calculates one market, and its completion reports the
    /// result and starts the next market.
    /// </summary>
    public class MultiMarketsService : IMultiMarketsService
    {
        private const string Keeper = "Multi Markets";
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly BackgroundWorker backgroundWorker;
        private readonly object lockObject = new object();
        private List<DataId> missingDataIdList = new List<DataId>();
        private IStrategy[] strategies;
        private int marketIndex;
        private int calculations;
        private int tag;
        private bool isStopping;

        public MultiMarketsService(IStrategyHolder strategyHolder, IDataHolder dataHolder,
            IBacktestManager backtestManager, IProfileManager profileManager)
        {
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (dataHolder == null) throw new ArgumentNullException("dataHolder");
            if (backtestManager == null) throw new ArgumentNullException("backtestManager");
            if (profileManager == null) throw new ArgumentNullException("profileManager");

            this.strategyHolder = strategyHolder;
            this.dataHolder = dataHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;

            backgroundWorker = new BackgroundWorker {WorkerSupportsCancellation = true};
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        public bool IsWorking { get; private set; }

        public event EventHandler<StrategyBacktestEventArgs> BacktestReady;

        /// <summary> Progress is the percent of markets done, Progress1 the count of backtests. </summary>
        public event EventHandler<ProgressNumberEventArgs> ProgressChanged;

        public event EventHandler<EventArgs> ServiceReady;

        /// <summary> A new tag on every call, so each market option of the page has its own. </summary>
        public int GetNextTag()
        {
            return Interlocked.Increment(ref tag);
        }

        /// <summary>
        /// Ignored while a run is in progress. Each market gets its own copy of the strategy,
        /// with the market as its data.
        /// </summary>
        public void Start(string strategyName, DataId[] markets)
        {
            lock (lockObject)
            {
                if (IsWorking) return;

                IsWorking = true;
                isStopping = false;
                marketIndex = 0;
                calculations = 0;
                strategies = markets.Select(market => GetMarketStrategy(strategyName, market)).ToArray();

                // The used data stays held during the run; Finish releases it.
                missingDataIdList = new List<DataId>();
                foreach (IStrategy strategy in strategies)
                    foreach (DataId dataId in strategy.UsedDataId)
                    {
                        strategyHolder.SetNoStrategyBusyData(Keeper, dataId);
                        if (!missingDataIdList.Contains(dataId) && !dataHolder.IsData(dataId))
                            missingDataIdList.Add(dataId);
                    }

                dataHolder.DataFileLoaded += DataHolder_DataFileLoaded;
                dataHolder.DataFileNotLoaded += DataHolder_DataFileLoaded;

                if (missingDataIdList.Any())
                    dataHolder.GetData(missingDataIdList.First());
                else
                    CalculateNext();
            }
        }

        /// <summary>
        /// A running backtest finishes first; a run that waits for data ends at once.
        /// </summary>
        public void Stop()
        {
            lock (lockObject)
            {
                if (!IsWorking) return;

                isStopping = true;
                if (backgroundWorker.IsBusy)
                    backgroundWorker.CancelAsync();
                else
                    Finish();
            }
        }

        private IStrategy GetMarketStrategy(string strategyName, DataId market)
        {
            IStrategy strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            strategy.TradeContext.DataId = market;
            // The indicators are calculated again on the market's data.
            foreach (IIndicatorSlot slot in strategy.Slot)
                slot.IsCalculated = false;
            return strategy;
        }

        /// <summary>
        /// A file that failed to load is dropped from the list too; the markets that need it give
        /// no result.
        /// </summary>
        private void DataHolder_DataFileLoaded(object sender, DataIdEventArgs e)
        {
            lock (lockObject)
            {
                if (!IsWorking || !missingDataIdList.Remove(e.DataId))
                    return;

                if (missingDataIdList.Any() && !isStopping)
                    dataHolder.GetData(missingDataIdList.First());
                else
                    CalculateNext();
            }
        }

        private void CalculateNext()
        {
            if (isStopping || marketIndex >= strategies.Length)
            {
                Finish();
                return;
            }

            backgroundWorker.RunWorkerAsync(strategies[marketIndex]);
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var strategy = (IStrategy) e.Argument;
            if (!strategy.UsedDataId.All(dataHolder.IsData))
                return;

            DataId dataId = strategy.TradeContext.DataId;
            IProfile profile = profileManager.GetProfile(strategy.ProfileName);
            BacktestObject backtestObject = backtestManager.CalculateStrategy(strategy, profile,
                dataHolder.GetData(dataId), dataHolder.GetIntrabarData(dataId), dataHolder.GetTickData(dataId));
            backtestManager.CalculateStats(backtestObject);
            e.Result = backtestObject;
        }

        /// <summary>
        /// A market whose backtest failed is published to the error hook and the run goes on.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (lockObject)
            {
                marketIndex++;
                if (e.Error != null)
                    ExceptionManager.Publish(e.Error, this, marketIndex);
                else if (e.Result != null)
                {
                    calculations++;
                    OnBacktestReady(new StrategyBacktestEventArgs((BacktestObject) e.Result));
                }

                OnProgressChanged(new ProgressNumberEventArgs(100 * marketIndex / strategies.Length) {Progress1 = calculations});
                CalculateNext();
            }
        }

        private void Finish()
        {
            dataHolder.DataFileLoaded -= DataHolder_DataFileLoaded;
            dataHolder.DataFileNotLoaded -= DataHolder_DataFileLoaded;
            strategyHolder.ReleaseNoStrategyBusyData(Keeper);
            missingDataIdList.Clear();
            strategies = null;
            IsWorking = false;
            OnServiceReady();
        }

        private void OnBacktestReady(StrategyBacktestEventArgs e)
        {
            var handler = BacktestReady;
            if (handler != null)
                handler(this, e);
        }

        private void OnProgressChanged(ProgressNumberEventArgs e)
        {
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, e);
        }

        private void OnServiceReady()
        {
            var handler = ServiceReady;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
