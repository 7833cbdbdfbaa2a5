/*
 * Runs the same strategy's backtest once for each checked interpolation method on a
 * BackgroundWorker thread and keeps each run's per-bar balance line so the results can be
 * compared. Start loads the data sets and counts the planned runs, then the worker loops over the
 * checked methods, reports progress after every backtest, and passes a ComparatorDto to
 * ComparatorReady when it completes or is cancelled. The Random method is run RandomLines times
 * and reduced to a mean line with per-bar upper and lower bounds. A Start while a run is active is
 * ignored, and Stop does nothing unless one is active.
 */
using System;
using System.ComponentModel;
using System.Threading;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Comparator
{
    public class ComparatorService :  IComparatorService
    {
        private readonly IBacktestManager _backtestManager;
        private readonly IDataHolder _dataHolder;

        // Field used in calculations
        private int _currentCalculation;
        private IDataSet _dataSet;
        /// <summary>
        /// Kept as a double so the percentage in ReportCalculationProgress is worked out with
        /// floating-point division rather than integer division.
        /// </summary>
        private double _totalCalculations;
        private IIntrabarDataSet _intrabarDataSet;
        private bool _isRunning;
        private ComparatorOptions _comparatorOptions;
        private IProfile _profile;
        private ITickDataSet _tickDataSet;

        // Calculation process
        private readonly BackgroundWorker _calculationProcess;

        public event EventHandler<ComparatorDtoEventArgs> ComparatorReady;
        public event EventHandler<ProgressNumberEventArgs> CalculationsChanged;

        public ComparatorService(IBacktestManager backtestManager, IDataHolder dataHolder)
        {
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            _backtestManager = backtestManager;
            _dataHolder = dataHolder;
            
            _calculationProcess = new BackgroundWorker
                                      {
                                          WorkerReportsProgress = true,
                                          WorkerSupportsCancellation = true
                                      };
            _calculationProcess.DoWork += backgroundWorker_DoWork;
            _calculationProcess.ProgressChanged += backgroundWorker_ProgressChanged;
            _calculationProcess.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        
        public void Start(ComparatorOptions optionsParam, IProfile profileParam, IStrategy strategy)
        {
            // Both flags are checked because Stop clears _isRunning at once, while IsBusy stays
            // true until the worker has finished, so a Start just after Stop is still refused.
            if (_isRunning || _calculationProcess.IsBusy) return;
            _isRunning = true;

            _comparatorOptions = optionsParam;
            _profile = profileParam;
            // The comparison runs without margin calls, on the copy of the profile it is handed.
            _profile.TradeUntilMarginCall = false;
            // Must run before RunWorkerAsync, because the worker reads the data sets and run
            // totals that PrepareData sets.
            PrepareData(strategy);
            _calculationProcess.RunWorkerAsync(strategy);            
        }

        public void Stop()
        {
            if (!_isRunning) return;

            _isRunning = false;
            // CancelAsync only sets CancellationPending, which the worker checks between
            // backtests, so the backtest in progress finishes and RunWorkerCompleted still fires
            // with the lines gathered so far.
            _calculationProcess.CancelAsync();
        }

        private void PrepareData(IStrategy istrategy)
        {
            _dataSet = _dataHolder.GetData(istrategy.TradeContext.DataId);
            _intrabarDataSet = _dataHolder.GetIntrabarData(istrategy.TradeContext.DataId);
            _tickDataSet = _dataHolder.GetTickData(istrategy.TradeContext.DataId);
            _currentCalculation = 0;

            _totalCalculations = 0;
            // One run is counted per checked method, and Random then adds its extra runs; for
            // example, three checked methods including Random with RandomLines = 20 give 3 + 19 =
            // 22.
            foreach (var check in _comparatorOptions.IsMethodCheck)
                if (check)
                    _totalCalculations++;
            if (_comparatorOptions.IsMethodCheck[(int) InterpolationMethod.Random])
                _totalCalculations += _comparatorOptions.RandomLines - 1; // For random the accounted calculations are less
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var comparatorDto = new ComparatorDto {MethodResult = new Dictionary<InterpolationMethod, double[]>()};
            var istrategy = (IStrategy) e.Argument;
            BacktestObject backtestObject = null;

            // Each array index is cast to InterpolationMethod, so the positions in IsMethodCheck
            // must match the enum values.
            for (var method = 0; method < _comparatorOptions.IsMethodCheck.Length; method++)
            {
                if (!_comparatorOptions.IsMethodCheck[method]) continue;

                var interpolation = (InterpolationMethod) method;
                // The one strategy object is changed and reused for every run, so afterwards it
                // keeps the last checked method.
                istrategy.InterpolationMethod = interpolation;

                if (interpolation == InterpolationMethod.Random)
                {
                    var randomDictionary = new Dictionary<int, double[]>();
                    for (var i = 0; i < _comparatorOptions.RandomLines; i++)
                    {
                        // A break here still sends the lines gathered so far to
                        // CalculateRandomLines.
                        if (_calculationProcess.CancellationPending) break;
                        backtestObject = CalculateStrategy(istrategy);
                        randomDictionary.Add(i, GetBalanceLine(backtestObject));
                        ReportCalculationProgress();
                    }
                    CalculateRandomLines(randomDictionary, ref comparatorDto);                                         
                }
                else // Comparison methods
                {
                    backtestObject = CalculateStrategy(istrategy);
                    comparatorDto.MethodResult.Add(interpolation, GetBalanceLine(backtestObject));
                    ReportCalculationProgress();
                }

                if (_calculationProcess.CancellationPending)
                    break;
            }

            // Stays null when no backtest ran, and then the result carries only whatever
            // MethodResult holds, without FirstBar or scan details.
            if (backtestObject != null)
            {
                comparatorDto.FirstBar = istrategy.FirstBar;
                comparatorDto.IsScanPerformed = backtestObject.Backtester.IsScanPerformed;
                if (_intrabarDataSet != null && _intrabarDataSet.IntraBarsPeriods != null)
                    comparatorDto.IntrabarPeriods = _intrabarDataSet.IntraBarsPeriods;
                if (_tickDataSet != null && _tickDataSet.TickStats != null)
                    comparatorDto.TickStats = _tickDataSet.TickStats;
            }

            e.Result = comparatorDto;
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the count of runs started so far, which is sent along with the
            // percentage.
            OnCalculationsChanged(new ProgressNumberEventArgs((int) e.UserState) {Progress1 = e.ProgressPercentage});
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared here as well as in Stop so that a run that finishes on its own allows the
            // next Start.
            _isRunning = false;
            OnComparatorReady(new ComparatorDtoEventArgs((ComparatorDto) e.Result));
        }

        private double[] GetBalanceLine(BacktestObject backtestObject)
        {
            // The line has one value for each bar of the loaded data set.
            var totalBars = _dataSet.Bars;
            // IsInfoInCurrency picks the money balance over the plain balance for every bar.
            var info = _profile.IsInfoInCurrency;
            var result = new double[totalBars];

            for (var bar = 0; bar < totalBars; bar++)
                result[bar] = info
                                  ? backtestObject.Backtester.MoneyBalance(bar)
                                  : backtestObject.Backtester.Balance(bar);

            return result;
        }

        private void CalculateRandomLines(Dictionary<int, double[]> dictionary, ref ComparatorDto comparatorDto)
        {
            // With no random lines, nothing is added and MethodResult has no Random entry.
            if (dictionary.Count == 0)
                return;

            // A single line is used as it is, and the upper and lower bound arrays are left unset.
            if (dictionary.Count == 1)
            {
                comparatorDto.MethodResult.Add(InterpolationMethod.Random, dictionary[0]);
                return;
            }

            // The first line's length is used for all of them, which holds because each line comes
            // from GetBalanceLine over the same _dataSet.
            var totalBars = dictionary[0].Length;
            comparatorDto.RandomLowerLine = new double[totalBars];
            comparatorDto.RandomUpperLine = new double[totalBars];
            comparatorDto.MethodResult.Add(InterpolationMethod.Random, new double[totalBars]);
            // For each bar, the lines give a maximum, a minimum and a mean; for example, values
            // 100, 120 and 110 give an upper of 120, a lower of 100 and a Random value of 110.
            for (var bar = 0; bar < totalBars; bar++)
            {
                var upper = double.MinValue;
                var lower = double.MaxValue;
                double sum = 0;
                for (var j = 0; j < dictionary.Count; j++)
                {
                    var temp = dictionary[j][bar];
                    if (lower > temp) lower = temp;
                    if (upper < temp) upper = temp;
                    sum += temp;
                }
                comparatorDto.RandomUpperLine[bar] = upper;
                comparatorDto.RandomLowerLine[bar] = lower;
                comparatorDto.MethodResult[InterpolationMethod.Random][bar] = sum/dictionary.Count;
            }
        }

        private void ReportCalculationProgress()
        {
            // For example, run 5 of 22 gives floor(500 / 22.0) = 22 percent, and the result is
            // capped at 100.
            var currentProcent = (int) Math.Floor(100*_currentCalculation/_totalCalculations);
            currentProcent = currentProcent > 100 ? 100 : currentProcent;
            _calculationProcess.ReportProgress(currentProcent, _currentCalculation);
        }

        private BacktestObject CalculateStrategy(IStrategy istrategy)
        {
            // The counter goes up before the backtest, so the first report is for run 1.
            Interlocked.Increment(ref _currentCalculation);
            var backtestObject = _backtestManager.CalculateStrategy(istrategy, _profile, _dataSet, _intrabarDataSet, _tickDataSet);
            // Statistics are worked out right after each backtest, before its balance line is
            // read.
            _backtestManager.CalculateStats(backtestObject);
            return backtestObject;
        }

        private void OnComparatorReady(ComparatorDtoEventArgs comparatorDtoEventArgs)
        {
            // The handler is copied to a local so that the null check and the call use the same
            // delegate.
            var dcomparatorDtoEventArgs = ComparatorReady;
            if (dcomparatorDtoEventArgs != null)
            {
                dcomparatorDtoEventArgs(this, comparatorDtoEventArgs);
            }
        }

        private void OnCalculationsChanged(ProgressNumberEventArgs progressNumberEventArgs)
        {
            var dProgressNumberEventArgs = CalculationsChanged;
            if (dProgressNumberEventArgs != null)
            {
                dProgressNumberEventArgs(this, progressNumberEventArgs);
            }
        }
    }
}
