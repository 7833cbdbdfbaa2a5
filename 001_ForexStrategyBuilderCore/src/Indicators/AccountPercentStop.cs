using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Exits at a stop loss placed where the position loses the given percent of the account
    /// balance. The back-tester and the trader place the stop from the parameter and the
    /// position size; the exit price component stays zero.
    /// </summary>
    public class AccountPercentStop : Indicator
    {
        public AccountPercentStop()
        {
            IndicatorName = "Account Percent Stop";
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
            const string logic = "Limit the risk to a percent of the account";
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
                Caption = "Percent of the account",
                Value = 2,
                Min = 0.01,
                Max = 100,
                Point = 2,
                Enabled = true,
                ToolTip = "The loss that closes the position, in percent of the account balance."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            Component = new IndicatorComp[1];
            Component[0] = new IndicatorComp
            {
                CompName = "Account Percent Stop",
                DataType = IndComponentType.ClosePrice,
                FirstBar = 0,
                Value = new double[dataSet.Bars]
            };
        }
    }
}
