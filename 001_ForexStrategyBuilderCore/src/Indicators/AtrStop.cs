/*
 * Turns the simple moving average of the true range into a stop distance for each bar by scaling
 * it with the multiplier. Initialize must run before Calculate, which reads both numeric
 * parameters from IndParam.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Exits at a stop loss placed the Average True Range times a multiplier from the price. The
    /// component holds that margin in price units for each bar.
    /// </summary>
    public class AtrStop : Indicator
    {
        public AtrStop()
        {
            IndicatorName = "ATR Stop";
            PossibleSlots = new[] {SlotTypes.Close};
        }

        public override void Initialize(SlotTypes slotType)
        {
            var param = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = slotType,
                ExecutionTime = ExecutionTime.DuringTheBar
            };
            const string logic = "Exit at the ATR Stop level";
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[] {logic},
                Text = logic,
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            param.NumParam[0] = new NumericParam
            {
                Caption = "ATR period",
                Value = 14,
                Min = 1,
                Max = 200,
                Enabled = true,
                ToolTip = "The period of the Average True Range."
            };
            param.NumParam[1] = new NumericParam
            {
                Caption = "ATR multiplier",
                Value = 2,
                Min = 0.1,
                Max = 10,
                Point = 1,
                Enabled = true,
                ToolTip = "The stop margin in Average True Range units."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            var period = (int) IndParam.NumParam[0].Value;
            double multiplier = IndParam.NumParam[1].Value;
            // The smoothing here is always simple, whatever the Average True Range indicator is
            // set to. TrueRangeAverage builds a new array on each call, so scaling it in place
            // changes no shared data.
            double[] margin = AverageTrueRange.TrueRangeAverage(dataSet, period, MAMethod.Simple);
            // For example, an average of 0.0015 with multiplier 2 gives a margin of 0.0030.
            for (int bar = 0; bar < margin.Length; bar++)
                margin[bar] *= multiplier;

            Component = new IndicatorComp[1];
            // TrueRangeAverage gives its first value at index period, so a FirstBar of period + 1
            // skips every leading zero; with period 14 the margin is valid from bar 15. With
            // period bars or fewer, the whole array is zero.
            Component[0] = new IndicatorComp
            {
                CompName = "ATR Stop margin",
                DataType = IndComponentType.IndicatorValue,
                FirstBar = period + 1,
                Value = margin
            };
        }
    }
}
