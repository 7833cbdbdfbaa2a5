/*
 * Tests that a strategy is exported as an MQL4 expert advisor and imported back. Every test builds
 * its own PageHost, resolves the settings and the EA manager from it, and disposes the host
 * afterwards. The first test checks three things: an existing expert of the same name is kept, the
 * generated text carries the strategy's amount, parameters and embedded XML, and an import yields
 * a strategy that serializes identically. The second test checks that both export and import
 * report failure when the folder does not exist.
 */
using System;
using System.IO;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Tests.Presentation;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// The expert advisor export from the template files that ship in the Core part's "User Files",
    /// put in place as an install does, and the import back.
    /// </summary>
    public class ExpertAdvisorTests : IDisposable
    {
        private readonly PageHost host = new PageHost();
        private readonly string exportPath;
        private readonly ISettings settings;
        private readonly IEaManager eaManager;

        public ExpertAdvisorTests()
        {
            // The export folder sits in the host's folder tree, under MQL4 and then Experts.
            exportPath = host.Folders.Folder("MQL4", "Experts");
            settings = host.Resolve<ISettings>();
            eaManager = host.Resolve<IEaManager>();
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>
        /// A Volatility strategy. Lots of 0.3 give the exported Entry_Amount line a known value to
        /// match.
        /// </summary>
        private IStrategy NewStrategy()
        {
            IStrategy strategy = TraderTests.NewStrategy(host.Resolve<IIndicatorManager>(), "Volatility",
                "Bar Opening", "Average True Range", "Take Profit");
            strategy.EntryLots = 0.3;
            return strategy;
        }

        [Fact]
        public void AnExportedExpertHoldsTheStrategyAndImportsBackToTheSameStrategy()
        {
            IStrategy strategy = NewStrategy();
            // A file already named after the strategy, together with IsOverrideExistingExpert set
            // to false, is what sends the export to "Volatility (1).mq4" and leaves this file
            // unchanged.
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
            var serializer = host.Resolve<IStrategySerializer>();
            // Comparing the whole serialized XML of both strategies checks the round trip at once
            // instead of field by field.
            Assert.Equal(serializer.SerializeStrategy(strategy, null).InnerXml, serializer.SerializeStrategy(imported, null).InnerXml);
        }

        [Fact]
        public void WithNoExportFolderNothingIsExported()
        {
            // This folder is never created under the host's root.
            settings.ExpertAdvisor4Export = Path.Combine(host.Folders.Root, "missing");

            Assert.False(eaManager.ExportEa(NewStrategy()));
            // Import from the missing folder gives null rather than an exception.
            Assert.Null(eaManager.ImportExpertAdvisor(Path.Combine(host.Folders.Root, "missing", "Volatility.mq4")));
        }
    }
}
