/*
 * Runs the generator, multi markets, optimizer and collections pages on one strategy. The
 * constructor loads the momentum indicator, writes a EURUSD H1 bar file into the demo source's
 * data folder and puts a period-5 momentum strategy into the strategy holder. Each test opens a
 * tool page inside the strategy page with ShowToolPage. StartWhenCalculated waits until the
 * strategy's backtest stats exist and Start is enabled before clicking. The tests then poll for
 * the finished run and compare the page's result with a backtest of their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Tests.Core;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The generator, optimizer and collections pages, joined as the program joins them, run on a
    /// strategy of the demo data source filtered by the momentum indicator that the Core tests
    /// compile at run time.
    /// </summary>
    public class AnalysisPagesTests : IDisposable
    {
        /// <summary>
        /// The strategy is held under this name, opened as a page with it and looked up by it in
        /// the backtest manager.
        /// </summary>
        private const string StrategyName = "Momentum";
        private readonly PageHost host = new PageHost();
        private readonly DataId eurusd = new DataId("FSB Demo data", "EURUSD", DataPeriod.H1);
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly IBacktestManager backtestManager;

        public AnalysisPagesTests()
        {
            LoadMomentum(host);
            // The directory may not exist in the new user folders, and WriteAllText would throw
            // without it.
            string dataDir = host.Resolve<IDataSourceManager>().GetFullDataDirPath(eurusd.Source);
            Directory.CreateDirectory(dataDir);
            // NewMarket's text goes into a file named for EURUSD and the 60-minute period.
            File.WriteAllText(Path.Combine(dataDir, "EURUSD60.csv"), AnalysisToolsTests.NewMarket(eurusd, 1).ToCsvString());

            profileManager = host.Resolve<IProfileManager>();
            strategyHolder = host.Resolve<IStrategyHolder>();
            backtestManager = host.Resolve<IBacktestManager>();
            // The holder gets the strategy, with filter period 5, before any page is shown.
            strategyHolder.SetStrategy(NewStrategy(host.Resolve<IIndicatorManager>(), 5));
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary> Adds the momentum indicator to the user's indicators, as a user does, and loads them again. </summary>
        internal static void LoadMomentum(PageHost host)
        {
            var indicatorManager = host.Resolve<IIndicatorManager>();
            File.WriteAllText(Path.Combine(host.Resolve<IDirStructure>().PathIndicators, "MomentumSign.cs"), AnalysisToolsTests.Momentum);
            // Loading reads the new file from the indicators folder, and combining follows so the
            // manager offers the momentum indicator with the others.
            indicatorManager.LoadCustomIndicators();
            indicatorManager.CombineAllIndicators();
        }

        /// <summary> The momentum strategy; the generator may change only the filter's parameters. </summary>
        private IStrategy NewStrategy(IIndicatorManager indicatorManager, int period)
        {
            IStrategy strategy = AnalysisToolsTests.NewStrategy(indicatorManager, eurusd, profileManager.LastUsedProfileName, period);
            // Slot 1 is Linked and every other slot Locked.
            foreach (IIndicatorSlot slot in strategy.Slot)
                slot.SlotLockStatus = slot.SlotNumber == 1 ? SlotLockStatus.Linked : SlotLockStatus.Locked;
            return strategy;
        }

        /// <summary> Opens the strategy page and, in it, the tool page of its side bar. </summary>
        private Control ShowToolPage(string pageName)
        {
            // The strategy name is the page's DTO, so the page opens on that strategy.
            var strategyPage = host.Show<StrategyPage>("Strategy Page", StrategyName);
            strategyPage.SetActivePage(pageName, StrategyName);
            return (Control) strategyPage.Content;
        }

        private void StartWhenCalculated(Control page)
        {
            // Single throws unless exactly one btnStartStop is on the page.
            Button start = PageHost.Find<Button>(page).Single(button => button.Name == "btnStartStop");
            // Waits up to 60 seconds for both the strategy's stats buffer and an enabled button;
            // only then is the click made.
            Assert.True(host.WaitFor(() => backtestManager.GetStatsBuffer(StrategyName) != null && start.Enabled, 60));
            start.PerformClick();
        }

        [Fact]
        public void GeneratorStartedFromItsPageFillsTheCollectionWhoseTopStrategiesPassTheCriteria()
        {
            IProfile profile = profileManager.GetProfile(profileManager.LastUsedProfileName);
            // Sets a minimum of 50 trades as acceptance, one thread, no out-of-sample part, at
            // most one open logic slot and no close logic slots. ChangeProfile stores the edited
            // profile.
            profile.AcceptanceCriteria.UseMinCountOfTrades = true;
            profile.AcceptanceCriteria.MinCountOfTrades = 50;
            profile.GeneratorSettings.ParallelThreads = 1;
            profile.GeneratorSettings.OOSPercent = 0;
            profile.GeneratorOptions.MaxOpenLogicSlots = 1;
            profile.GeneratorOptions.MaxCloseLogicSlots = 0;
            profileManager.ChangeProfile(profile);
            var collections = host.Resolve<ICollectionsManager>();

            Control generator = ShowToolPage("Generator");
            StartWhenCalculated(generator);
            // Waits until some collection holds three or more records; then the same button stops
            // the generator.
            Assert.True(host.WaitFor(() => collections.Collections.Any(id => collections.RecordsList(id).Count >= 3), 60));
            PageHost.Find<Button>(generator).Single(button => button.Name == "btnStartStop").PerformClick();

            var page = host.Show<CollectionsPage>("Collections");
            TopStrategyRecord[] records = PageHost.Find<TopStrategyRecord>(page).ToArray();
            // Takes the records of the first collection, to compare with what the page shows.
            List<CollectionDto> collected = collections.RecordsList(collections.Collections[0]);
            Assert.True(records.Length >= 3);
            // Each shown record must match exactly one collected entry by strategy hash, and that
            // entry must have passed the criteria.
            Assert.All(records, record => Assert.True(
                collected.Single(dto => dto.Strategy.StrategyHash == record.Strategy.StrategyHash).IsCriteriaPassed));
        }

        [Fact]
        public void MultiMarketsStartedFromItsPageDrawsTheBalanceOfThePlainBacktest()
        {
            Control page = ShowToolPage("Multi Markets");
            // Adds one market to the list before starting.
            PageHost.Find<Button>(page).Single(button => button.Name == "btnAddMarket").PerformClick();
            StartWhenCalculated(page);
            Button start = PageHost.Find<Button>(page).Single(button => button.Name == "btnStartStop");
            var chart = PageHost.Find<System.Windows.Forms.DataVisualization.Charting.Chart>(page).Single();
            // The run is finished when the button is enabled and reads Start again, and the chart
            // has one series.
            Assert.True(host.WaitFor(() => start.Enabled && start.Text == "Start" && chart.Series.Count == 1, 60));

            IStatsBuffer plain = backtestManager.GetStatsBuffer(StrategyName);
            // The series' last point must equal the plain backtest's net money balance to six
            // decimals.
            Assert.Equal(plain.NetMoneyBalance, chart.Series[0].Points.Last().YValue, 6);
        }

        [Fact]
        public void OptimizerStartedFromItsPageAppliesTheBestValueOfTheCheckedParameter()
        {
            IProfile profile = profileManager.GetProfile(profileManager.LastUsedProfileName);
            profile.OptimizerSettings.UseAcceptanceCriteria = false;
            profile.OptimizerSettings.FullOptimization = false;
            profile.OptimizerSettings.OOSPercent = 0;
            profileManager.ChangeProfile(profile);

            Control optimizer = ShowToolPage("Optimizer");
            OptionStripOptimizerParameter[] strips = PageHost.Find<OptionStripOptimizerParameter>(optimizer).ToArray();
            // Every parameter is unchecked, then only slot 1's first numeric parameter, the
            // period, is checked.
            foreach (OptionStripOptimizerParameter strip in strips)
                strip.OptionChecked = false;
            OptionStripOptimizerParameter period = strips.Single(strip => strip.SlotNumber == 1 && strip.NumParam == 0);
            period.OptionChecked = true;
            // The range is 1 to 30 in steps of 1, so 30 values are tried.
            period.NudMinimum = new NudDto { Minimum = 1, Maximum = 40, Increment = 1, Value = 1 };
            period.NudMaximum = new NudDto { Minimum = 1, Maximum = 40, Increment = 1, Value = 30 };
            period.NudStep = new NudDto { Minimum = 1, Maximum = 10, Increment = 1, Value = 1 };
            StartWhenCalculated(optimizer);
            Button start = PageHost.Find<Button>(optimizer).Single(button => button.Name == "btnStartStop");
            Assert.True(host.WaitFor(() => start.Enabled && start.Text == "Start", 60));

            IDataSet dataSet = host.Resolve<IDataHolder>().GetData(eurusd);
            var indicatorManager = host.Resolve<IIndicatorManager>();
            // Runs the same backtest for each period from 1 to 30, so balances[0] is period 1 and
            // balances[29] is period 30.
            double[] balances = Enumerable.Range(1, 30).Select(value =>
            {
                BacktestObject backtest = backtestManager.CalculateStrategy(NewStrategy(indicatorManager, value), profile, dataSet, null, null);
                backtestManager.CalculateStats(backtest);
                return backtest.GetScore(SortingMethod.Balance);
            }).ToArray();
            // Reads the period the optimizer left in the held strategy.
            double applied = strategyHolder.GetStrategy(StrategyName).Slot[1].IndParam.NumParam[0].Value;
            // The periods must differ in balance; otherwise any applied value would pass.
            Assert.True(balances.Distinct().Count() > 1);
            // For example, an applied period of 12 is checked against balances[11].
            Assert.Equal(balances.Max(), balances[(int) applied - 1]);
        }

        [Fact]
        public void AStrategySavedFromTheCollectionsPageWithoutALicenceIsNotWritten()
        {
            // The workspace, once loaded in the main window, handles the page's save request.
            using (var mainWindow = new Form())
            {
                // The workspace is placed in the form and shown before the editor is opened.
                mainWindow.Controls.Add((Control) host.Resolve<IWorkspace>());
                mainWindow.Show();
                Control editor = ShowToolPage("Editor");
                // Stats must exist before the strategy is added to a collection.
                Assert.True(host.WaitFor(() => backtestManager.GetStatsBuffer(StrategyName) != null, 60));
                // The editor's private btnAddToCollection field is read by name and clicked.
                PageHost.Field<ToolStripButton>(editor, "btnAddToCollection").PerformClick();
                var page = host.Show<CollectionsPage>("Collections");
                // OnClick is protected, so it is invoked through reflection on the page's single
                // record, raising Click as a user's click would.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(PageHost.Find<TopStrategyRecord>(page).Single(), new object[] {EventArgs.Empty});

                // Each dialog that the save opens is noted and closed.
                var dialogs = new List<string>();
                // A Windows Forms timer ticks on this thread. A modal dialog runs its own message
                // loop, so the ticks still come while the click below waits on a dialog.
                using (var timer = new Timer {Interval = 100, Enabled = true})
                {
                    timer.Tick += (sender, e) =>
                    {
                        // Copied to an array first, because closing a form changes
                        // Application.OpenForms during the loop.
                        foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray())
                        {
                            dialogs.Add(dialog.Text);
                            dialog.Close();
                        }
                    };
                    // The save is clicked while the timer runs, and the timer is disposed once the
                    // click returns.
                    PageHost.Field<ToolStripButton>(page, "btnSaveAsStrategy").PerformClick();
                }

                // Expects exactly one dialog, the licence notice, and no strategy file in the
                // strategies folder.
                Assert.Equal(new[] {"A professional license is required!"}, dialogs);
                Assert.Empty(Directory.GetFiles(host.Resolve<IDirStructure>().PathStrategies, "*.xml"));
            }
        }
    }
}
