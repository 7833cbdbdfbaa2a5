/*
 * Runs a Monte Carlo robustness check for one named strategy and shows the results on its page.
 * SetView binds the page, fills it from the service settings, hooks the rename and backtest
 * events, and draws the initial balance line and statistics row. Start copies the page options
 * into the service settings and launches a pool task that calls CalculateTest repeatedly, collects
 * each result under a lock, draws its balance line and reports progress. Stop can be reached from
 * the button, the task continuation or View_Closing, and it cancels the run once and rebuilds the
 * grid, where results are ranked by net balance into confidence rows. The fields testResults,
 * isRunning and cancellationTokenSource are shared between the calling thread and the worker.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;
#endregion

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// The MonteCarloPresenter class.
    /// Presenter of the MonteCarloPage.
    /// </summary>
    public class MonteCarloPresenter : IMonteCarloPresenter
    {
        #region Private properties

        private readonly IBacktestManager backtestManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IHelperPresenter helperPresenter;
        /// <summary>
        /// Guards additions to testResults and the paired change of isRunning and cancellation, so
        /// a test cannot be added after Stop has cancelled the run.
        /// </summary>
        private readonly object lockTestResults = new object();
        private readonly IMonteCarloService monteCarloService;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// A new source is created on each Start, and its token is checked by DoTesting before each
        /// test and again under the lock before each addition.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private bool isRunning; // Is test running
        /// <summary>
        /// Copied from the settings at Start and used as the divisor in UpdateProgress. When it is
        /// zero the loop runs no iteration, so UpdateProgress is never called.
        /// </summary>
        private int numberOfTests; // Number of Backtests
        /// <summary>
        /// Replaced by an empty list in SetView and Start. CalculateConfidence swaps it for a
        /// sorted copy, so other code must not hold on to the old instance.
        /// </summary>
        private List<TestResult> testResults; // Test results
        private string strategyName;
        private IMonteCarloPage monteCarloPage;

        #endregion Private properties

        /// <summary>
        /// Constructor
        /// </summary>
        public MonteCarloPresenter(IHelperPresenter helperPresenter, IBacktestManager backtestManager,
            IEventAggregator eventAggregator, IMonteCarloService monteCarloService,
            ISettings settings, ITranslationManager tm)
        {
            // Each dependency is checked before any is stored, so a null argument leaves no
            // half-built presenter behind.
            if (helperPresenter == null)
                throw new ArgumentNullException("helperPresenter");

            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (monteCarloService == null)
                throw new ArgumentNullException("monteCarloService");

            if (settings == null)
                throw new ArgumentNullException("settings");

            if (tm == null)
                throw new ArgumentNullException("tm");

            this.helperPresenter = helperPresenter;
            this.backtestManager = backtestManager;
            this.eventAggregator = eventAggregator;
            this.monteCarloService = monteCarloService;
            this.settings = settings;
            translationManager = tm;
        }

        /// <summary>
        /// The string form of pageDto becomes the strategy name, which keys every backtestManager
        /// and helperPresenter call that follows.
        /// </summary>
        public void SetView(IMonteCarloPage monteCarloPage, object pageDto)
        {
            // Initial setup
            this.monteCarloPage = monteCarloPage;
            strategyName = pageDto.ToString();
            // Change reporting is off while both sections are filled from the stored settings. It
            // is switched back on before OptionChanged validates the filled page.
            this.monteCarloPage.IsReportChanges = false;
            this.monteCarloPage.SetTestsThreadSafe(monteCarloService.Settings);
            this.monteCarloPage.SetOptionsThreadSafe(monteCarloService.Settings);
            this.monteCarloPage.IsReportChanges = true;
            OptionChanged();

            // Hook events
            eventAggregator.StrategyRenamed += EventAggregator_OnStrategyRenamed;
            // Every handler hooked here is removed in View_Closing, so each SetView must be paired
            // with exactly one View_Closing.
            backtestManager.StrategyCalculated += BacktestManager_OnStrategyCalculated;
            backtestManager.StrategyNotCalculated += BacktestManager_OnStrategyNotCalculated;

            // View initialization
            testResults = new List<TestResult>();
            // DrawChart returns at once when no backtest object exists for this name, so an
            // uncalculated strategy shows an empty chart.
            DrawChart(backtestManager.GetBacktestObject(strategyName), translationManager.T("Statistics", "Initial"));
            this.monteCarloPage.UpdateDataGrid(GenerateDataGridTable());

            helperPresenter.StartManage(strategyName);
        }

        public void View_Load()
        {
            helperPresenter.View_Load();
        }

        public void View_Closing()
        {
            // Unhook events
            eventAggregator.StrategyRenamed -= EventAggregator_OnStrategyRenamed;
            backtestManager.StrategyCalculated -= BacktestManager_OnStrategyCalculated;
            backtestManager.StrategyNotCalculated -= BacktestManager_OnStrategyNotCalculated;

            // The events are unhooked before Stop, so no recalculation redraws the page while the
            // run is being wound down.
            Stop();
            helperPresenter.View_Closing();

            // View closing
            ApplyOptionsToMonteCarloSettings();
            if (isRunning)
                helperPresenter.SetStrategyBusyStatus(BusyStatus.Ready);
        }

        public void View_Enter()
        {
            helperPresenter.View_Enter();
        }

        public void View_Leave()
        {
            helperPresenter.View_Leave();
        }

        public void OptionChanged()
        {
            // Validations
            string message = monteCarloPage.AreAnyTestsChecked()
                                 ? string.Empty
                                 : translationManager.T("Interface", "No tests selected. Check at least one test.");

            // The "not calculated" message is set only when a test is selected. For example, with
            // no test checked and no stats buffer, the page shows only the "No tests selected"
            // message.
            if (backtestManager.GetStatsBuffer(strategyName) == null && string.IsNullOrEmpty(message))
                message = translationManager.T("Interface", "The strategy is not calculated.");

            monteCarloPage.SetValidationErrorMessage(message);
        }

        public void ResetSettings()
        {
            // Fresh defaults replace the settings object itself, and then both page sections are
            // refilled from it.
            monteCarloService.Settings = new MonteCarloSettings();
            monteCarloPage.SetTestsThreadSafe(monteCarloService.Settings);
            monteCarloPage.SetOptionsThreadSafe(monteCarloService.Settings);
        }

        public void ControlStrip_StartStopClick(StartStopStatus status)
        {
            if (status == StartStopStatus.Start)
            {
                Start();
                return;
            }

            Stop();
        }

        /// <summary>
        /// isRunning is set first. The options and side bar are then locked, and the grid is reset
        /// so it shows only the initial row, because GenerateDataGridTable ignores testResults.
        /// </summary>
        private void Start()
        {
            isRunning = true;
            monteCarloPage.SetOptionsEnabled(false);
            monteCarloPage.UpdateProgress(0);
            monteCarloPage.DisableSideBar(BusyStatus.Calculating);
            monteCarloPage.ClearChart();
            monteCarloPage.UpdateDataGrid(GenerateDataGridTable());
            helperPresenter.SetStrategyBusyStatus(BusyStatus.Calculating);

            testResults = new List<TestResult>();
            // This must run before numberOfTests is read, so that the count typed on the page is
            // the one used for the loop.
            ApplyOptionsToMonteCarloSettings();
            numberOfTests = monteCarloService.Settings.NumberOfTests;
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            // The continuation calls Stop when the loop ends by itself. Because it shares the
            // token, a cancellation from Stop can cancel the continuation instead, and by then
            // Stop has already done the cleanup.
            Task.Factory.StartNew(() => DoTesting(cancellationToken), cancellationToken)
                .ContinueWith(DoTestingCompleted, cancellationToken);
        }

        private void Stop()
        {
            // This guard makes Stop idempotent. It can be reached from the button, from
            // View_Closing and from the task continuation, and the first call clears isRunning
            // under the lock, together with the cancellation that ends the worker's additions.
            lock (lockTestResults)
            {
                if (!isRunning)
                    return;

                cancellationTokenSource.Cancel();
                isRunning = false;
            }

            // The page is restored outside the lock. Only the isRunning check and the cancellation
            // need to be atomic against the worker.
            monteCarloPage.EnableSideBar();
            monteCarloPage.SetOptionsEnabled(true);
            monteCarloPage.SetStartStopButton(StartStopStatus.Stop);
            helperPresenter.SetStrategyBusyStatus(BusyStatus.Ready);

            // The grid is rebuilt from whatever results were collected before the cancellation,
            // which can be a partial run.
            UpdateDataGrid();
        }

        /// <summary>
        /// Values are copied field by field into the existing settings object, so any settings that
        /// neither page section covers are kept.
        /// </summary>
        private void ApplyOptionsToMonteCarloSettings()
        {
            // Tests settings
            MonteCarloSettings testsCfg = monteCarloPage.GetTestsSettings();
            monteCarloService.Settings.RandomizeFirstBar = testsCfg.RandomizeFirstBar;
            monteCarloService.Settings.RandomizeHistoryData = testsCfg.RandomizeHistoryData;
            monteCarloService.Settings.RandomizeIndicatorParameters = testsCfg.RandomizeIndicatorParameters;
            monteCarloService.Settings.RandomizeSlippage = testsCfg.RandomizeSlippage;
            monteCarloService.Settings.RandomizeSpread = testsCfg.RandomizeSpread;
            monteCarloService.Settings.RandomlyClosePositions = testsCfg.RandomlyClosePositions;
            monteCarloService.Settings.SkipPositionEntries = testsCfg.SkipPositionEntries;
            monteCarloService.Settings.SkipPositionExits = testsCfg.SkipPositionExits;

            // Options settings
            MonteCarloSettings optionsCfg = monteCarloPage.GetOptionSettings();
            monteCarloService.Settings.NumberOfTests = optionsCfg.NumberOfTests;

            monteCarloService.Settings.ChangedBarsPercent = optionsCfg.ChangedBarsPercent;
            monteCarloService.Settings.DataMaxChangeAtrPercent = optionsCfg.DataMaxChangeAtrPercent;
            monteCarloService.Settings.SkipEntriesProbability = optionsCfg.SkipEntriesProbability;
            monteCarloService.Settings.SkipExitsProbability = optionsCfg.SkipExitsProbability;
            monteCarloService.Settings.ClosePositionsProbability = optionsCfg.ClosePositionsProbability;
            monteCarloService.Settings.IndParamsChangeProbability = optionsCfg.IndParamsChangeProbability;
            monteCarloService.Settings.IndParamsMaxChangePercent = optionsCfg.IndParamsMaxChangePercent;

            monteCarloService.Settings.SpreadMin = optionsCfg.SpreadMin;
            monteCarloService.Settings.SpreadMax = optionsCfg.SpreadMax;
            monteCarloService.Settings.SlippageMin = optionsCfg.SlippageMin;
            monteCarloService.Settings.SlippageMax = optionsCfg.SlippageMax;
        }

        private void DoTesting(CancellationToken cancellationToken)
        {
            // The token is checked once per iteration, so a test already inside CalculateTest
            // finishes before the loop notices the cancellation.
            for (int i = 0; i < numberOfTests; i++)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                // The label is 1-based, so i = 0 gives "Test 1".
                string name = "Test " + (i + 1);
                // Calculate a test
                BacktestObject backtestObject = monteCarloService.CalculateTest(strategyName);

                // Draw chart
                if (backtestObject?.StatsBuffer != null)
                {
                    // DoTesting runs on a pool thread and adds to testResults here, while Stop
                    // reads the list through UpdateDataGrid on the caller's thread, so a test
                    // that ends after Stop's cancellation is not added. Only tests with a stats
                    // buffer are added, so the count can be lower than numberOfTests.
                    lock (lockTestResults)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        testResults.Add(TestResult.GenerateFromStatsBuffer(backtestObject.StatsBuffer));
                    }
                    // The chart is drawn outside the lock, so Stop is never blocked by chart
                    // updates.
                    DrawChart(backtestObject, name);
                }

                // Update progress
                UpdateProgress(i + 1);
            } // for each test
        }

        /// <summary>
        /// Plots the balance at each bar from the stats buffer's first bar up to the last bar of
        /// the data set. The BalanceChartDto must therefore hold an entry for every bar index below
        /// dataSet.Bars.
        /// </summary>
        private void DrawChart(BacktestObject backtestObject, string text)
        {
            // Data
            if (backtestObject == null)
                return;

            BalanceChartDto balanceChartDto = backtestObject.BalanceChartDto;
            IDataSet dataSet = backtestObject.Backtester.DataSet;
            int firstBar = backtestObject.StatsBuffer.FirstBar;
            // Chart
            var lineChartDto = new LineChartDto { Text = text };
            // For example, with firstBar 20 and 1000 bars, the line gets 980 points, with times
            // and balances read at the same index.
            for (int i = firstBar; i < dataSet.Bars; i++)
            {
                lineChartDto.Line.Add(dataSet.Time[i], balanceChartDto.Balance[i]);
            }

            monteCarloPage.UpdateChart(lineChartDto);
        }

        private void UpdateProgress(int calculations)
        {
            // Integer arithmetic truncates the result. For example, 3 of 7 tests gives 300 / 7 =
            // 42 percent. The clamps keep the value within 0 to 100.
            int percent = 100 * calculations / numberOfTests;

            if (percent > 100)
                percent = 100;

            if (percent < 0)
                percent = 0;

            monteCarloPage.UpdateProgress(percent);
            monteCarloPage.UpdateCalculations(calculations);
        }

        /// <summary>
        /// Builds a table of nine string columns with translated headers. InsertTestResult fills
        /// the cells by position 0 to 8, so the two column orders must match.
        /// </summary>
        private DataTable GenerateDataGridTable()
        {
            // Table creation
            var dataTable = new DataTable("TableMonteCarlo");
            dataTable.BeginInit();
            dataTable.Columns.Add(translationManager.T("Statistics", "Confidence"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Net balance"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Profit per day"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Sharpe ratio"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Average HPR"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Profit factor"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "System quality number"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Max equity drawdown"), typeof(string));
            dataTable.Columns.Add(translationManager.T("Statistics", "Win/loss ratio"), typeof(string));

            // Backtest initial stats
            IStatsBuffer backtestStats = backtestManager.GetStatsBuffer(strategyName);

            // The "Initial" row is the strategy's own backtest and appears only when its stats
            // buffer exists.
            if (backtestStats != null)
            {
                TestResult testResult = TestResult.GenerateFromStatsBuffer(backtestStats);
                testResult.ConfidenceString = translationManager.T("Statistics", "Initial");
                dataTable.Rows.Add(InsertTestResult(dataTable.NewRow(), testResult));
            }

            // Table update
            dataTable.EndInit();

            return dataTable;
        }

        private void UpdateDataGrid()
        {
            // The table starts with the initial row, and test rows are appended after it.
            DataTable dataTable = GenerateDataGridTable();

            // Tests
            if (testResults.Count > 0)
            {
                // Calculate confidence
                CalculateConfidence();

                // Update data grid
                int prevIntConfidence = 5;
                // The list is sorted by descending net balance, so confidence rises from 5 toward
                // 95 along the loop. Only the first qualifying result in each 5-point bucket
                // becomes a row.
                foreach (TestResult testResult in testResults)
                {
                    // The negated comparison also skips NaN. NaN occurs when every net balance is
                    // equal, because max - min is then 0 and 0/0 gives NaN, so no test rows
                    // appear.
                    if (!(testResult.Confidence >= 10))
                        continue;
                    // Floors the confidence to a multiple of 5. For example, 23.7 becomes 5 * (23
                    // / 5) = 20.
                    int intConfidence = 5 * ((int)testResult.Confidence / 5);

                    // A result with non-positive profit per day does not update prevIntConfidence,
                    // so a later result in the same bucket can still take that bucket's row.
                    if (prevIntConfidence == intConfidence || testResult.MoneyProfitPerDay <= 0)
                        continue;

                    prevIntConfidence = intConfidence;
                    // The stored confidence is overwritten with the bucket value. Each
                    // UpdateDataGrid recomputes it first, so earlier overwrites do not carry over.
                    testResult.Confidence = intConfidence;
                    testResult.ConfidenceString = Math.Round(testResult.Confidence) + " %";
                    dataTable.Rows.Add(InsertTestResult(dataTable.NewRow(), testResult));
                }
            }
            monteCarloPage.UpdateDataGrid(dataTable);
        }

        private void CalculateConfidence()
        {
            // Range of the net balances
            double min = testResults.Min(tr => tr.NetMoneyBalance);
            double max = testResults.Max(tr => tr.NetMoneyBalance);

            // Calculate confidence
            testResults.ForEach(tr => tr.Confidence = GetConfidence(min, max, tr.NetMoneyBalance));

            // Sort list by NetMoneyBalance only
            testResults = testResults.OrderByDescending(tr => tr.NetMoneyBalance).ToList();
        }

        private double GetConfidence(double min, double max, double value)
        {
            // Maps the highest balance to 5 and the lowest to 95, linearly in between. For
            // example, with min 100, max 500 and value 300, the result is 5 + 90 * 200 / 400 = 50.
            return (5.0 + (90.0 * (max - value)/(max - min)));
        }

        private DataRow InsertTestResult(DataRow dataRow, TestResult testResult)
        {
            // Each numeric cell is formatted with two decimals in the current culture.
            dataRow[0] = testResult.ConfidenceString;
            dataRow[1] = testResult.NetMoneyBalance.ToString("F2");
            dataRow[2] = testResult.MoneyProfitPerDay.ToString("F2");
            dataRow[3] = testResult.SharpeRatio.ToString("F2");
            dataRow[4] = testResult.AverageHpr.ToString("F2");
            dataRow[5] = testResult.ProfitFactor.ToString("F2");
            dataRow[6] = testResult.SystemQualityNumber.ToString("F2");
            dataRow[7] = testResult.MaxMoneyEquityDrawdown.ToString("F2");
            dataRow[8] = testResult.WinLossRatio.ToString("F2");
            return dataRow;
        }

        #region Event handlers

        /// <summary>
        /// Only a rename of this page's strategy is followed, so later lookups by strategyName keep
        /// finding it.
        /// </summary>
        private void EventAggregator_OnStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Update name
            if (strategyName != e.OldName)
                return;

            strategyName = e.NewName;
            helperPresenter.ManageStrategyRenamed(strategyName);
        }

        /// <summary>
        /// A successful calculation and a failed one both refresh the page in the same way, and
        /// events for other strategies are ignored.
        /// </summary>
        private void BacktestManager_OnStrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != strategyName)
                return;

            StrategyCalculatedHandler();
        }

        private void BacktestManager_OnStrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != strategyName)
                return;

            StrategyCalculatedHandler();
        }

        /// <summary>
        /// Revalidates first so the error message matches the new stats buffer. It then resets the
        /// grid to the initial row and redraws only the initial balance line, leaving testResults
        /// unchanged.
        /// </summary>
        private void StrategyCalculatedHandler()
        {
            OptionChanged();

            monteCarloPage.UpdateDataGrid(GenerateDataGridTable());
            monteCarloPage.ClearChart();
            DrawChart(backtestManager.GetBacktestObject(strategyName), translationManager.T("Statistics", "Initial"));
        }

        /// <summary>
        /// Runs after DoTesting ends, whether it completed or faulted, unless the shared token
        /// cancelled this continuation first.
        /// </summary>
        private void DoTestingCompleted(Task task)
        {
            Stop();
        }

        #endregion Event handlers

        /// <summary>
        /// A snapshot of one backtest's statistics. The presenter sets Confidence and
        /// ConfidenceString later, while the other values are fixed when the object is created.
        /// </summary>
        private sealed class TestResult
        {
            #region Public properties

            public string ConfidenceString { get; set; }

            public double Confidence { get; set; }

            public double NetMoneyBalance { get; private set; }

            public double MoneyProfitPerDay { get; private set; }

            public double ProfitFactor { get; private set; }

            public double SharpeRatio { get; private set; }

            public double AverageHpr { get; private set; }

            public double SystemQualityNumber { get; private set; }

            public double MaxMoneyEquityDrawdown { get; private set; }

            public double WinLossRatio { get; private set; }

            #endregion Public properties
            #region Public methods

            /// <summary>
            /// Copies the statistics out of the buffer, so later changes to the buffer do not alter
            /// the results already collected. AverageHpr takes the buffer's percent value.
            /// </summary>
            public static TestResult GenerateFromStatsBuffer(IStatsBuffer statsBuffer)
            {
                return new TestResult
                {
                    NetMoneyBalance = statsBuffer.NetMoneyBalance,
                    MoneyProfitPerDay = statsBuffer.MoneyProfitPerDay,
                    ProfitFactor = statsBuffer.ProfitFactor,
                    SharpeRatio = statsBuffer.SharpeRatio,
                    AverageHpr = statsBuffer.AverageHprPercent,
                    SystemQualityNumber = statsBuffer.SystemQualityNumber,
                    MaxMoneyEquityDrawdown = statsBuffer.MaxMoneyEquityDrawdown,
                    WinLossRatio = statsBuffer.WinLossRatio
                };
            }

            #endregion Public methods
        }
    }
}
