/*
 * Computes the smoothed true range and derives from it a yes-or-no signal for each bar, written
 * the same into the long and the short component. Calculate reads the logic, smoothing method,
 * period and level from IndParam, so Initialize must come first. The slot type then decides
 * whether those components allow entries or force exits. The static TrueRangeAverage does the
 * averaging and is shared with ATR Stop.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// The moving average of the true range, the largest of High - Low, High - previous Close and
    /// previous Close - Low. As a logic condition it allows or forces both directions alike.
    /// </summary>
    public class AverageTrueRange : Indicator
    {
        public AverageTrueRange()
        {
            IndicatorName = "Average True Range";
            PossibleSlots = new[] {SlotTypes.OpenFilter, SlotTypes.CloseFilter};
            SeparatedChart = true;
        }

        public override void Initialize(SlotTypes slotType)
        {
            var param = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = slotType,
                ExecutionTime = ExecutionTime.AtBarClosing,
                IsAllowLTF = true
            };
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[]
                {
                    "Average True Range rises",
                    "Average True Range falls",
                    "Average True Range is higher than the Level line",
                    "Average True Range is lower than the Level line"
                },
                Text = "Average True Range rises",
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            param.ListParam[1] = new ListParam
            {
                Caption = "Smoothing method",
                ItemList = Enum.GetNames(typeof(MAMethod)),
                Text = MAMethod.Simple.ToString(),
                Enabled = true,
                ToolTip = "The method of smoothing of the true range."
            };
            param.NumParam[0] = new NumericParam
            {
                Caption = "Smoothing period",
                Value = 14,
                Min = 1,
                Max = 200,
                Enabled = true,
                ToolTip = "The period of smoothing of the true range."
            };
            param.NumParam[1] = new NumericParam
            {
                Caption = "Level",
                Value = 0.001,
                Min = 0,
                Max = 1,
                Point = 4,
                Enabled = true,
                ToolTip = "A critical level (for the appropriate logic)."
            };
            param.CheckParam[0] = new CheckParam
            {
                Caption = "Use previous bar value",
                Enabled = true,
                ToolTip = "Use the indicator value from the previous bar."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            // The selected index is cast straight to MAMethod, which relies on the item list being
            // built from Enum.GetNames in enum order.
            var method = (MAMethod) IndParam.ListParam[1].Index;
            var period = (int) IndParam.NumParam[0].Value;
            double level = IndParam.NumParam[1].Value;
            int previous = UsePreviousBarValue ? 1 : 0;
            int bars = dataSet.Bars;
            // Leaves room for both the value and the one before it to come from the defined part
            // of the average. With period 14 and the previous bar in use, firstBar is 17 and the
            // first reads are atr[16] and atr[15], both at or after index 14.
            int firstBar = period + previous + 2;

            double[] atr = TrueRangeAverage(dataSet, period, method);

            var allowLong = new double[bars];
            var allowShort = new double[bars];
            for (int bar = firstBar; bar < bars; bar++)
            {
                double value = atr[bar - previous];
                double prevValue = atr[bar - previous - 1];
                bool signal;
                switch (IndParam.ListParam[0].Index)
                {
                    case 0:
                        // A comparison must clear Epsilon, so two equal averages give neither a
                        // rise nor a fall signal.
                        signal = value > prevValue + Epsilon;
                        break;
                    case 1:
                        signal = value < prevValue - Epsilon;
                        break;
                    case 2:
                        signal = value > level + Epsilon;
                        break;
                    default:
                        signal = value < level - Epsilon;
                        break;
                }
                // Bars before firstBar stay 0, meaning no signal.
                allowLong[bar] = allowShort[bar] = signal ? 1 : 0;
            }

            // Any slot other than the open filter is treated as a close filter.
            bool isOpen = SlotType == SlotTypes.OpenFilter;
            Component = new IndicatorComp[3];
            Component[0] = new IndicatorComp
            {
                CompName = "Average True Range",
                DataType = IndComponentType.IndicatorValue,
                FirstBar = firstBar,
                Value = atr
            };
            Component[1] = new IndicatorComp
            {
                CompName = isOpen ? "Is long entry allowed" : "Close out long position",
                DataType = isOpen ? IndComponentType.AllowOpenLong : IndComponentType.ForceCloseLong,
                FirstBar = firstBar,
                Value = allowLong
            };
            Component[2] = new IndicatorComp
            {
                CompName = isOpen ? "Is short entry allowed" : "Close out short position",
                DataType = isOpen ? IndComponentType.AllowOpenShort : IndComponentType.ForceCloseShort,
                FirstBar = firstBar,
                Value = allowShort
            };

            SpecialValues = new[] {level};
            SeparatedChartMinValue = 0;
        }

        /// <summary> The true range smoothed over period bars; zero before the first full period. </summary>
        public static double[] TrueRangeAverage(IDataSet dataSet, int period, MAMethod method)
        {
            int bars = dataSet.Bars;
            var trueRange = new double[bars];
            // Bar 0 has no previous close, so its true range stays 0, and it is left out of the
            // seed sum below. Max minus Min covers all three ranges at once: High 1.2050, Low
            // 1.2000 and previous Close 1.2070 give 1.2070 - 1.2000 = 0.0070.
            for (int bar = 1; bar < bars; bar++)
            {
                double prevClose = dataSet.Close[bar - 1];
                trueRange[bar] = Math.Max(dataSet.High[bar], prevClose) - Math.Min(dataSet.Low[bar], prevClose);
            }

            var average = new double[bars];
            // With no more bars than the period there is no full window, so every value is zero.
            if (bars <= period)
                return average;

            double sum = 0;
            for (int bar = 1; bar <= period; bar++)
                sum += trueRange[bar];
            // Every method is seeded with the plain mean of true ranges 1 to period.
            average[period] = sum / period;

            for (int bar = period + 1; bar < bars; bar++)
            {
                switch (method)
                {
                    case MAMethod.Simple:
                        // A running update adds the newest true range and drops the one period
                        // bars back, so each value stays the mean of the last period true ranges
                        // without summing them again.
                        average[bar] = average[bar - 1] + (trueRange[bar] - trueRange[bar - period]) / period;
                        break;
                    case MAMethod.Weighted:
                        double weighted = 0;
                        for (int i = 0; i < period; i++)
                            weighted += trueRange[bar - i] * (period - i);
                        // The weights run from period for the newest bar down to 1, and their sum
                        // period(period+1)/2 is the divisor. Period 3 uses weights 3, 2 and 1 over
                        // 6.
                        average[bar] = weighted / (period * (period + 1) / 2.0);
                        break;
                    case MAMethod.Exponential:
                        // The factor 2/(period+1) is 0.1333 for period 14.
                        average[bar] = average[bar - 1] + 2.0 / (period + 1) * (trueRange[bar] - average[bar - 1]);
                        break;
                    default:
                        // Every other method keeps (period - 1) parts of the previous average and
                        // one part of the new true range.
                        average[bar] = (average[bar - 1] * (period - 1) + trueRange[bar]) / period;
                        break;
                }
            }
            return average;
        }
    }
}
