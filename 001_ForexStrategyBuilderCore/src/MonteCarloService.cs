/*
 * Runs one Monte Carlo variant of a stored strategy by taking a shallow copy of it, gathering its
 * bar, intrabar and tick data and its profile, and passing them to the backtest manager. Depending
 * on the settings, it first perturbs the price history, the numeric indicator parameters, or both.
 * Price perturbation clones the data set and shifts High, Low and Close of randomly chosen bars by
 * a random share of half that bar's Average True Range. Parameter perturbation redraws each slot's
 * values until the indicator leaves at least ten usable bars. One Random instance, also read by
 * the nested calculator, drives every draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    public class MonteCarloService : IMonteCarloService
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IIndicatorManager indicatorManager;
        private readonly IProfileManager profileManager;
        /// <summary>
        /// Seeded once per service instance; AtrChangeCalculator reaches it through its Service
        /// reference, so all draws come from this one sequence.
        /// </summary>
        private readonly Random random;
        private readonly ISettings settings;
        private readonly IStrategyHolder strategyHolder;

        public MonteCarloService(ISettings settings, IStrategyHolder strategyHolder, IDataHolder dataHolder, IBacktestManager backtestManager, IProfileManager profileManager, IIndicatorManager indicatorManager)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (strategyHolder == null)
            {
                throw new ArgumentNullException("strategyHolder");
            }
            if (dataHolder == null)
            {
                throw new ArgumentNullException("dataHolder");
            }
            if (backtestManager == null)
            {
                throw new ArgumentNullException("backtestManager");
            }
            if (profileManager == null)
            {
                throw new ArgumentNullException("profileManager");
            }
            if (indicatorManager == null)
            {
                throw new ArgumentNullException("indicatorManager");
            }
            this.settings = settings;
            this.strategyHolder = strategyHolder;
            this.dataHolder = dataHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;
            this.indicatorManager = indicatorManager;
            random = new Random();
        }

        /// <summary>
        /// Reads and writes go straight through to the injected ISettings, so an assignment here
        /// replaces the MonteCarloSettings held there.
        /// </summary>
        public MonteCarloSettings Settings
        {
            get
            {
                return settings.MonteCarloSettings;
            }
            set
            {
                settings.MonteCarloSettings = value;
            }
        }

        public BacktestObject CalculateTest(string strategyName)
        {
            // The slots of this copy are the ones overwritten when parameters are randomized
            // below.
            IStrategy strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            DataId dataId = strategy.TradeContext.DataId;
            IDataSet dataSet = dataHolder.GetData(dataId);
            IIntrabarDataSet intrabarDataSet = dataHolder.GetIntrabarData(dataId);
            ITickDataSet tickDataSet = dataHolder.GetTickData(dataId);
            IProfile profile = profileManager.GetProfile(strategy.ProfileName);
            if (Settings.RandomizeHistoryData)
            {
                dataSet = RandomizeDataSet(dataSet);
                // The intrabar and tick data describe the unaltered bars, so they are dropped and
                // the backtest receives null for both.
                intrabarDataSet = null;
                tickDataSet = null;
            }
            if (Settings.RandomizeIndicatorParameters)
            {
                // Runs after any history change, so each indicator's first-bar check uses the same
                // data the backtest will run on.
                for (int i = 0; i < strategy.Slots; i++)
                {
                    RandomizeIndicatorNumericParameter(strategy.Slot[i], dataSet);
                }
            }
            BacktestObject btObj = backtestManager.CalculateStrategy(strategy, profile, dataSet, intrabarDataSet, tickDataSet, Settings);
            // Statistics are filled into the same btObj and need the completed CalculateStrategy
            // result.
            backtestManager.CalculateStats(btObj);
            return btObj;
        }

        private IDataSet RandomizeDataSet(IDataSet sourceDataSet)
        {
            var calculator = new AtrChangeCalculator();
            calculator.Service = this;
            // Integer math, then capped at the Bars - 2 candidate bars: 1000 bars at 5% gives 50,
            // while 100 bars at 100% gives min(100, 98) = 98.
            int changedBars = Math.Min(sourceDataSet.Bars * Settings.ChangedBarsPercent / 100, sourceDataSet.Bars - 2);
            var list = new List<int>();
            // Loops until enough distinct bars are drawn; the count is capped at the Bars - 2
            // candidates so the loop can end. Zero changed bars still draws one bar.
            do
            {
                // The upper bound is exclusive, so bars 1 to Bars - 2 are drawn and the first and
                // last bars are never changed.
                int bar = random.Next(1, sourceDataSet.Bars - 1);
                if (!list.Contains(bar))
                {
                    list.Add(bar);
                }
            } while (list.Count < changedBars);

            IIndicator indicator = indicatorManager.CreateIndicator("Average True Range");
            indicator.Initialize(SlotTypes.OpenFilter);
            // ATR is taken from the unchanged source data, and GetChange looks it up by the same
            // bar index.
            indicator.Calculate(sourceDataSet);
            calculator.AtrValues = indicator.Component[0].Value;
            int digits = sourceDataSet.Properties.Digits;
            // Changes go to a clone, so the data set held by dataHolder keeps its original prices.
            IDataSet dataSet = sourceDataSet.GetClone();
            Func<int, double> change = calculator.GetChange;
            foreach (int bar in list)
            {
                // Each price calls change separately, so High, Low and Close get independent signs
                // and sizes, rounded to the instrument's digits; Open is not touched.
                dataSet.High[bar] += Math.Round(change(bar), digits);
                dataSet.Low[bar] += Math.Round(change(bar), digits);
                dataSet.Close[bar] += Math.Round(change(bar), digits);
                // These clamps restore Low <= High and keep Close within Low..High after the
                // independent shifts.
                if (dataSet.Low[bar] > dataSet.High[bar])
                {
                    dataSet.Low[bar] = dataSet.High[bar];
                }
                if (dataSet.Close[bar] > dataSet.High[bar])
                {
                    dataSet.Close[bar] = dataSet.High[bar];
                }
                if (dataSet.Close[bar] < dataSet.Low[bar])
                {
                    dataSet.Close[bar] = dataSet.Low[bar];
                }
            }
            return dataSet;
        }

        private void RandomizeIndicatorNumericParameter(IIndicatorSlot slot, IDataSet dataSet)
        {
            string indicatorName = slot.IndicatorName;
            SlotTypes slotTypes = slot.SlotType;
            IIndicator indicator = indicatorManager.CreateIndicator(indicatorName);
            indicator.Initialize(slotTypes);
            // Works on a cloned parameter set, so the slot changes only when the final values are
            // copied back at the end.
            indicator.IndParam = (IIndicatorParam)slot.IndParam.Clone();
            int bar;
            // Each pass starts from the values left by the previous pass and repeats until the
            // largest FirstBar is at most Bars - 10.
            do
            {
                NumericParam[] numParam = indicator.IndParam.NumParam;
                for (int j = 0; j < numParam.Length; j++)
                {
                    NumericParam numericParam = numParam[j];
                    if (!numericParam.Enabled)
                    {
                        continue;
                    }
                    // A parameter captioned "Level" is eligible only when the first list
                    // parameter's text mentions "Level"; every other enabled parameter is always
                    // eligible.
                    if (!(numericParam.Caption == "Level") || indicator.IndParam.ListParam[0].Text.Contains("Level"))
                    {
                        if (random.Next(100) < Settings.IndParamsChangeProbability)
                        {
                            // step is the smallest increment for the parameter's precision: Point
                            // 0 gives 1, Point 2 gives 0.01.
                            double step = Math.Pow(10.0, 0 - numericParam.Point);
                            double value = numericParam.Value;
                            // Number of whole steps allowed either way: value 14, 20% and step 1
                            // give 2.8, truncated to 2, so the range is 12..16 before clipping to
                            // Min and Max.
                            int index = (int)Math.Abs(value * Settings.IndParamsMaxChangePercent / 100.0 / step);
                            double lowerBoundary = Math.Max(numericParam.Min, value - index * step);
                            double upperBoundary = Math.Min(numericParam.Max, value + index * step);
                            if (upperBoundary > dataSet.Bars / 3.0)
                            {
                                // Period and shift values are held to a third of the bars, but the
                                // range still keeps at least one step above lowerBoundary.
                                if (numericParam.Caption.ToLower().Contains("period") || numericParam.Caption.ToLower().Contains("shift") || numericParam.ToolTip.ToLower().Contains("period"))
                                {
                                    upperBoundary = Math.Max(lowerBoundary + step, dataSet.Bars / 3.0);
                                }
                            }
                            // Next(n) returns 0..n-1, so with the range 12..16 and step 1, n is 4
                            // and the new value is one of 12 to 15; n of 0 leaves lowerBoundary.
                            double value2 = lowerBoundary + step * random.Next((int)((upperBoundary - lowerBoundary) / step));
                            numericParam.Value = Math.Round(value2, numericParam.Point);
                        }
                    }
                }
                indicator.Calculate(dataSet);
                // The appended 0 gives Max a value even when the indicator has no components.
                bar = indicator.Component.Select(comp => comp.FirstBar).Concat(new int[1]).Max();
            } while (bar > dataSet.Bars - 10);

            slot.IndicatorName = indicator.IndicatorName;
            slot.IndParam = indicator.IndParam;
            slot.Component = indicator.Component;
            slot.SeparatedChart = indicator.SeparatedChart;
            slot.SpecValue = indicator.SpecialValues;
            slot.MinValue = indicator.SeparatedChartMinValue;
            slot.MaxValue = indicator.SeparatedChartMaxValue;
            slot.IsDefined = true;
        }

        /// <summary>
        /// Both fields must be set before GetChange is called; the service supplies the random
        /// source and DataMaxChangeAtrPercent.
        /// </summary>
        private sealed class AtrChangeCalculator
        {
            public double[] AtrValues;
            public MonteCarloService Service;

            internal double GetChange(int bar)
            {
                // The sign is -1 or +1 with equal odds and the size is ATR/2 times k/100, with k
                // from 0 to DataMaxChangeAtrPercent - 1: ATR 0.0020 at 20 gives at most 0.0010 ×
                // 19/100 = 0.00019.
                return (double)((Service.random.Next(0, 2) == 0) ? new int?(-1) : ((int?)1)) * (AtrValues[bar] / 2.0) * (double)Service.random.Next(Service.Settings.DataMaxChangeAtrPercent) / 100.0;
            }
        }
    }
}
