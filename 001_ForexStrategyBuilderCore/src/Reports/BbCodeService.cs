/*
 * Builds a BBCode-formatted text summary of a strategy with four kinds of section: market, trading
 * size, strategy properties, and then one block for each indicator slot. The single method walks
 * the strategy's fields from top to bottom into one StringBuilder. Each detail line is indented by
 * five spaces and written as caption, two spaces, dash, two spaces, value. Optional lines appear
 * only when the matching feature or action is chosen. For each slot, the enabled non-logic
 * parameters are first gathered in a separate buffer, and the trailing slot details are written
 * only when that buffer is not empty.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System.Globalization;
using System.Text;

namespace ForexStrategyBuilder.Core.Reports
{
    public class BbCodeService : IBbCodeService
    {
        #region IBbCodeService Members

        /// <summary>
        /// Sections come out in a fixed order, and a bare AppendLine puts an empty line between
        /// them, so the text can be pasted as is.
        /// </summary>
        public string GetBbCode(IStrategy strategy)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("[b]{0}[/b]", "Market"));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Symbol", strategy.Symbol));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Period", strategy.Period));
            sb.AppendLine();
            sb.AppendLine(string.Format("[b]{0}[/b]", "Trading Size"));
            // The word chosen here is what tells the reader how to read the entry, adding and
            // reducing amounts below, since those numbers are printed without units.
            string tradingUnits = strategy.UseAccountPercentEntry ? "percents" : "lots";
            sb.AppendLine(string.Format("     {0}  -  {1}", "Maximum lots", strategy.MaxOpenLots));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Trading units", tradingUnits));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Entry units", strategy.EntryLots));

            // The multiplier is printed with two decimals, so 1.5 shows as "1.50". No culture is
            // passed, so the decimal separator follows the current culture.
            if (strategy.UseMartingale)
                sb.AppendLine(string.Format("     {0}  -  {1:F2}", "Martingale multiplier", strategy.MartingaleMultiplier));

            // Adding units is listed only for the three same-direction actions that add to a
            // position; for any other action the line is left out.
            if (strategy.SameSignalAction == SameDirSignalAction.AddLots || strategy.SameSignalAction == SameDirSignalAction.AddLotsIfProfitOnly || strategy.SameSignalAction == SameDirSignalAction.AddLotsIfLossOnly)
                sb.AppendLine(string.Format("     {0}  -  {1}", "Adding units", strategy.AddingLots));

            if (strategy.OppSignalAction == OppositeDirSignalAction.Reduce)
                sb.AppendLine(string.Format("     {0}  -  {1}", "Reducing units", strategy.ReducingLots));

            sb.AppendLine();
            // Both signal actions are shown by their raw enum member names.
            string sameSignal = strategy.SameSignalAction.ToString();
            string oppositeSignal = strategy.OppSignalAction.ToString();
            // When the permanent stop is off this gives "None". Otherwise it gives the value,
            // prefixed with "(Abs) " for the Absolute type, so an absolute stop of 200 reads
            // "(Abs) 200". Take profit on the next line follows the same rule.
            string stopLoss = strategy.UsePermanentSL ? (strategy.PermanentSLType == PermanentProtectionType.Absolute ? "(Abs) " : "") + strategy.PermanentSL : "None";
            string takeProfit = strategy.UsePermanentTP ? (strategy.PermanentTPType == PermanentProtectionType.Absolute ? "(Abs) " : "") + strategy.PermanentTP : "None";
            // Unlike the stop and take-profit texts, the break-even value is formatted with the
            // invariant culture.
            string breakEven = !strategy.UseBreakEven ? "None" : strategy.BreakEven.ToString(CultureInfo.InvariantCulture);
            sb.AppendLine(string.Format("[b]{0}[/b]", "Strategy Properties"));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Same direction signal", sameSignal));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Opposite direction signal", oppositeSignal));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Stop Loss", stopLoss));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Take Profit", takeProfit));
            sb.AppendLine(string.Format("     {0}  -  {1}", "Break Even", breakEven));

            // Slots is the count and Slot the indexed collection, so Slot must hold at least Slots
            // entries.
            for (int slot = 0; slot < strategy.Slots; ++slot)
            {
                IIndicatorSlot indicatorSlot = strategy.Slot[slot];
                string slotCaption;
                string slotColor;
                switch (indicatorSlot.SlotType)
                {
                    // The CloseFilter slot is captioned as a closing logic condition and is grouped
                    // with OpenFilter for the logical group and signal repeat lines below. Any
                    // slot type not listed gets an empty caption in black.
                    case SlotTypes.CloseFilter:
                        slotCaption = "Closing Logic Condition";
                        slotColor = "#d99";
                        break;
                    case SlotTypes.Open:
                        slotCaption = "Opening Point of the Position";
                        slotColor = "#693";
                        break;
                    case SlotTypes.OpenFilter:
                        slotCaption = "Opening Logic Condition";
                        slotColor = "#699";
                        break;
                    case SlotTypes.Close:
                        slotCaption = "Closing Point of the Position";
                        slotColor = "#d63";
                        break;
                    // Any other slot type produces a heading of just "[]" in black.
                    default:
                        slotCaption = "";
                        slotColor = "#000";
                        break;
                }

                sb.AppendLine();
                // For an Open slot this writes "[b][color=#693][Opening Point of the
                // Position][/color][/b]"; the caption keeps its literal square brackets.
                sb.AppendLine(string.Format("[b][color={0}][{1}][/color][/b]", slotColor, slotCaption));
                sb.AppendLine(string.Format("     [b][color=blue]{0}[/color][/b]", indicatorSlot.IndicatorName));

                // This first pass prints only enabled list parameters captioned exactly "Logic",
                // as colored headings right under the indicator name. The second pass below skips
                // them.
                foreach (ListParam listParam in indicatorSlot.IndParam.ListParam)
                {
                    if (listParam.Enabled && listParam.Caption == "Logic")
                        sb.AppendLine(string.Format("     [b][color=#066]{0}[/color][/b]", listParam.Text));
                }

                // Keeping the other parameters in their own builder lets the code check afterwards
                // whether any were enabled at all.
                StringBuilder slotParams = new StringBuilder();
                foreach (ListParam listParam in indicatorSlot.IndParam.ListParam)
                {
                    if (listParam.Enabled && listParam.Caption != "Logic")
                        slotParams.AppendLine(string.Format("     {0}  -  {1}", listParam.Caption, listParam.Text));
                }

                foreach (NumericParam numericParam in indicatorSlot.IndParam.NumParam)
                {
                    if (numericParam.Enabled)
                        slotParams.AppendLine(string.Format("     {0}  -  {1}", numericParam.Caption, numericParam.ValueToString));
                }

                foreach (CheckParam checkParam in indicatorSlot.IndParam.CheckParam)
                {
                    if (checkParam.Enabled)
                        slotParams.AppendLine(string.Format("     {0}  -  {1}", checkParam.Caption, checkParam.Checked ? "Yes" : "No"));
                }

                // When a slot has no enabled non-logic parameters, the logical group and signal
                // lines are skipped too, even for filter slots. Each buffered line already ends in
                // a line break, so AppendLine adds one empty line after the last parameter.
                if (slotParams.Length > 0)
                {
                    sb.AppendLine(slotParams.ToString());

                    // Only opening and closing filter slots belong to a logical group.
                    if (indicatorSlot.SlotType == SlotTypes.OpenFilter || indicatorSlot.SlotType == SlotTypes.CloseFilter)
                        sb.AppendLine(string.Format("     {0}  -  {1}", "Logical group", indicatorSlot.LogicalGroup));

                    if (indicatorSlot.IndParam.IsAllowLTF)
                    {
                        string signalShift = indicatorSlot.SignalShift.ToString(CultureInfo.InvariantCulture);
                        string signalRepeat = indicatorSlot.SignalRepeat.ToString(CultureInfo.InvariantCulture);
                        // An empty symbol and the M1 period are both shown as "Default".
                        string indicatorSymbol = indicatorSlot.IndicatorSymbol == "" ? "Default" : indicatorSlot.IndicatorSymbol;
                        string indicatorPeriod = indicatorSlot.IndicatorPeriod != DataPeriod.M1 ? indicatorSlot.IndicatorPeriod.ToString() : "Default";
                        sb.AppendLine(string.Format("     {0}  -  {1}", "Signal shift", signalShift));

                        // Signal shift is written for every slot that allows it, but signal repeat
                        // only for filter slots.
                        if (indicatorSlot.SlotType == SlotTypes.OpenFilter || indicatorSlot.SlotType == SlotTypes.CloseFilter)
                            sb.AppendLine(string.Format("     {0}  -  {1}", "Signal repeat", signalRepeat));

                        sb.AppendLine(string.Format("     {0}  -  {1}", "Indicator symbol", indicatorSymbol));
                        sb.AppendLine(string.Format("     {0}  -  {1}", "Indicator period", indicatorPeriod));
                    }
                }
            }

            return sb.ToString();
        }

        #endregion
    }

}
