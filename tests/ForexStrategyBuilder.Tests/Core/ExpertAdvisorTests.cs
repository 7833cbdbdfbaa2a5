using System;
using System.IO;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ProgReporter;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// The expert advisor export from the template files that ship in the Core part's "User Files",
    /// copied into user folders in a temporary root, and the import back.
    /// </summary>
    public class ExpertAdvisorTests : IDisposable
    {
        private readonly string root;
        private readonly string previousDirectory;
        private readonly string exportPath;
        private readonly Settings settings = new Settings();
        private readonly IndicatorManager indicatorManager;
        private readonly StrategySerializer serializer = new StrategySerializer();
        private readonly EaManager eaManager;

        public ExpertAdvisorTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;

            string repository = Path.GetDirectoryName(typeof(ExpertAdvisorTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(repository, "001_ForexStrategyBuilderCore")))
                repository = Path.GetDirectoryName(repository.TrimEnd(Path.DirectorySeparatorChar));
            string templates = Path.Combine(repository, "001_ForexStrategyBuilderCore", "User Files", "MT4 Files");
            foreach (string file in Directory.GetFiles(templates, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(root, "User Files", "MT4 Files", file.Substring(templates.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            exportPath = Path.Combine(root, "MQL4", "Experts");
            Directory.CreateDirectory(exportPath);

            var logger = new Logger();
            var ioHelper = new IoHelper();
            var dirStructure = new DirectoryStructure();
            indicatorManager = new IndicatorManager(new CompilationManager(new CSharpCompiler(), new Libraries(ioHelper, logger)),
                dirStructure, settings, logger);
            eaManager = new EaManager(dirStructure, new EventAggregator(), ioHelper, settings, serializer,
                new StrategyParser(indicatorManager), indicatorManager, logger, new ProgStats(), new Functions(),
                new TranslationManager(dirStructure, ioHelper, logger), new TimeService(), new AppInfo());
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        private IStrategy NewStrategy()
        {
            var strategy = new Strategy(1, 0) {StrategyName = "Volatility", EntryLots = 0.3};
            string[] indicators = {"Bar Opening", "Average True Range", "Take Profit"};
            for (int slot = 0; slot < indicators.Length; slot++)
            {
                IIndicator indicator = indicatorManager.CreateIndicator(indicators[slot]);
                indicator.Initialize(strategy.GetSlotType(slot));
                strategy.Slot[slot].IndicatorName = indicator.IndicatorName;
                strategy.Slot[slot].IndParam = indicator.IndParam;
            }
            return strategy;
        }

        [Fact]
        public void AnExportedExpertHoldsTheStrategyAndImportsBackToTheSameStrategy()
        {
            IStrategy strategy = NewStrategy();
            File.WriteAllText(Path.Combine(exportPath, "Volatility.mq4"), "an older expert");
            settings.ExpertAdvisor4Export = exportPath;
            settings.IsOverrideExistingExpert = false;

            Assert.True(eaManager.ExportEa(strategy));

            string expertPath = Path.Combine(exportPath, "Volatility (1).mq4");
            string expert = File.ReadAllText(expertPath);
            Assert.Equal("an older expert", File.ReadAllText(Path.Combine(exportPath, "Volatility.mq4")));
            Assert.Contains("static input double Entry_Amount = 0.3; // Amount for a new position [lot]", expert);
            Assert.Contains("input int Slot1IndParam0 = 14; // Smoothing period", expert);
            Assert.Contains("input double Slot1IndParam1 = 0.001; // Level", expert);
            Assert.Contains("strategy.Slot[2].IndicatorPointer = indicatorManager.CreateIndicator(\"Take Profit\", SlotTypes_Close);", expert);
            Assert.Contains("// The trading code of the expert advisor goes here.", expert);
            Assert.Contains("   Strategy *strategy = new Strategy(1, 0);", expert);
            Assert.DoesNotContain("//##I", expert);
            Assert.Contains("/*STRATEGY CODE <?xml", expert);

            IStrategy imported = eaManager.ImportExpertAdvisor(expertPath);
            Assert.Equal(serializer.SerializeStrategy(strategy, null).InnerXml, serializer.SerializeStrategy(imported, null).InnerXml);
        }

        [Fact]
        public void WithNoExportFolderNothingIsExported()
        {
            settings.ExpertAdvisor4Export = Path.Combine(root, "missing");

            Assert.False(eaManager.ExportEa(NewStrategy()));
            Assert.Null(eaManager.ImportExpertAdvisor(Path.Combine(root, "missing", "Volatility.mq4")));
        }
    }
}
