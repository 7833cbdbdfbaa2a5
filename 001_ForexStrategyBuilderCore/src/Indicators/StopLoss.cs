/*
 * Declares a stop loss exit for the Close slot. Initialize sets the DuringTheBar execution time,
 * one fixed logic text and the Stop Loss distance in points. Calculate returns a single ClosePrice
 * component of zeros sized to the data set. The stop distance is kept only in the parameter.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Exits at a stop loss set at the entry, Stop Loss points from the entry price. The
    /// back-tester and the trader place the stop from the parameter; the exit price component
    /// stays zero.
    /// </summary>
    public class StopLoss : Indicator
    {
        public StopLoss()
        {
            IndicatorName = "Stop Loss";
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
            const string logic = "Exit at Stop Loss level";
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[] {logic},
                Text = logic,
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            // The distance defaults to 200 points and may be set from 5 to 5000; it lives only in
            // NumParam[0], and nothing in Calculate reads it.
            param.NumParam[0] = new NumericParam
            {
                Caption = "Stop Loss",
                Value = 200,
                Min = 5,
                Max = 5000,
                Enabled = true,
                ToolTip = "The Stop Loss value in points."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            Component = new IndicatorComp[1];
            // The values are all 0 because the array is new; they depend neither on the stop
            // distance nor on the prices.
            Component[0] = new IndicatorComp
            {
                CompName = "Stop Loss",
                DataType = IndComponentType.ClosePrice,
                FirstBar = 0,
                Value = new double[dataSet.Bars]
            };
        }
    }
}
