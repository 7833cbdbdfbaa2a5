/*
 * Tests the generator, optimizer, Monte Carlo, multi-tester, multi-markets, comparator,
 * collections and portfolio tools against two synthetic hourly markets that differ only in their
 * random seed. The constructor writes a custom filter's source to a per-test folder, compiles and
 * combines the indicators, and then wires every service around one shared profile, logger,
 * settings and market dictionary. Each test builds its own strategies with NewStrategy, runs one
 * tool, and usually waits on a ManualResetEventSlim that the tool's ready or progress event sets.
 * It then checks the tool's output against direct back-tests that run through the same
 * BacktestManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Backtest;
using ForexStrategyBuilder.Core.Comparator;
using ForexStrategyBuilder.Core.Generator;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Optimizer;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// The analysis tools over two small markets, each running its back-tests through the
    /// program's own back-test manager. The entry filter is a custom indicator compiled at run
    /// time, since the built-in filters allow both directions alike.
    /// </summary>
    public class AnalysisToolsTests : IDisposable
    {
        /// <summary>
        /// Source of a filter that allows only one direction per bar. From bar period + 1 on, it
        /// compares Close[bar - 1] with Close[bar - 1 - period], so it reads only closes that come
        /// before the bar. With period 5, bar 6 compares Close[5] with Close[0]. Under "Follow", a
        /// rise sets Long to 1 and Short to 0. Under "Oppose", the two swap. A change of exactly
        /// zero counts as not rising, so Follow gives Short there. Bars before FirstBar stay 0 in
        /// both components.
        /// </summary>
        internal const string Momentum = @"
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

public class MomentumSign : Indicator
{
    public MomentumSign()
    {
        IndicatorName = ""Momentum Sign"";
        PossibleSlots = new[] {SlotTypes.OpenFilter};
    }

    public override void Initialize(SlotTypes slotType)
    {
        IndParam = new IndicatorParam {IndicatorName = IndicatorName, SlotType = slotType, ExecutionTime = ExecutionTime.AtBarClosing};
        IndParam.ListParam[0] = new ListParam {Caption = ""Logic"", ItemList = new[] {""Follow"", ""Oppose""}, Text = ""Follow"", Enabled = true, ToolTip = ""Logic""};
        IndParam.NumParam[0] = new NumericParam {Caption = ""Period"", Value = 5, Min = 1, Max = 40, Enabled = true, ToolTip = ""Period""};
    }

    public override void Calculate(IDataSet dataSet)
    {
        DataSet = dataSet;
        int period = (int) IndParam.NumParam[0].Value;
        var up = new double[dataSet.Bars];
        var down = new double[dataSet.Bars];
        for (int bar = period + 1; bar < dataSet.Bars; bar++)
        {
            double change = dataSet.Close[bar - 1] - dataSet.Close[bar - 1 - period];
            up[bar] = change > 0 == (IndParam.ListParam[0].Index == 0) ? 1 : 0;
            down[bar] = 1 - up[bar];
        }
        Component = new[]
        {
            new IndicatorComp {CompName = ""Long"", DataType = IndComponentType.AllowOpenLong, FirstBar = period + 1, Value = up},
            new IndicatorComp {CompName = ""Short"", DataType = IndComponentType.AllowOpenShort, FirstBar = period + 1, Value = down}
        };
    }
}";

        /// <summary>
        /// Each test gets a fresh instance of this class, so every field below is rebuilt per test
        /// and the profile's settings do not carry over between tests.
        /// </summary>
        private readonly UserFolders folders = new UserFolders();
        private readonly ListLogger logger = new ListLogger();
        private readonly Settings settings = new Settings();
        private readonly IoHelper ioHelper = new IoHelper();
        private readonly Profile profile = new Profile();
        private readonly StrategyHolder strategyHolder = new StrategyHolder();
        /// <summary>
        /// Holds the data sets that the data holder's members answer from, keyed by DataId. Only
        /// eurusd and gbpusd are ever added.
        /// </summary>
        private readonly Dictionary<DataId, IDataSet> markets = new Dictionary<DataId, IDataSet>();
        private readonly IDirStructure dirStructure;
        private readonly IndicatorManager indicatorManager;
        private readonly TranslationManager translationManager;
        private readonly IDataHolder dataHolder;
        private readonly IProfileManager profileManager;
        private readonly BacktestManager backtestManager;
        private readonly DataId eurusd = new DataId("Test", "EURUSD", DataPeriod.H1);
        private readonly DataId gbpusd = new DataId("Test", "GBPUSD", DataPeriod.H1);

        public AnalysisToolsTests()
        {
            // Writes the indicator source before LoadCustomIndicators runs. The same folder is
            // given as PathIndicators below.
            File.WriteAllText(Path.Combine(folders.Root, "MomentumSign.cs"), Momentum);
            // Every path member points at the same folder. The indicator source, saved
            // collections, market lists and the generator data base therefore all share it, and
            // the reload tests read back from it.
            dirStructure = Fake<IDirStructure>.Create(new Dictionary<string, object>
            {
                {"PathIndicators", folders.Root}, {"PathSystem", folders.Root}, {"PathStrategies", folders.Root}, {"PathUserFiles", folders.Root}
            });
            // Runs three steps in order: build the manager, load the custom indicators, then
            // combine. CreateIndicator("Momentum Sign") in NewSlot depends on all three having
            // run.
            indicatorManager = new IndicatorManager(
                new CompilationManager(new CSharpCompiler(), new Libraries(ioHelper, logger)), dirStructure, settings, logger);
            indicatorManager.LoadCustomIndicators();
            indicatorManager.CombineAllIndicators();
            translationManager = new TranslationManager(dirStructure, ioHelper, logger);

            // Seeds 1 and 2 give the two markets different cycles and noise. This is what lets the
            // multi-markets test expect different balances.
            markets[eurusd] = NewMarket(eurusd, 1);
            markets[gbpusd] = NewMarket(gbpusd, 2);
            // Answers with the market for a known DataId and null for any other. GetData and
            // GetLoadedData share this function, and IsData is true only for the two keys.
            Func<object[], object> held = args => markets.ContainsKey((DataId) args[0]) ? markets[(DataId) args[0]] : null;
            dataHolder = Fake<IDataHolder>.Create(new Dictionary<string, object>
            {
                {"IsData", (Func<object[], object>) (args => markets.ContainsKey((DataId) args[0]))}, {"GetData", held}, {"GetLoadedData", held}
            });
            // Hands the tools this very profile object. Settings that a test changes on profile,
            // such as the acceptance criteria, are the ones the tools then see.
            profileManager = Fake<IProfileManager>.Create(new Dictionary<string, object>
            {
                {"GetProfile", profile}, {"ProfilesNames", new[] {profile.ProfileName}}
            });
            var factory = new BacktestFactory(dirStructure, Fake<ICompilationManager>.Create(), Fake<IDialogService>.Create(),
                settings, logger, translationManager);
            backtestManager = new BacktestManager(factory, indicatorManager, dataHolder, profileManager);
        }

        public void Dispose()
        {
            // Disposes the per-test folder object that holds the indicator source and the saved
            // files.
            folders.Dispose();
        }

        /// <summary> 600 hourly bars of a cycle with noise, the same for the same seed. </summary>
        internal static IDataSet NewMarket(DataId dataId, int seed)
        {
            // A fixed seed makes the series repeatable, so a direct back-test of the same DataId
            // sees the same bars that a tool saw.
            var random = new Random(seed);
            var dataSet = new DataSet(dataId.Symbol, dataId.Period, 600)
            {
                DataId = dataId, Properties = new InstrumentProperties(dataId.Symbol, InstrumentType.Forex)
            };
            // Starts at 1.3, so bar 0 opens at 1.3. After that, each bar opens at the previous
            // close, which leaves no gaps between bars.
            double close = 1.3;
            for (int bar = 0; bar < dataSet.Bars; bar++)
            {
                double open = close;
                // A sine around 1.3 with amplitude 0.02, plus noise within ±0.001. With seed 1 the
                // divisor is 16, so one cycle lasts about 2π·16 ≈ 100 bars. With seed 2 it is
                // about 107 bars.
                close = 1.3 + 0.02 * Math.Sin(bar / (15.0 + seed)) + 0.002 * (random.NextDouble() - 0.5);
                dataSet.Time[bar] = new DateTime(2021, 1, 4).AddHours(bar);
                dataSet.Open[bar] = open;
                dataSet.Close[bar] = close;
                // High and low stretch the body by up to 0.001 each way, so High is at least the
                // larger of open and close and Low at most the smaller.
                dataSet.High[bar] = Math.Max(open, close) + 0.001 * random.NextDouble();
                dataSet.Low[bar] = Math.Min(open, close) - 0.001 * random.NextDouble();
                dataSet.Volume[bar] = 100;
            }
            return dataSet;
        }

        internal static IIndicatorSlot NewSlot(IIndicatorManager indicatorManager, string indicatorName, SlotTypes slotType, int slotNumber)
        {
            IIndicator indicator = indicatorManager.CreateIndicator(indicatorName);
            indicator.Initialize(slotType);
            // The open filter goes to logical group "A" and the other slots to "a".
            return new IndicatorSlot
            {
                IndicatorName = indicatorName, IndParam = indicator.IndParam, SlotNumber = slotNumber,
                SlotType = slotType, LogicalGroup = slotType == SlotTypes.OpenFilter ? "A" : "a", IsDefined = true
            };
        }

        /// <summary> Bar Opening, filtered by the momentum of the period, and Bar Closing. </summary>
        internal static IStrategy NewStrategy(IIndicatorManager indicatorManager, DataId dataId, string profileName, int period = 5)
        {
            var strategy = new Strategy(1, 0) {StrategyName = "Momentum", ProfileName = profileName};
            strategy.TradeContext.DataId = dataId;
            strategy.Slot[0] = NewSlot(indicatorManager, "Bar Opening", SlotTypes.Open, 0);
            strategy.Slot[1] = NewSlot(indicatorManager, "Momentum Sign", SlotTypes.OpenFilter, 1);
            // Sets the period after Initialize, which would otherwise reset it to the default of
            // 5.
            strategy.Slot[1].IndParam.NumParam[0].Value = period;
            strategy.Slot[2] = NewSlot(indicatorManager, "Bar Closing", SlotTypes.Close, 2);
            return strategy;
        }

        private IStrategy NewStrategy(DataId dataId, int period = 5)
        {
            return NewStrategy(indicatorManager, dataId, profile.ProfileName, period);
        }

        private BacktestObject Backtest(IStrategy strategy)
        {
            DataId dataId = strategy.TradeContext.DataId;
            // Runs the strategy over the market stored for its own DataId and the shared profile.
            // The two null arguments are passed as they stand.
            BacktestObject backtestObject = backtestManager.CalculateStrategy(strategy, profile, markets[dataId], null, null);
            // Statistics come in a second call after the run. The scores and counters that the
            // tests read come after both calls.
            backtestManager.CalculateStats(backtestObject);
            return backtestObject;
        }

        private CollectionsManager NewCollectionsManager(string collectionFile = null)
        {
            return new CollectionsManager(logger, ioHelper, dirStructure,
                Fake<IDialogService>.Create(new Dictionary<string, object> {{"OpenCollectionDialog", collectionFile}}),
                new StrategySerializer(), new StrategyParser(indicatorManager), new ArrayHelper(), profileManager,
                Fake<IDataSourceManager>.Create(new Dictionary<string, object> {{"DataSourceNames", new[] {"Test"}}, {"IsSymbol", true}}),
                settings, translationManager);
        }

        private static void Wait(ManualResetEventSlim done)
        {
            // Fails the test with a message instead of hanging when the tool never raises its
            // event within 60 seconds.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "The tool did not finish in time.");
        }

        [Fact]
        public void GeneratorCollectsOnlyStrategiesThatPassTheCriteriaAndKeepsTheirIndicatorsInItsDataBase()
        {
            // Lets a strategy pass only with at least 50 trades. The assertions below check every
            // collected record against this limit with a fresh back-test.
            profile.AcceptanceCriteria.UseMinCountOfTrades = true;
            profile.AcceptanceCriteria.MinCountOfTrades = 50;
            // One thread, no normalization, and at most one open logic slot and no close logic
            // slot. The generator thus works on the entry filter only.
            profile.GeneratorSettings.ParallelThreads = 1;
            profile.GeneratorSettings.IsNormalization = false;
            profile.GeneratorOptions.MaxOpenLogicSlots = 1;
            profile.GeneratorOptions.MaxCloseLogicSlots = 0;
            var dbManager = new GeneratorDbManager(dirStructure, ioHelper, logger);
            dbManager.LoadDataBase();
            var template = new Strategy();
            template.Slot[0] = NewSlot(indicatorManager, "Bar Opening", SlotTypes.Open, 0);
            template.Slot[1] = NewSlot(indicatorManager, "Bar Closing", SlotTypes.Close, 1);
            var collections = NewCollectionsManager();
            // The strategy manager member GetNewStrategy answers with a template that holds just
            // the open and close slots.
            var generator = new GeneratorService(backtestManager, collections, dbManager, indicatorManager,
                Fake<IStrategyManager>.Create(new Dictionary<string, object> {{"GetNewStrategy", template}}))
            {
                Profile = profile, CollectionId = "Generated", DataSet = markets[eurusd]
            };
            var names = new IndicatorNamesBySlots
            {
                OpenSlotIndicators = {"Bar Opening"}, OpenFilterIndicators = {"Momentum Sign"}, CloseSlotIndicators = {"Bar Closing"}
            };
            var collected = new ManualResetEventSlim();
            // Sets the event once the collection reports at least three strategies. The generator
            // keeps running until Stop.
            generator.CollectedChanged += (sender, e) => { if (e.Progress >= 3) collected.Set(); };

            IStrategy initial = NewStrategy(eurusd);
            // Marks the momentum slot of the starting strategy as linked.
            initial.Slot[1].SlotLockStatus = SlotLockStatus.Linked;
            generator.Start(names, initial);
            Wait(collected);
            generator.Stop();
            // Gives the generator half a second after Stop before the data base is saved and the
            // records are read.
            Thread.Sleep(500);
            dbManager.SaveDataBase();

            List<CollectionDto> records = collections.RecordsList("Generated").ToList();
            Assert.True(records.Count >= 3);
            Assert.All(records, record => Assert.True(record.IsCriteriaPassed));
            Assert.All(records, record => Assert.True(Backtest(record.Strategy).Backtester.TotalTrades >= 50));
            // The collection must list balances from highest to lowest.
            Assert.Equal(records.Select(record => record.Balance).OrderByDescending(balance => balance), records.Select(record => record.Balance));

            var reloaded = new GeneratorDbManager(dirStructure, ioHelper, logger);
            reloaded.LoadDataBase();
            // A new manager that reads the saved data base must find at least one use of Bar
            // Opening in the open slot for eurusd.
            Assert.True(reloaded.GetRecord(eurusd).GetData(SlotTypes.Open)["Bar Opening"] >= 1);
        }

        [Fact]
        public void OptimizerLeavesTheParameterAtTheValueWithTheBestBalance()
        {
            profile.OptimizerSettings.UseAcceptanceCriteria = false;
            profile.OptimizerSettings.FullOptimization = false;
            var optimizer = new OptimizerService(backtestManager, NewCollectionsManager())
            {
                Profile = profile, DataSet = markets[eurusd]
            };
            // Optimizes the momentum period (slot 1, numeric parameter 0) over 1 to 30 in steps of
            // 1, starting at 5. After the run, param.Value holds the value the optimizer left.
            var param = new OptimizerParam
            {
                ParameterType = OptimizerParameterType.StrategyParameter, SlotNumber = 1, NumParam = 0,
                OptionChecked = true, Value = 5, Minimum = 1, Maximum = 30, Step = 1
            };
            var ready = new ManualResetEventSlim();
            optimizer.OptimizerReady += (sender, e) => ready.Set();

            IStrategy strategy = NewStrategy(eurusd);
            optimizer.Start(new[] {param}, strategy);
            Wait(ready);
            // The optimizer works on its own copy: the strategy handed in keeps its parameter.
            Assert.Equal(5, strategy.Slot[1].IndParam.NumParam[0].Value);

            // Rebuilds the optimizer's search by hand. The balance for period p sits at index p -
            // 1, so a result of 7 is checked against balances[6].
            double[] balances = Enumerable.Range(1, 30)
                .Select(period => Backtest(NewStrategy(eurusd, period)).GetScore(SortingMethod.Balance)).ToArray();
            // Makes sure the periods do not all tie; with a tie, any value would trivially pass.
            Assert.True(balances.Distinct().Count() > 1);
            Assert.Equal(balances.Max(), balances[(int) param.Value - 1]);
        }

        [Fact]
        public void MonteCarloSpreadGrowsWithTheRandomisationOfTheHistory()
        {
            IStrategy strategy = NewStrategy(eurusd);
            // A permanent stop loss and take profit of 10 each.
            strategy.UsePermanentSL = strategy.UsePermanentTP = true;
            strategy.PermanentSL = strategy.PermanentTP = 10;
            strategyHolder.SetStrategy(strategy);
            var monteCarlo = new MonteCarloService(settings, strategyHolder, dataHolder, backtestManager, profileManager, indicatorManager);
            // Switches off the spread, slippage and skipped-entry/exit randomisation, so only the
            // changes to the price history make the tests differ.
            monteCarlo.Settings = new MonteCarloSettings
            {
                RandomizeSpread = false, RandomizeSlippage = false, SkipPositionEntries = false, SkipPositionExits = false
            };
            // Balance of an unchanged back-test, used as the centre that each spread is measured
            // from.
            double plain = Backtest(strategy.ShallowCopy()).Backtester.NetMoneyBalance;

            Func<int, double> spread = percent =>
            {
                monteCarlo.Settings.ChangedBarsPercent = percent;
                monteCarlo.Settings.DataMaxChangeAtrPercent = percent;
                double[] results = Enumerable.Range(0, 20)
                    .Select(test => monteCarlo.CalculateTest("Momentum").Backtester.NetMoneyBalance).ToArray();
                // Root mean square distance of 20 Monte Carlo balances from plain. For example,
                // results 100 above and 100 below plain give sqrt((10000 + 10000) / 2) = 100.
                return Math.Sqrt(results.Select(result => (result - plain) * (result - plain)).Average());
            };

            double small = spread(2), large = spread(60);
            Assert.True(large > small, string.Format("spread {0} at 60 % is not above {1} at 2 %", large, small));
            // Every bar but the first and last is changed; the draw of distinct bars still ends.
            Assert.True(spread(100) > small);
            // Running the Monte Carlo tests must leave the market data and the strategy as they
            // were, so a fresh back-test still gives plain.
            Assert.Equal(plain, Backtest(strategy.ShallowCopy()).Backtester.NetMoneyBalance);
        }

        [Fact]
        public void MultiTesterTestsEachStrategyAndCollectsItsResult()
        {
            var collections = NewCollectionsManager();
            var dataSourceManager = Fake<IDataSourceManager>.Create(new Dictionary<string, object>
            {
                {"DataSourceNames", new[] {"Test"}}, {"IsSymbol", true}
            });
            var tester = new MultiTesterService(dataHolder, backtestManager, collections, profileManager, dataSourceManager,
                new OptimizerService(backtestManager, collections), strategyHolder, Fake<IEventAggregator>.Create(), translationManager);
            var messages = new List<string>();
            var ready = new ManualResetEventSlim();
            tester.MessageLogged += (sender, e) => messages.Add(e.Message);
            tester.ServiceReady += (sender, e) => ready.Set();

            // Tests the same strategy on both markets and writes the results to the "Tested"
            // collection.
            tester.Start(new[] {NewStrategy(eurusd), NewStrategy(gbpusd)}, new MultiTesterSettings {OutputCollection = "Tested"});
            Wait(ready);

            Assert.False(tester.IsWorking);
            // The log must hold a line for each strategy, numbered from 1.
            Assert.Contains(messages, message => message.Contains("Strategy No: 1"));
            Assert.Contains(messages, message => message.Contains("Strategy No: 2"));
            List<CollectionDto> records = collections.RecordsList("Tested");
            Assert.Equal(new[] {"EURUSD", "GBPUSD"}, records.Select(record => record.Strategy.Symbol).OrderBy(s => s));
            foreach (CollectionDto record in records)
                Assert.Equal((int) Backtest(NewStrategy(record.Strategy.TradeContext.DataId)).Backtester.NetMoneyBalance, record.Balance);
        }

        [Fact]
        public void MultiMarketsBacktestsTheStrategyOnEachMarket()
        {
            strategyHolder.SetStrategy(NewStrategy(eurusd));
            var service = new MultiMarketsService(strategyHolder, dataHolder, backtestManager, profileManager);
            var results = new List<BacktestObject>();
            var progress = new List<int>();
            var ready = new ManualResetEventSlim();
            service.BacktestReady += (sender, e) => results.Add(e.BacktestObject);
            service.ProgressChanged += (sender, e) => progress.Add(e.Progress);
            service.ServiceReady += (sender, e) => ready.Set();

            // The markets come in the order gbpusd, then eurusd. The results and the progress
            // below follow that order.
            service.Start("Momentum", new[] {gbpusd, eurusd});
            Wait(ready);

            Assert.False(service.IsWorking);
            // With two markets, progress goes up by 100 / 2 per market: 50, then 100.
            Assert.Equal(new[] {50, 100}, progress);
            Assert.Equal(new[] {gbpusd, eurusd}, results.Select(result => result.Backtester.DataSet.DataId));
            foreach (BacktestObject result in results)
                Assert.Equal(Backtest(NewStrategy(result.Backtester.DataSet.DataId)).Backtester.NetMoneyBalance,
                    result.Backtester.NetMoneyBalance);
            // The two markets come from different seeds, so equal balances would mean the same
            // data was tested twice.
            Assert.NotEqual(results[0].Backtester.NetMoneyBalance, results[1].Backtester.NetMoneyBalance);
        }

        [Fact]
        public void MultiMarketsHolderKeepsTheMarketsOfEachStrategyDataInItsFile()
        {
            var holder = new MultiMarketsHolder(dirStructure, ioHelper, logger);
            // Stores the market list under eurusd only, in the given order, then writes it out.
            holder.SetMarkets(eurusd, new[] {gbpusd, eurusd});
            holder.SaveMarkets();

            var reloaded = new MultiMarketsHolder(dirStructure, ioHelper, logger);
            reloaded.LoadMarkets();
            Assert.Equal(new[] {gbpusd, eurusd}, reloaded.GetMarkets(eurusd));
            // A key that was never set reads back as an empty list.
            Assert.Empty(reloaded.GetMarkets(gbpusd));
        }

        [Fact]
        public void ComparatorReportsEachInterpolationMethodWithTheRandomBands()
        {
            IStrategy strategy = NewStrategy(eurusd);
            strategy.UsePermanentSL = strategy.UsePermanentTP = true;
            // A stop loss and take profit of 8 mean many bars touch both levels. The interpolation
            // methods then disagree on which level was hit first, which separates optimistic from
            // pessimistic.
            strategy.PermanentSL = strategy.PermanentTP = 8;
            var comparator = new ComparatorService(backtestManager, dataHolder);
            ComparatorDto result = null;
            var ready = new ManualResetEventSlim();
            comparator.ComparatorReady += (sender, e) => { result = e.ComparatorDto; ready.Set(); };

            // Asks for 5 random lines, which form the upper and lower bands.
            comparator.Start(new ComparatorOptions {RandomLines = 5}, profile, strategy);
            Wait(ready);

            // Five interpolation methods come back, each as a balance line with one value per bar
            // of the 600-bar market.
            Assert.Equal(5, result.MethodResult.Count);
            Assert.All(result.MethodResult.Values, line => Assert.Equal(600, line.Length));
            for (int bar = 0; bar < 600; bar++)
                Assert.InRange(result.MethodResult[InterpolationMethod.Random][bar], result.RandomLowerLine[bar], result.RandomUpperLine[bar]);
            // On the last bar, the optimistic method must end above the pessimistic one.
            Assert.True(result.MethodResult[InterpolationMethod.Optimistic][599] > result.MethodResult[InterpolationMethod.Pessimistic][599]);
        }

        [Fact]
        public void CollectionSavedThenLoadedHoldsTheSameStrategies()
        {
            var collections = NewCollectionsManager();
            foreach (int period in new[] {3, 8, 13})
                Assert.True(collections.SetRecord("Saved", Backtest(NewStrategy(eurusd, period))));
            collections.SaveCollection("Saved");

            // The dialog member answers with the path Saved.coll in the shared folder, where
            // SaveCollection wrote "Saved". LoadCollection then reads that file into a new
            // manager.
            var loaded = NewCollectionsManager(Path.Combine(folders.Root, "Saved.coll"));
            loaded.LoadCollection();

            List<CollectionDto> before = collections.RecordsList("Saved"), after = loaded.RecordsList("Saved");
            Assert.Equal(before.Select(r => r.Strategy.StrategyHash), after.Select(r => r.Strategy.StrategyHash));
            Assert.Equal(before.Select(r => r.Balance), after.Select(r => r.Balance));
            // Balance points must survive the round trip as well as the hashes and balances.
            Assert.Equal(before.Select(r => r.BalancePoints), after.Select(r => r.BalancePoints));

            // Save As onto a held name replaces that collection; a missing old name saves nothing.
            Assert.True(collections.SetRecord("Other", Backtest(NewStrategy(eurusd, 21))));
            collections.SaveAsCollection("Saved", "Other");
            List<CollectionDto> records = collections.RecordsList("Other");
            Assert.Equal(after.Select(r => r.Strategy.StrategyHash), records.Select(r => r.Strategy.StrategyHash));
            collections.SaveAsCollection("Saved", "Again");
            Assert.False(File.Exists(Path.Combine(folders.Root, "Again.coll")));

            // A strategy already held is replaced only by a better balance, and the list stays sorted.
            CollectionDto best = records[0], worst = records[2];
            // Adding the best strategy again with a balance 1000 lower answers false and leaves
            // the same record object at the front.
            Assert.False(collections.SetRecord("Other", new CollectionDto {Strategy = best.Strategy, Balance = best.Balance - 1000}));
            Assert.Same(best, records[0]);
            // Adding the worst strategy with a balance 1000 above the best also answers false. The
            // list got earlier now shows that balance at index 0, so the record was replaced and
            // the list resorted.
            Assert.False(collections.SetRecord("Other", new CollectionDto {Strategy = worst.Strategy, Balance = best.Balance + 1000}));
            Assert.Equal(best.Balance + 1000, records[0].Balance);
        }

        [Fact]
        public void PortfolioAddsTheGainsOfItsStrategiesToOneAccount()
        {
            BacktestObject first = Backtest(NewStrategy(eurusd)), second = Backtest(NewStrategy(gbpusd, 9));
            var service = new PortfolioService(dataHolder, profileManager, Fake<IDialogService>.Create(), dirStructure, ioHelper);

            // Combines the statistics of the eurusd run (period 5) and the gbpusd run (period 9).
            service.CalculatePortfolio(new[] {first.StatsBuffer, second.StatsBuffer});

            // Each strategy adds its gain over the initial account. For example, with an initial
            // 10000 and nets of 10500 and 9800, the portfolio ends at 10000 + 500 − 200 = 10300.
            double expected = profile.InitialAccount + first.Backtester.NetMoneyBalance - profile.InitialAccount +
                              second.Backtester.NetMoneyBalance - profile.InitialAccount;
            // Compared to 6 decimal places, since the sum is built from floating-point gains.
            Assert.Equal(expected, service.BalanceChart.Line.Values.Last(), 6);
            // Both markets share the same bar times, so the chart ends at eurusd's last bar.
            Assert.Equal(markets[eurusd].Time.Last(), service.BalanceChart.Line.Keys.Last());
            Assert.True(service.MaxStagnation.EndTime > service.MaxStagnation.StartTime);
            Assert.Equal("2", service.PortfolioInfo.First(info => info.Name == "Strategies").Value);

            // With no strategies, the balance chart is cleared to null.
            service.CalculatePortfolio(new IStatsBuffer[0]);
            Assert.Null(service.BalanceChart);
        }
    }
}
