/*
 * Tests saving, loading, renaming, parsing, undo, the recent-strategies list and the slot layout
 * of a strategy. The constructor wires a real StrategyManager to real indicator, parser,
 * serializer, undo and translation parts over one temporary folder. Services the tests do not
 * exercise are Fake proxies that return empty values. The dialog fake answers SaveAsDialog with a
 * fixed path, so Save As needs no user. One Settings instance is shared by the indicator manager,
 * LastStrategiesManager and StrategyManager, and the tests read the recent list from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    public class StrategyTests : IDisposable
    {
        private readonly UserFolders folders = new UserFolders();
        private readonly ListLogger logger = new ListLogger();
        private readonly Settings settings = new Settings();
        private readonly IndicatorManager indicatorManager;
        private readonly LastStrategiesManager lastStrategies;
        private readonly StrategyHolder strategyHolder = new StrategyHolder();
        private readonly StrategyManager strategyManager;

        public StrategyTests()
        {
            var ioHelper = new IoHelper();
            // Indicators and strategies share the same temporary root.
            IDirStructure dirStructure = Fake<IDirStructure>.Create(new Dictionary<string, object>
            {
                {"PathIndicators", folders.Root}, {"PathStrategies", folders.Root}
            });
            indicatorManager = new IndicatorManager(
                new CompilationManager(new CSharpCompiler(), new Libraries(ioHelper, logger)), dirStructure, settings, logger);
            // Updates land in settings.LastUsedStrategies, which several tests read directly.
            lastStrategies = new LastStrategiesManager(settings);
            // The Save As dialog answers with a file in the strategies folder.
            var dialogService = Fake<IDialogService>.Create(new Dictionary<string, object>
            {
                {"SaveAsDialog", Path.Combine(folders.Root, "Renamed.xml")}
            });
            // strategyHolder is kept as a field, so the Save As test can inspect what the manager
            // put in it.
            strategyManager = new StrategyManager(strategyHolder, Fake<IBacktestManager>.Create(),
                Fake<IStatsBuilder>.Create(), indicatorManager, dialogService, lastStrategies,
                new StrategyParser(indicatorManager), new StrategySerializer(), Fake<IEventAggregator>.Create(),
                Fake<IDataSourceManager>.Create(), Fake<IProfileManager>.Create(), settings, dirStructure, logger,
                new UndoManager(), ioHelper, Fake<IFunctions>.Create(), new TranslationManager(dirStructure, ioHelper, logger));
        }

        public void Dispose()
        {
            folders.Dispose();
        }

        [Fact]
        public void NewStrategySavesAndReopensUnchanged()
        {
            // A new strategy has two slots, Bar Opening and Bar Closing, as the loaded copy
            // confirms.
            IStrategy strategy = strategyManager.GetNewStrategy();
            string path = Path.Combine(folders.Root, "Default.xml");

            Assert.True(strategyManager.SaveStrategy(path, ref strategy, null));
            IStrategy loaded = strategyManager.LoadStrategy(path);

            Assert.Equal("Bar Opening", loaded.OpenSlot.IndicatorName);
            Assert.Equal("Bar Closing", loaded.CloseSlot.IndicatorName);
            Assert.Equal(2, loaded.Slots);
            // Equal hashes and parameter text show that the file round trip changed nothing.
            Assert.Equal(strategy.StrategyHash, loaded.StrategyHash);
            Assert.Equal(strategy.ParametersToString(), loaded.ParametersToString());
            // Saving also puts the path at the head of the recent list.
            Assert.Equal(path, settings.LastUsedStrategies[0].StrategyPath);
        }

        [Fact]
        public void EditedSlotsAndPropertiesSurviveTheFile()
        {
            IStrategy strategy = strategyManager.GetNewStrategy();
            strategy.Symbol = "GBPUSD";
            strategy.Period = DataPeriod.H4;
            strategy.UsePermanentSL = true;
            strategy.PermanentSL = 150;
            strategy.EntryLots = 0.25;
            // The returned index is where the new open filter sits, and a fresh ATR slot built for
            // that index replaces it.
            int slot = strategy.AddOpeningLogicSlot();
            strategy.Slot[slot] = AnalysisToolsTests.NewSlot(indicatorManager, "Average True Range", SlotTypes.OpenFilter, slot);
            strategy.Slot[slot].IndParam.ListParam[0].Index = 2;
            // Both the index and the matching item text of the list parameter are set.
            strategy.Slot[slot].IndParam.ListParam[0].Text = strategy.Slot[slot].IndParam.ListParam[0].ItemList[2];
            strategy.Slot[slot].IndParam.NumParam[0].Value = 21;
            strategy.Slot[slot].LogicalGroup = "B";
            // D1 differs from the strategy's H4, which is why UsedDataId[1] is expected to be
            // GBPUSD on D1.
            strategy.Slot[slot].IndicatorPeriod = DataPeriod.D1;
            strategy.CloseSlot = AnalysisToolsTests.NewSlot(indicatorManager, "Trailing Stop Limit", SlotTypes.Close, strategy.CloseSlotNumber);
            strategy.CloseSlot.IndParam.ListParam[1].Index = 1;
            strategy.CloseSlot.IndParam.ListParam[1].Text = "New tick";

            var serializer = new StrategySerializer();
            // The serialized XmlDocument is parsed directly, with no file in between.
            IStrategy parsed = new StrategyParser(indicatorManager).ParseStrategy(serializer.SerializeStrategy(strategy, null));

            Assert.Equal(strategy.StrategyHash, parsed.StrategyHash);
            Assert.Equal(1, parsed.OpenFilters);
            Assert.Equal(21, parsed.Slot[1].IndParam.NumParam[0].Value);
            Assert.Equal("B", parsed.Slot[1].LogicalGroup);
            Assert.Equal("New tick", parsed.CloseSlot.IndParam.ListParam[1].Text);
            Assert.Equal(new DataId("", "GBPUSD", DataPeriod.D1), parsed.UsedDataId[1]);
        }

        [Fact]
        public void SaveAsRenamesTheHeldStrategyAndTheNameInTheFile()
        {
            IStrategy strategy = strategyManager.GetNewStrategy();
            strategyHolder.SetStrategy(strategy);

            // The fake dialog returns Renamed.xml, so the held strategy is renamed "Renamed" and
            // saved at that path.
            Assert.True(strategyManager.SaveAsStrategy(strategy.StrategyName));

            Assert.Equal(new[] {"Renamed"}, strategyHolder.StrategyNames);
            Assert.Equal("Renamed", strategyHolder.ActiveStrategyName);
            Assert.Equal(Path.Combine(folders.Root, "Renamed.xml"), strategyHolder.GetStrategy("Renamed").StrategyMeta.StrategyPath);
            var file = new System.Xml.XmlDocument();
            file.Load(Path.Combine(folders.Root, "Renamed.xml"));
            // The name stored inside the file changes as well, not just the file name.
            Assert.Equal("Renamed", file.GetElementsByTagName("strategyName")[0].InnerText);
        }

        [Fact]
        public void FileWithUnknownIndicatorIsNotLoadedAndLeavesTheRecentList()
        {
            IStrategy strategy = strategyManager.GetNewStrategy();
            string path = Path.Combine(folders.Root, "Broken.xml");
            // The file is saved and entered in the recent list, and then its closing indicator
            // name is replaced with one the manager does not know.
            strategyManager.SaveStrategy(path, ref strategy, null);
            lastStrategies.UpdateStrategy(strategy.StrategyMeta);
            File.WriteAllText(path, File.ReadAllText(path).Replace(">Bar Closing<", ">No Such Indicator<"));

            // Loading fails with null, and the failed path is dropped from the recent list.
            Assert.Null(strategyManager.LoadStrategy(path));
            Assert.DoesNotContain(settings.LastUsedStrategies, meta => meta.StrategyPath == path);
        }

        [Fact]
        public void UndoRestoresThePreviousStrategyAndRedoReappliesTheChange()
        {
            // This is a separate UndoManager, not the one given to StrategyManager.
            var undoManager = new UndoManager();
            IStrategy strategy = strategyManager.GetNewStrategy();
            undoManager.Push(strategy);
            string before = strategy.StrategyHash;

            int slot = strategy.AddClosingLogicSlot();
            strategy.Slot[slot] = AnalysisToolsTests.NewSlot(indicatorManager, "N Bars Exit", SlotTypes.CloseFilter, slot);
            undoManager.Push(strategy);
            string after = strategy.StrategyHash;

            // Undo goes back to the state of the first push. A second Undo finds nothing earlier
            // and gives null, and Redo returns the state of the second push.
            IStrategy undone = undoManager.Undo(strategy.StrategyName);
            Assert.Equal(before, undone.StrategyHash);
            Assert.Equal(0, undone.CloseFilters);
            Assert.Null(undoManager.Undo(strategy.StrategyName));
            Assert.Equal(after, undoManager.Redo(strategy.StrategyName).StrategyHash);
        }

        [Fact]
        public void RecentStrategiesKeepNewestFirstWithinTheLimit()
        {
            var start = new DateTime(2020, 1, 1);
            // Twelve paths, s0 to s11, are added with rising access times. Then s5 is added again
            // with a later time.
            for (int i = 0; i < 12; i++)
                lastStrategies.UpdateStrategy(new StrategyMeta {StrategyPath = "s" + i, AccessTime = start.AddHours(i)});
            lastStrategies.UpdateStrategy(new StrategyMeta {StrategyPath = "s5", AccessTime = start.AddDays(1)});

            List<StrategyMeta> list = settings.LastUsedStrategies;
            // The list is capped at 10. s5 moves to the front without a duplicate, followed by the
            // newest of the rest.
            Assert.Equal(10, list.Count);
            Assert.Equal(new[] {"s5", "s11", "s10", "s9"}, list.GetRange(0, 4).ConvertAll(meta => meta.StrategyPath));
            Assert.Single(list, meta => meta.StrategyPath == "s5");
        }

        [Fact]
        public void SlotsKeepTheirOrderAndFiltersFollowTheExecutionTime()
        {
            IStrategy strategy = strategyManager.GetNewStrategy();
            // A closing filter is appended after Close at index 2. The opening filter is then
            // inserted at 1, which pushes the closing filter to 3, hence closeFilter + 1.
            int closeFilter = strategy.AddClosingLogicSlot();
            int openFilter = strategy.AddOpeningLogicSlot();
            strategy.Slot[openFilter] = AnalysisToolsTests.NewSlot(indicatorManager, "Average True Range", SlotTypes.OpenFilter, openFilter);
            strategy.Slot[closeFilter + 1] = AnalysisToolsTests.NewSlot(indicatorManager, "Average True Range", SlotTypes.CloseFilter, closeFilter + 1);

            Assert.Equal(new[] {SlotTypes.Open, SlotTypes.OpenFilter, SlotTypes.Close, SlotTypes.CloseFilter},
                Array.ConvertAll(strategy.Slot, s => s.SlotType));
            // Default groups are "A" for the opening filter and "a" for the closing filter, and
            // these defaults do not count as using logical groups.
            Assert.Equal("A", strategy.Slot[1].LogicalGroup);
            Assert.Equal("a", strategy.Slot[3].LogicalGroup);
            Assert.False(strategy.IsUsingLogicalGroups);

            // Bar Opening enters before the bar closes, Bar Closing exits when it has closed.
            Assert.True(strategy.SetUsePreviousBarValue());
            Assert.True(strategy.Slot[1].IndParam.CheckParam[0].Checked);
            Assert.False(strategy.Slot[3].IndParam.CheckParam[0].Checked);
            Assert.False(strategy.SetUsePreviousBarValue());

            // Slot 1 is the opening filter. The count stays at three after the second call, so
            // slot 0 is not removed.
            strategy.RemoveLogicSlot(1);
            strategy.RemoveLogicSlot(0);
            Assert.Equal("Bar Closing", strategy.CloseSlot.IndicatorName);
            Assert.Equal(3, strategy.Slots);
        }
    }
}
