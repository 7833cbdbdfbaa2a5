/*
 * Supplies the opening price of each bar as an entry or an exit price, depending on the slot the
 * indicator sits in. The constructor names it and allows the Open and Close slots. Initialize
 * builds a parameter set with one fixed logic text and one base price option, then stores it in
 * IndParam. Calculate copies the data set's opening prices into one component whose type follows
 * the slot.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Indicators
{
    /// <summary> Enters or exits at the opening price of the bar. </summary>
    public class BarOpening : Indicator
    {
        public BarOpening()
        {
            IndicatorName = "Bar Opening";
            PossibleSlots = new[] {SlotTypes.Open, SlotTypes.Close};
        }

        public override void Initialize(SlotTypes slotType)
        {
            var param = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = slotType,
                ExecutionTime = ExecutionTime.AtBarOpening
            };
            // The text is chosen from the slot passed here, so the list holds only the sentence
            // that fits it; any slot other than Open gets the exit wording.
            string logic = slotType == SlotTypes.Open
                ? "Enter the market at the beginning of the bar"
                : "Exit the market at the beginning of the bar";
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
                Caption = "Base price",
                ItemList = new[] {"Open"},
                Text = "Open",
                Enabled = true,
                ToolTip = "The price the position is entered or exited at."
            };
            IndParam = param;
        }

        public override void Calculate(IDataSet dataSet)
        {
            DataSet = dataSet;
            var value = new double[dataSet.Bars];
            // The prices are copied into a new array, so a change to the component's values leaves
            // the data set's Open array untouched; with 0 bars both arrays are empty.
            Array.Copy(dataSet.Open, value, dataSet.Bars);

            Component = new IndicatorComp[1];
            // The name and type read the SlotType property, not the Initialize argument: the Open
            // slot gives an OpenPrice component and any other slot gives a ClosePrice one.
            Component[0] = new IndicatorComp
            {
                CompName = SlotType == SlotTypes.Open ? "Opening price of the bar" : "Closing price of the position",
                DataType = SlotType == SlotTypes.Open ? IndComponentType.OpenPrice : IndComponentType.ClosePrice,
                FirstBar = 1,
                Value = value
            };
        }
    }
}
