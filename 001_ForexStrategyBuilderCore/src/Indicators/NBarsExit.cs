using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Closes the position the given number of bars after its entry. The count of bars is taken
    /// from the parameter by the back-tester and the trader, which know the entry bar; the
    /// closing signal component stays zero.
    /// </summary>
    public class NBarsExit : Indicator
    {
        public NBarsExit()
        {
            IndicatorName = "N Bars Exit";
            PossibleSlots = new[] {SlotTypes.CloseFilter};
            IsDeafultGroupAll = true;
        }

        public override void Initialize(SlotTypes slotType)
        {
            var param = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = slotType,
                ExecutionTime = ExecutionTime.AtBarClosing
            };
            const string logic = "Exit N Bars after entry";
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
                Caption = "N Bars",
                Value = 10,
                Min = 1,
                Max = 10000,
                Enabled = true,
                ToolTip = "The number of bars after the entry at which the position is closed."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            Component = new IndicatorComp[1];
            Component[0] = new IndicatorComp
            {
                CompName = "Force Exit",
                DataType = IndComponentType.ForceClose,
                FirstBar = 0,
                Value = new double[dataSet.Bars]
            };
        }
    }
}
