/*
 * Gives an entry filter that lets both long and short entries through on every bar. The chosen
 * rule, once a bar, day, week or month, travels only in the logic parameter. The constructor
 * limits the indicator to the open-filter slot and sets IsDeafultGroupAll. Initialize offers the
 * four logic choices, with once a bar as the default. Calculate builds the two allow components
 * from one array of ones.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary>
    /// Limits the entries to one a bar, day, week or month. The limit depends on the time of the
    /// last entry, so the back-tester and the trader apply it from the logic parameter; the
    /// components allow every bar.
    /// </summary>
    public class EnterOnce : Indicator
    {
        public EnterOnce()
        {
            IndicatorName = "Enter Once";
            PossibleSlots = new[] {SlotTypes.OpenFilter};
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
            param.ListParam[0] = new ListParam
            {
                Caption = "Logic",
                ItemList = new[]
                {
                    "Enter no more than once a bar",
                    "Enter no more than once a day",
                    "Enter no more than once a week",
                    "Enter no more than once a month"
                },
                Text = "Enter no more than once a bar",
                Enabled = true,
                ToolTip = "Logic of application of the indicator."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            var allow = new double[dataSet.Bars];
            // Every bar gets 1, so these components never block an entry by themselves; with 0
            // bars the arrays are empty.
            for (int bar = 0; bar < allow.Length; bar++)
                allow[bar] = 1;

            Component = new IndicatorComp[2];
            Component[0] = new IndicatorComp
            {
                CompName = "Is long entry allowed",
                DataType = IndComponentType.AllowOpenLong,
                FirstBar = 0,
                Value = allow
            };
            // The short component gets a clone, so the two components hold separate arrays, and a
            // change to one leaves the other as it is.
            Component[1] = new IndicatorComp
            {
                CompName = "Is short entry allowed",
                DataType = IndComponentType.AllowOpenShort,
                FirstBar = 0,
                Value = (double[]) allow.Clone()
            };
        }
    }
}
