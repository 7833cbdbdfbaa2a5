/*
 * Marks a close slot as closing only by reversal. Initialize sets the CloseAndReverse execution
 * time and one fixed logic text. Calculate returns a single ClosePrice component with no prices in
 * it.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Closes the position only at an opposite entry signal, which opens the reversed one. It has
    /// no exit price of its own.
    /// </summary>
    public class CloseAndReverse : Indicator
    {
        public CloseAndReverse()
        {
            IndicatorName = "Close and Reverse";
            PossibleSlots = new[] {SlotTypes.Close};
        }

        public override void Initialize(SlotTypes slotType)
        {
            var param = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = slotType,
                ExecutionTime = ExecutionTime.CloseAndReverse
            };
            const string logic = "Close all positions and open a new one in the opposite direction";
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[] {logic},
                Text = logic,
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            Component = new IndicatorComp[1];
            // The array is new, so each of the dataSet.Bars values is 0, from bar 0 on.
            Component[0] = new IndicatorComp
            {
                CompName = "Close out price",
                DataType = IndComponentType.ClosePrice,
                FirstBar = 0,
                Value = new double[dataSet.Bars]
            };
        }
    }
}
