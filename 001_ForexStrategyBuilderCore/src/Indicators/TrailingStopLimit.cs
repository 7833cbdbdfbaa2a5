using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Exits at a stop that follows the price at Trailing Stop points, moved at each new bar or
    /// at each new tick, or at a take profit Take Profit points from the entry price. The back-tester and the trader move the stop from the parameters; the
    /// exit price component stays zero.
    /// </summary>
    public class TrailingStopLimit : Indicator
    {
        public TrailingStopLimit()
        {
            IndicatorName = "Trailing Stop Limit";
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
            const string logic = "Exit at Trailing Stop or at Take Profit level";
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[] {logic},
                Text = logic,
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            param.ListParam[1] = new ListParam
            {
                Caption = "Trailing mode",
                ItemList = new[] {"New bar", "New tick"},
                Text = "New bar",
                Enabled = true,
                ToolTip = "When the stop is moved."
            };
            param.NumParam[0] = new NumericParam
            {
                Caption = "Trailing Stop",
                Value = 200,
                Min = 5,
                Max = 5000,
                Enabled = true,
                ToolTip = "The distance of the trailing stop from the price in points."
            };
            param.NumParam[1] = new NumericParam
            {
                Caption = "Take Profit",
                Value = 200,
                Min = 5,
                Max = 5000,
                Enabled = true,
                ToolTip = "The Take Profit value in points."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            Component = new IndicatorComp[1];
            Component[0] = new IndicatorComp
            {
                CompName = "Trailing Stop Limit",
                DataType = IndComponentType.ClosePrice,
                FirstBar = 0,
                Value = new double[dataSet.Bars]
            };
        }
    }
}
