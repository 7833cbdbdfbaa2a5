/*
 * Tunes a strategy's numeric parameters one at a time on a BackgroundWorker. Each checked
 * parameter is swept across its range by backtesting, and its best-scoring value is kept before
 * the next parameter is tuned on top of it. Start builds or takes the parameter list, and
 * PrepareOptimization scores the unchanged strategy and estimates the calculation total. DoWork
 * walks the parameters and breaks after each improvement, so RunWorkerCompleted can publish the
 * result and restart it at the next index. With FullOptimization, a finished pass that improved at
 * index k is followed by a pass beginning at 0, until a pass improves nothing. Progress, collected
 * strategies, results and completion go out through four events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Serilog;

namespace ForexStrategyBuilder.Core.Optimizer
{
    /// <summary>
    /// All run state lives in fields, so one instance serves one optimization at a time.
    /// </summary>
    public class OptimizerService : IOptimizerService
    {
        private readonly IBacktestManager     _backtestManager;
        private readonly ICollectionsManager  _collectionsManager;
        private readonly BackgroundWorker     _backgroundWorker;
        /// <summary>
        /// Best score reached by any single trial inside a parameter sweep. It starts at the
        /// baseline score and only rises.
        /// </summary>
        private          double               _bestScore;
        /// <summary>
        /// Best score of the strategy rescored after a whole parameter sweep. DoWork compares
        /// against it to decide whether a parameter improved the strategy.
        /// </summary>
        private          double               _bestScoreValue;
        private          int                  _optimizedParamCount;
        /// <summary>
        /// Counts backtests run so far. It starts at -1 so the baseline backtest in
        /// PrepareOptimization brings it to 0.
        /// </summary>
        private          int                  _calculationsCount;
        /// <summary>
        /// Indexes into _optimizerParam of the entries with OptionChecked set, in their original
        /// order. DoWork's loop index refers to positions in this array.
        /// </summary>
        private          int[]                _checkedParams;
        private          int                  _checkedParamCount;
        private          int                  _strategiesCollected;
        private          int                  _totalCalculations;
        /// <summary>
        /// True from StartOptimization until the run finishes or Stop is called. It makes both
        /// Start overloads return without effect.
        /// </summary>
        private          bool                 _innerOptimization;
        private          bool                 _isSuccess;
        /// <summary>
        /// Set when DoWork reached _paramsToOptimize without breaking early, meaning the current
        /// pass is finished.
        /// </summary>
        private          bool                 _fullOuter;
        /// <summary>
        /// Position in _checkedParams of the latest parameter that raised _bestScoreValue.
        /// </summary>
        private          int                  _bestParamNumber;
        private          int                  _paramsCount;

        private OptimizerParam[] _optimizerParam;
        /// <summary>
        /// Number of passes started. It multiplies _optimizedParamCount when _totalCalculations is
        /// re-estimated.
        /// </summary>
        private int              _outerCount;
        /// <summary>
        /// Next position in _checkedParams to sweep. It persists between worker runs, so a
        /// restarted DoWork resumes after the parameter that improved.
        /// </summary>
        private int              _optimizeCount;
        /// <summary>
        /// Exclusive end of the current pass. It is narrowed to _bestParamNumber for a follow-up
        /// pass and widened back to _checkedParamCount after an improvement under FullOptimization.
        /// </summary>
        private int              _paramsToOptimize;
        private IProfile         _profile;

        public OptimizerService
            (IBacktestManager     backtestManager,
             ICollectionsManager collectionsManager)
        {
            if (backtestManager == null)
                throw new ArgumentNullException(nameof(backtestManager));
            if (collectionsManager == null)
                throw new ArgumentNullException(nameof(collectionsManager));
            _backtestManager              = backtestManager;
            _collectionsManager           = collectionsManager;
            // One worker is reused and restarted for every segment of every run. ReportProgress
            // and CancelAsync, used below, require the two flags set next.
            _backgroundWorker             = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork             += backgroundWorker_DoWork;
            _backgroundWorker.ProgressChanged    += backgroundWorker_ProgressChanged;
            _backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Must be set before Start, because PrepareOptimization, DoWork and
        /// IsStrategyAcceptedByCriteria read its settings.
        /// </summary>
        public IProfile Profile
        {
            private get { return _profile; }
            set { _profile = value; }
        }

        /// <summary>
        /// Strategies are pushed to a collection only when this is non-empty.
        /// </summary>
        public string CollectionId { private get; set; }
        /// <summary>
        /// Read by GetOptimizerParamFromScalarValue to pick the step, so it must be set before
        /// Start(IStrategy). It is also passed to every backtest.
        /// </summary>
        public IDataSet DataSet { private get; set; }
        public IIntrabarDataSet IntrabarDataSet { private get; set; }
        public ITickDataSet TickDataSet { private get; set; }
        private SortingMethod _sortingMethod;
        private IStrategy _strategy;
        /// <summary>
        /// Separate locks guard _bestScore and _bestScoreValue, making each compare-and-update in
        /// the AreThereBetter methods one step.
        /// </summary>
        private readonly object _bestStartegyScoreSyncRoot = new object();
        private readonly object _bestStartegyMultipleScoreSyncRoot = new object();

        /// <summary>
        /// Sweeps one checked parameter from Minimum to Maximum by Step, backtesting each value at
        /// least one step from the current optimum so the already-scored value is not repeated. A
        /// value becomes the optimum only if the strategy passes the criteria and beats _bestScore.
        /// Example: min 10, max 20, step 5, value 15 with no winner tests 10 and 20 and skips 15.
        /// If 10 wins, the optimum moves to 10, so 15 is tested too.
        /// </summary>
        private void DoCurrentInnerOptimization(int cOptimizeParamNumber)
        {
            int paramIndex = _checkedParams[cOptimizeParamNumber];
            OptimizerParam optiimizerParam = _optimizerParam[paramIndex];
            double min = optiimizerParam.Minimum;
            double max = optiimizerParam.Maximum;
            double step = optiimizerParam.Step;
            double optimumValue = optiimizerParam.Value;
            double param = min;
            while (param <= max)
            {
                // Lets Stop interrupt a long sweep. The parameter is still set to its best value
                // afterwards.
                if (_backgroundWorker.CancellationPending)
                    break;
                if (Math.Abs(param - optimumValue) >= step)
                {
                    SetOptimizedParam(optiimizerParam, param);
                    BacktestObject backtestObject = CalculateStrategy();

                    if (IsStrategyAcceptedByCriteria(backtestObject) && AreThereBetterBestValue(backtestObject.GetScore(_sortingMethod)))
                        optimumValue = param;
                    WriteProgress();
                }
                param += step;
            }

            // Leaves the OptimizerParam and the strategy at the best value found, or at the
            // starting value if nothing won.
            SetOptimizedParam(optiimizerParam, optimumValue);
        }

        /// <summary>
        /// Writes a value into the OptimizerParam and into the matching place in the working
        /// strategy. Indicator parameters also clear the slot's IsCalculated flag. Stop loss, take
        /// profit and break even are truncated to int. Any other type only updates the
        /// OptimizerParam.
        /// </summary>
        private void SetOptimizedParam(OptimizerParam optimizerParam, double value)
        {
            optimizerParam.Value = value;
            OptimizerParameterType optimizerParameterType = optimizerParam.ParameterType;
            switch (optimizerParameterType)
            {
                case OptimizerParameterType.StrategyParameter:
                    _strategy.Slot[optimizerParam.SlotNumber].IndParam.NumParam[optimizerParam.NumParam].Value =
                        value;
                    _strategy.Slot[optimizerParam.SlotNumber].IsCalculated = false;
                    break;
                case OptimizerParameterType.PermanentSL:
                    _strategy.PermanentSL = (int) value;
                    break;
                case OptimizerParameterType.PermanentTP:
                    _strategy.PermanentTP = (int) value;
                    break;
                case OptimizerParameterType.BreakEven:
                    _strategy.BreakEven = (int) value;
                    break;
            }
        }

        /// <summary>
        /// Uses the given list, of which only entries with OptionChecked are swept. Works on
        /// strategyParam.ShallowCopy() rather than on the caller's reference.
        /// </summary>
        public void Start(OptimizerParam[] optimizerParam, IStrategy strategyParam)
        {
            if (_innerOptimization || _backgroundWorker.IsBusy)
                return;
            _strategy = strategyParam.ShallowCopy();
            _optimizerParam = optimizerParam;
            StartOptimization();
        }

        /// <summary>
        /// _strategy must be assigned before OptimizerParams runs, because that method reads it.
        /// </summary>
        public void Start(IStrategy strategyParam)
        {
            if (_innerOptimization || _backgroundWorker.IsBusy)
                return;
            _strategy = strategyParam.ShallowCopy();
            _optimizerParam = OptimizerParams();
            StartOptimization();
        }

        /// <summary>
        /// The flag is raised and the baseline backtest runs on the calling thread before the
        /// worker starts, so the worker begins with scores and totals in place.
        /// </summary>
        private void StartOptimization()
        {
            _innerOptimization = true;
            PrepareOptimization();
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Only requests cancellation. The worker sees it between sweep values or after a
        /// parameter, and RunWorkerCompleted then raises OptimizerReady.
        /// </summary>
        public void Stop()
        {
            if (!_innerOptimization)
                return;
            _innerOptimization = false;
            _backgroundWorker.CancelAsync();
        }

        public event EventHandler<ProgressNumberEventArgs> CalculationsChanged;

        public event EventHandler<ProgressNumberEventArgs> CollectedChanged;

        public event EventHandler<StrategyBacktestEventArgs> StrategyOptimized;

        public event EventHandler<EventArgs> OptimizerReady;

        /// <summary>
        /// Resets counters and resolves the sorting method from the profile index. It collects
        /// checked indexes in two passes, counting then filling, and estimates total backtests. It
        /// then scores the unchanged strategy to seed both best scores.
        /// </summary>
        private void PrepareOptimization()
        {
            _isSuccess = false;
            _sortingMethod = (SortingMethod) Profile.OptimizerSettings.SortingMethodIndex;
            _calculationsCount = -1;
            _strategiesCollected = 0;
            _optimizeCount = 0;
            _fullOuter = false;
            _outerCount = 1;
            _paramsCount = _optimizerParam.Length;
            _checkedParamCount = 0;

            // Get the number of checked parameters to optimize
            for (int i = 0; i < _paramsCount; i++)
            {
                if (!_optimizerParam[i].OptionChecked)
                    continue;
                _checkedParamCount++;
            }

            _checkedParams = new int[_checkedParamCount];
            int index = 0;
            // Transfer checked parameters for optimization
            for (int j = 0; j < _paramsCount; j++)
            {
                if (!_optimizerParam[j].OptionChecked)
                    continue;
                _checkedParams[index++] = j;
            }

            _optimizedParamCount = GetOptimizationTotalCount(_checkedParamCount);
            _totalCalculations = _optimizedParamCount;
            _paramsToOptimize = _checkedParamCount;

            BacktestObject backtestObject = CalculateStrategy();
            _bestScoreValue = backtestObject.GetScore(_sortingMethod);
            _bestScore = _bestScoreValue;
        }

        /// <summary>
        /// Estimates backtests for the first paramCount checked parameters. Each contributes the
        /// grid values at least one step from its starting value, plus one for the rescore after
        /// its sweep. Example: min 10, max 20, step 5, value 15 gives 10 and 20, so 2 + 1 = 3.
        /// Starting values are used, so the real count can differ when an optimum moves.
        /// </summary>
        private int GetOptimizationTotalCount(int paramCount)
        {
            int counter = 0;

            for (int i = 0; i < paramCount; i++)
            {
                OptimizerParam optimizerParam = _optimizerParam[_checkedParams[i]];

                double minimum = optimizerParam.Minimum;
                double maximum = optimizerParam.Maximum;
                double optimizerParamValue = optimizerParam.Value;
                double step = optimizerParam.Step;

                for (double j = minimum; j <= maximum; j += step)
                {
                    if (Math.Abs(j - optimizerParamValue) >= step)
                        counter++;
                }
                counter++;
            }

            return counter;
        }

        /// <summary>
        /// Used when no list is supplied. It adds stop loss, take profit and break even when the
        /// strategy uses them. It then adds each enabled, non-zero numeric parameter among the
        /// first six of every slot. Ranges span fiveDigitsMultiplier steps either side of the
        /// current value within the parameter's limits, and every entry is checked.
        /// </summary>
        private OptimizerParam[] OptimizerParams()
        {
            var optimizerParamList = new List<OptimizerParam>();
            int fiveDigitsMultiplier = 10;

            if (_strategy.UsePermanentSL)
                optimizerParamList.Add(GetOptimizerParamFromScalarValue(OptimizerParameterType.PermanentSL,
                    _strategy.PermanentSL, fiveDigitsMultiplier));

            if (_strategy.UsePermanentTP)
                optimizerParamList.Add(GetOptimizerParamFromScalarValue(OptimizerParameterType.PermanentTP,
                    _strategy.PermanentTP, fiveDigitsMultiplier));

            if (_strategy.UseBreakEven)
                optimizerParamList.Add(GetOptimizerParamFromScalarValue(OptimizerParameterType.BreakEven,
                    _strategy.BreakEven, fiveDigitsMultiplier));

            IIndicatorSlot[] slot = _strategy.Slot;

            for (int i = 0; i < slot.Length; i++)
            {
                IIndicatorSlot indicatorSlot = slot[i];

                for (int j = 0; j < 6; j++)
                {
                    NumericParam numericParam = indicatorSlot.IndParam.NumParam[j];

                    if (!numericParam.Enabled|| (Math.Abs(numericParam.Value) < 0.00001))
                        continue;

                    // A parameter captioned Level is kept only when the slot's first list
                    // parameter text contains Level.
                    if (numericParam.Caption != "Level"||
                        indicatorSlot.IndParam.ListParam[0].Text.Contains("Level"))
                    {
                        // One unit of the last decimal place: Point 2 gives 0.01, so a value of
                        // 1.5 gets a range of 1.4 to 1.6 unless Min or Max is tighter.
                        double step = Math.Round(Math.Pow(10, -numericParam.Point), numericParam.Point);

                        optimizerParamList.Add(new OptimizerParam
                        {
                            ParameterType = OptimizerParameterType.StrategyParameter,
                            SlotNumber = indicatorSlot.SlotNumber,
                            NumParam = j,
                            Minimum = Math.Max(numericParam.Value - fiveDigitsMultiplier*step, numericParam.Min),
                            Maximum = Math.Min(numericParam.Value + fiveDigitsMultiplier*step, numericParam.Max),
                            Value = numericParam.Value,
                            Step = step,
                            OptionChecked = true
                        });
                    }
                }
            }

            return optimizerParamList.ToArray();
        }

        /// <summary>
        /// The step is 10 on five-digit data and 1 otherwise. SlotNumber and NumParam are -1
        /// because SetOptimizedParam routes these entries by type. Example: 200 on five-digit data
        /// gives 100 to 300 in steps of 10, and 50 gives 0 to 150.
        /// </summary>
        private OptimizerParam GetOptimizerParamFromScalarValue(OptimizerParameterType optimizerParameterType, int value,
            int fiveDigitsMultiplier)
        {
            int pt = DataSet.Properties.IsFiveDigits ? 10 : 1;

            return new OptimizerParam
               {
                   ParameterType = optimizerParameterType,
                   SlotNumber = -1,
                   NumParam = -1,
                   Minimum = Math.Max(value - fiveDigitsMultiplier*pt, 0),
                   Maximum = Math.Min(value + fiveDigitsMultiplier*pt, 100000),
                   Value = value,
                   Step = pt,
                   OptionChecked = true
               };
        }

        /// <summary>
        /// Walks positions from _optimizeCount, sweeping each parameter and rescoring the tuned
        /// strategy as the worker result. An accepted result may be collected. If it also beats
        /// _bestScoreValue, its index is recorded and the loop breaks, so RunWorkerCompleted can
        /// publish it and restart at the next index.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = _optimizeCount; i < _paramsToOptimize; i++)
            {
                DoCurrentInnerOptimization(i);

                BacktestObject backtestObject = CalculateStrategy();
                e.Result = backtestObject;

                WriteProgress();
                _optimizeCount++;
                // Successfully optimization process cancellation
                if (_backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                // Rejected results neither enter the collection nor count as improvements.
                if (!IsStrategyAcceptedByCriteria(backtestObject))
                    continue;

                // Pushing also needs profit per day above 1 and a non-empty CollectionId.
                if (backtestObject.AccountStatistics.ProfitPerDay > 1 &&
                    Profile.OptimizerSettings.PushStrategyToCollection &&
                    !string.IsNullOrEmpty(CollectionId))
                {
                    AddStrategyToCollection(backtestObject);
                }

                if (!AreThereBetterStrategyByScore(backtestObject.GetScore(_sortingMethod)))
                    continue;

                // Better Strategy - save the current parameter index
                _bestParamNumber = i;
                _isSuccess = true;

                // Widens the pass back to all parameters and re-estimates the total as completed
                // passes plus one covering the parameters before this one.
                if (Profile.OptimizerSettings.FullOptimization)
                {
                    _paramsToOptimize = _checkedParamCount;
                    _totalCalculations = _outerCount*_optimizedParamCount + GetOptimizationTotalCount(_bestParamNumber);
                    WriteProgress();
                }
                break;
            }

            if (_optimizeCount >= _paramsToOptimize)
                _fullOuter = true;
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Unpacks the count WriteProgress passed as UserState and forwards it with the
            // percentage.
            int count = (int)e.UserState;
            OnCalculationsChanged(new ProgressNumberEventArgs(count) { Progress1 = e.ProgressPercentage });
        }

        /// <summary>
        /// A cancelled run only signals OptimizerReady. Otherwise the result is published. A
        /// finished FullOptimization pass that improved above index 0 starts another pass from 0 to
        /// _bestParamNumber. Any other finished pass ends the run, and an unfinished pass restarts
        /// the worker at _optimizeCount.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                OnOptimizerReady();
                return;
            }

            if (e.Result != null)
                OnStrategyOptimized(new StrategyBacktestEventArgs((BacktestObject) e.Result));

            if (_fullOuter && _isSuccess && _bestParamNumber > 0 && Profile.OptimizerSettings.FullOptimization)
            {
                _outerCount++;
                _optimizeCount = 0;
                _paramsToOptimize = _bestParamNumber;
                _isSuccess = false;
                _fullOuter = false;
            }

            if (_fullOuter)
            {
                _innerOptimization = false;
                OnOptimizerReady();
                return;
            }
            _backgroundWorker.RunWorkerAsync();
        }

        private void WriteProgress()
        {
            // Floors and caps at 100 because the total is an estimate. For example, 37 of 50 gives
            // 74.
            int number = (int) Math.Floor((100.0*_calculationsCount)/_totalCalculations);
            number = number > 100 ? 100 : number;
            _backgroundWorker.ReportProgress(number, _calculationsCount);
        }

        private bool AreThereBetterBestValue(double score)
        {
            lock (_bestStartegyScoreSyncRoot)
            {
                // Only a strictly greater score wins, so a tie keeps the earlier optimum.
                bool isBetter =  score > _bestScore;
                if (isBetter)
                {
                    _bestScore = score;
                }

                return isBetter;
            }
        }

        private bool AreThereBetterStrategyByScore(double score)
        {
            lock (_bestStartegyMultipleScoreSyncRoot)
            {
                bool isBetter =  score > _bestScoreValue;
                if (isBetter)
                {
                    _bestScoreValue = score;
                }
                return isBetter;
            }
        }

        private BacktestObject CalculateStrategy()
        {
            // Counts every backtest, including the baseline, before delegating to the backtest
            // manager.
            Interlocked.Increment(ref _calculationsCount);
            return _backtestManager.CalculateStrategy(_strategy, Profile, DataSet, IntrabarDataSet, TickDataSet);
        }

        private bool IsStrategyAcceptedByCriteria(BacktestObject backtestObject)
        {
            // With TradeUntilMarginCall on, a nonzero MarginCallBar rejects the run outright.
            // Otherwise criteria apply only when UseAcceptanceCriteria is set.
            if (Profile.TradeUntilMarginCall && backtestObject.Backtester.MarginCallBar != 0)
                return false;
            return !Profile.OptimizerSettings.UseAcceptanceCriteria ||
                   backtestObject.AccountStatistics.IsCriteriaPassed;
        }

        private void AddStrategyToCollection(BacktestObject backtestObject)
        {
            // Counts and reports only records the collections manager accepts. This runs on the
            // worker thread, not through ReportProgress.
            if (!_collectionsManager.SetRecord(CollectionId, backtestObject))
                return;

            Interlocked.Increment(ref _strategiesCollected);
            OnCollectedChanged(new ProgressNumberEventArgs(_strategiesCollected));
        }

        private void OnCalculationsChanged(ProgressNumberEventArgs e)
        {
            // Copying the delegate first keeps an unsubscribe between check and call from invoking
            // null.
            EventHandler<ProgressNumberEventArgs> eventHandler = CalculationsChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        private void OnCollectedChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> eventHandler = CollectedChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        private void OnStrategyOptimized(StrategyBacktestEventArgs e)
        {
            EventHandler<StrategyBacktestEventArgs> eventHandler = StrategyOptimized;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Raised when a run finishes or is cancelled.
        /// </summary>
        protected virtual void OnOptimizerReady()
        {
            EventHandler<EventArgs> eventHandler = OptimizerReady;
            if (eventHandler != null)
                eventHandler(this, EventArgs.Empty);
        }
    }
}
