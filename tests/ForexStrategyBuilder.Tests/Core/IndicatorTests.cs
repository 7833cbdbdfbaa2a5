/*
 * Tests built-in indicators on a fixed six-bar data set, the indicator manager's name lists by
 * slot type, and the compiling of user indicator sources. The constructor builds a real
 * IndicatorManager whose indicator path is a temporary folder, supplied by a Fake IDirStructure.
 * Errors go to a ListLogger, so compile failures can be read as strings. Calculate creates an
 * indicator by name and initializes it for a slot. It then lets the test change parameters before
 * computing on a fresh data set, so the changes are what the calculation sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    public class IndicatorTests : IDisposable
    {
        /// <summary> A user's indicator: its entry price is the middle of the bar's range. </summary>
        internal const string RangeMiddle = @"// The middle of the bar's range.
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

public class RangeMiddle : Indicator
{
    public RangeMiddle()
    {
        IndicatorName = ""Range Middle"";
        PossibleSlots = new[] {SlotTypes.Open};
    }

    public override void Initialize(SlotTypes slotType)
    {
        IndParam = new IndicatorParam {IndicatorName = IndicatorName, SlotType = slotType, ExecutionTime = ExecutionTime.DuringTheBar};
    }

    public override void Calculate(IDataSet dataSet)
    {
        DataSet = dataSet;
        var value = new double[dataSet.Bars];
        for (int bar = 0; bar < dataSet.Bars; bar++)
            value[bar] = (dataSet.High[bar] + dataSet.Low[bar]) / 2;
        Component = new[] {new IndicatorComp {CompName = ""Middle"", DataType = IndComponentType.OpenPrice, Value = value}};
    }
}";

        /// <summary>
        /// A disposable folder whose Root is the indicators path. Dispose removes it after each
        /// test.
        /// </summary>
        private readonly UserFolders folders = new UserFolders();
        /// <summary>
        /// Collects compile errors as formatted strings, as read in the custom indicator test.
        /// </summary>
        private readonly ListLogger logger = new ListLogger();
        private readonly IndicatorManager manager;

        public IndicatorTests()
        {
            // Only PathIndicators is answered. Every other IDirStructure member returns an empty
            // value.
            IDirStructure dirStructure = Fake<IDirStructure>.Create(new Dictionary<string, object> {{"PathIndicators", folders.Root}});
            manager = new IndicatorManager(
                new CompilationManager(new CSharpCompiler(), new Libraries(new IoHelper(), logger)),
                dirStructure, new Settings(), logger);
        }

        public void Dispose()
        {
            folders.Dispose();
        }

        /// <summary> Bars: high, low, close (open = previous close). </summary>
        private static IDataSet SmallDataSet()
        {
            // Each row holds high, low and close. For example, bar 1 has a high-low range of 0.08,
            // while its high is 0.07 above the previous close of 1.05, so its true range is 0.08.
            double[,] bars = {{1.10, 1.00, 1.05}, {1.12, 1.04, 1.10}, {1.15, 1.08, 1.09}, {1.07, 1.02, 1.03}, {1.06, 0.98, 1.05}, {1.20, 1.06, 1.18}};
            var dataSet = new DataSet("EURUSD", DataPeriod.H1, bars.GetLength(0));
            for (int bar = 0; bar < dataSet.Bars; bar++)
            {
                // Consecutive hours, matching the H1 period.
                dataSet.Time[bar] = new DateTime(2020, 1, 6).AddHours(bar);
                dataSet.High[bar] = bars[bar, 0];
                dataSet.Low[bar] = bars[bar, 1];
                dataSet.Close[bar] = bars[bar, 2];
                // Bar 0 has no previous close, so it gets the fixed open 1.02.
                dataSet.Open[bar] = bar == 0 ? 1.02 : bars[bar - 1, 2];
            }
            return dataSet;
        }

        /// <summary>
        /// setParams runs between Initialize and Calculate, so its changes reach the computed
        /// components.
        /// </summary>
        private IIndicator Calculate(string name, SlotTypes slotType, Action<IIndicatorParam> setParams = null)
        {
            IIndicator indicator = manager.CreateIndicator(name);
            indicator.Initialize(slotType);
            if (setParams != null)
                setParams(indicator.IndParam);
            indicator.Calculate(SmallDataSet());
            return indicator;
        }

        [Fact]
        public void AverageTrueRangeAveragesTheTrueRange()
        {
            // True ranges from bar 1: 0.08, 0.07, 0.07 (previous close 1.09 - 1.02), 0.08, 0.15 (1.20 - previous close 1.05).
            IIndicator atr = Calculate("Average True Range", SlotTypes.OpenFilter, p => p.NumParam[0].Value = 3);

            double[] value = atr.Component[0].Value;
            // True ranges start at bar 1, so a period of 3 has no full average before bar 3 and
            // bar 2 stays 0.
            Assert.Equal(0, value[2]);
            Assert.Equal((0.08 + 0.07 + 0.07) / 3, value[3], 10);
            Assert.Equal((0.07 + 0.07 + 0.08) / 3, value[4], 10);
            Assert.Equal((0.07 + 0.08 + 0.15) / 3, value[5], 10);

            // "rises" allows both directions at bar 5, where the average went up; the first bar is period + 2.
            Assert.Equal(IndComponentType.AllowOpenLong, atr.Component[1].DataType);
            // Here 5 is the period of 3 plus 2.
            Assert.Equal(5, atr.Component[1].FirstBar);
            Assert.Equal(1, atr.Component[1].Value[5]);
            Assert.Equal(1, atr.Component[2].Value[5]);
        }

        [Fact]
        public void AverageTrueRangeClosingConditionComparesThePreviousBarWithTheLevel()
        {
            // Period 2 and level 0.1, with CheckParam[0] checked so that a bar's signal uses the
            // previous bar's average.
            IIndicator atr = Calculate("Average True Range", SlotTypes.CloseFilter, p =>
            {
                p.NumParam[0].Value = 2;
                p.NumParam[1].Value = 0.1;
                p.ListParam[0].Index = 2;
                p.CheckParam[0].Checked = true;
            });

            // Averages of two: bar 4 0.075, bar 5 0.115; bar 5 reads bar 4, which is not above the level.
            Assert.Equal(IndComponentType.ForceCloseLong, atr.Component[1].DataType);
            Assert.Equal(0, atr.Component[1].Value[5]);
            // FirstBar is 5, one bar later than period + 2 (4), which matches the extra bar read
            // for the previous value.
            Assert.Equal(5, atr.Component[1].FirstBar);
        }

        [Fact]
        public void BarOpeningAndBarClosingGivePricesOfTheirSlot()
        {
            IIndicator open = Calculate("Bar Opening", SlotTypes.Open);
            IIndicator close = Calculate("Bar Closing", SlotTypes.Close);

            Assert.Equal(ExecutionTime.AtBarOpening, open.IndParam.ExecutionTime);
            Assert.Equal(IndComponentType.OpenPrice, open.Component[0].DataType);
            // The data set is rebuilt each time from the same constants, so the arrays are
            // compared element by element.
            Assert.Equal(SmallDataSet().Open, open.Component[0].Value);
            Assert.Equal(ExecutionTime.AtBarClosing, close.IndParam.ExecutionTime);
            Assert.Equal(IndComponentType.ClosePrice, close.Component[0].DataType);
            Assert.Equal(SmallDataSet().Close, close.Component[0].Value);
        }

        [Fact]
        public void ExitsAndLimitsKeepTheirValuesWhereTheBacktesterReadsThem()
        {
            // Maps each exit or limit indicator to the caption of its first numeric parameter.
            // Stop Limit and Trailing Stop Limit share the captions of Stop Loss and Trailing
            // Stop.
            var firstNumber = new Dictionary<string, string>
            {
                {"Stop Loss", "Stop Loss"}, {"Take Profit", "Take Profit"}, {"Trailing Stop", "Trailing Stop"},
                {"Trailing Stop Limit", "Trailing Stop"}, {"Stop Limit", "Stop Loss"},
                {"Account Percent Stop", "Percent of the account"}, {"ATR Stop", "ATR period"}
            };
            foreach (KeyValuePair<string, string> pair in firstNumber)
            {
                IIndicator indicator = Calculate(pair.Key, SlotTypes.Close);
                Assert.Equal(pair.Value, indicator.IndParam.NumParam[0].Caption);
                Assert.Equal(6, indicator.Component[0].Value.Length);
                // Every close-price component is all zeros here. The second argument names the
                // failing indicator in the assertion message.
                Assert.True(indicator.Component.Where(c => c.DataType == IndComponentType.ClosePrice).All(c => c.Value.All(v => v == 0)), pair.Key);
            }
            Assert.Equal("Take Profit", Calculate("Stop Limit", SlotTypes.Close).IndParam.NumParam[1].Caption);
            Assert.Contains("New tick", Calculate("Trailing Stop", SlotTypes.Close).IndParam.ListParam[1].ItemList);
            Assert.Equal(ExecutionTime.CloseAndReverse, Calculate("Close and Reverse", SlotTypes.Close).IndParam.ExecutionTime);

            // ATR Stop: the margin is the average true range times the multiplier (2 by default).
            IIndicator atrStop = Calculate("ATR Stop", SlotTypes.Close, p => p.NumParam[0].Value = 3);
            // A period of 3 at bar 5 gives (0.07 + 0.08 + 0.15) / 3 = 0.1, and the multiplier of 2
            // gives 0.2.
            Assert.Equal(2 * (0.07 + 0.08 + 0.15) / 3, atrStop.Component[0].Value[5], 10);

            IIndicator nBars = Calculate("N Bars Exit", SlotTypes.CloseFilter);
            Assert.Equal(IndComponentType.ForceClose, nBars.Component[0].DataType);
            // On this data the force-close component never fires.
            Assert.All(nBars.Component[0].Value, v => Assert.Equal(0, v));

            IIndicator enterOnce = Calculate("Enter Once", SlotTypes.OpenFilter);
            Assert.Equal("Enter no more than once a day", enterOnce.IndParam.ListParam[0].ItemList[1]);
            // Every value of every component is 1, so it allows entry on every bar of these six
            // hours.
            Assert.All(enterOnce.Component.SelectMany(c => c.Value), v => Assert.Equal(1, v));
        }

        [Fact]
        public void ShiftedAndRepeatedSignalsMoveOnlyTheSignals()
        {
            // A period of 1 makes each average equal that bar's true range: 0.08, 0.07, 0.07, 0.08
            // and 0.15 from bar 1. Bar 2 is also below 0.075, but it comes before the first bar.
            IIndicator atr = Calculate("Average True Range", SlotTypes.OpenFilter, p =>
            {
                p.NumParam[0].Value = 1;
                p.NumParam[1].Value = 0.075;
                p.ListParam[0].Index = 3;
            });
            // Below the level from the first bar (3) on only at bar 3 (0.07).
            Assert.Equal(new double[] {0, 0, 0, 1, 0, 0}, atr.Component[1].Value);

            // The shift moves the single signal from bar 3 to bar 4, and the repeat then copies it
            // onto bar 5.
            atr.ShiftSignal(1);
            atr.RepeatSignal(1);
            Assert.Equal(new double[] {0, 0, 0, 0, 1, 1}, atr.Component[1].Value);
            // The average itself is not moved: bar 5 still holds its own true range of 0.15.
            Assert.Equal(0.15, atr.Component[0].Value[5], 10);
        }

        [Fact]
        public void ListsBySlotComeFromTheSlotTypes()
        {
            // Bar Opening serves as both an opening and a closing point.
            Assert.Contains("Bar Opening", manager.OpenPointIndicators);
            Assert.Contains("Bar Opening", manager.ClosePointIndicators);
            // The exact lists show that only these built-ins are offered as filters, in
            // alphabetical order.
            Assert.Equal(new[] {"Average True Range", "Enter Once"}, manager.OpenFilterIndicators);
            Assert.Equal(new[] {"Average True Range", "N Bars Exit"}, manager.GetIndicatorNames(SlotTypes.CloseFilter));
            Assert.Equal(new[] {"Bar Closing", "Bar Opening"}, manager.ClosingIndWithFilters);
            Assert.Equal(manager.OriginalIndicatorNames.OrderBy(n => n, StringComparer.Ordinal), manager.AllIndicatorsNames);
            // An unknown name throws rather than returning null.
            Assert.Throws<ArgumentException>(() => manager.CreateIndicator("No Such Indicator"));
        }

        [Fact]
        public void CustomIndicatorSourceIsCompiledListedAndCreatedByName()
        {
            // One valid source and one with a syntax error are placed side by side in the
            // indicators folder.
            File.WriteAllText(Path.Combine(folders.Root, "RangeMiddle.cs"), RangeMiddle);
            File.WriteAllText(Path.Combine(folders.Root, "Broken.cs"), "public class Broken : Indicator { int x = ; }");

            // Both calls run, in this order, before any list is read, and after them the custom
            // name shows up in the slot lists.
            manager.LoadCustomIndicators();
            manager.CombineAllIndicators();

            Assert.Equal(new[] {"Range Middle"}, manager.CustomIndicatorNames);
            Assert.Contains("Range Middle", manager.OpenPointIndicators);
            // Only the broken source logs an error, and its message names the file. The valid
            // source still loads.
            Assert.Single(logger.Errors);
            Assert.Contains("Broken.cs", logger.Errors[0]);

            IIndicator indicator = manager.CreateIndicator("Range Middle");
            indicator.Initialize(SlotTypes.Open);
            indicator.Calculate(SmallDataSet());
            Assert.True(indicator.CustomIndicator);
            // Bar 0 gives (1.10 + 1.00) / 2 = 1.05.
            Assert.Equal(1.05, indicator.Component[0].Value[0], 10);
        }
    }
}
