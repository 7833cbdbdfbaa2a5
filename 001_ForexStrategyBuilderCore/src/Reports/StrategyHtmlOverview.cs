/*
 * Builds one self-contained HTML page as a string: a fixed style block, then an optional strategy
 * section, the environment and account statistics tables, and an optional additional statistics
 * table. Cell text, the strategy's name and description, and each indicator name pass through
 * Encode. Encode turns null into an empty string and escapes HTML characters, so text from the
 * strategy adds no markup. Row is the single helper that makes table rows.
 */
using System.Net;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Reports
{
    /// <summary>
    /// The HTML page of the Overview tab: the strategy's description, properties and slots, then
    /// the environment, the account statistics and the additional statistics.
    /// </summary>
    public class StrategyHtmlOverview : IStrategyHtmlOverview
    {
        public string FormatOverview(IStatsBuffer statsBuffer, InfoRecord[] environmentDto, InfoRecord[] accountStats,
            AdditionalStatsPanelDto additionalStatsDto)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html><html><head><meta charset=\"utf-8\" />");
            sb.AppendLine("<style>body{font-family:sans-serif;font-size:13px} table{border-collapse:collapse}" +
                          " td,th{border:1px solid #ccc;padding:2px 6px} th{background:#eee}</style></head><body>");
            // Without a stats buffer the page has no strategy section and starts with the
            // environment table.
            if (statsBuffer != null)
                AppendStrategy(sb, statsBuffer.Strategy);
            AppendRecords(sb, "Environment", environmentDto);
            AppendRecords(sb, "Account Statistics", accountStats);
            // The long, short and total arrays are read at each index of the name array, so they
            // must be at least as long as it.
            if (additionalStatsDto != null && additionalStatsDto.AdditionalStatsParamName != null)
            {
                sb.AppendLine("<h2>Additional Statistics</h2><table><tr><th></th><th>Long</th><th>Short</th><th>All</th></tr>");
                for (int i = 0; i < additionalStatsDto.AdditionalStatsParamName.Length; i++)
                    sb.AppendLine(Row(additionalStatsDto.AdditionalStatsParamName[i],
                        additionalStatsDto.AdditionalStatsValueLong[i], additionalStatsDto.AdditionalStatsValueShort[i],
                        additionalStatsDto.AdditionalStatsValueTotal[i]));
                sb.AppendLine("</table>");
            }
            sb.AppendLine("</body></html>");
            return sb.ToString();
        }

        private static void AppendStrategy(StringBuilder sb, IStrategy strategy)
        {
            sb.AppendLine("<h1>" + Encode(strategy.StrategyName) + "</h1>");
            if (!string.IsNullOrEmpty(strategy.Description))
                sb.AppendLine("<p>" + Encode(strategy.Description).Replace("\n", "<br />") + "</p>");
            sb.AppendLine("<h2>Strategy Properties</h2><table>");
            sb.AppendLine(Row("Market", strategy.Symbol + " " + strategy.Period));
            // The lot value is followed by " %" when the entry size is a percent of the account,
            // so 5 becomes "5 %".
            sb.AppendLine(Row("Entry lots", strategy.EntryLots + (strategy.UseAccountPercentEntry ? " %" : "")));
            sb.AppendLine(Row("Same direction signal", strategy.SameSignalAction.ToString()));
            sb.AppendLine(Row("Opposite direction signal", strategy.OppSignalAction.ToString()));
            sb.AppendLine(Row("Permanent Stop Loss", strategy.UsePermanentSL ? strategy.PermanentSL.ToString() : "None"));
            sb.AppendLine(Row("Permanent Take Profit", strategy.UsePermanentTP ? strategy.PermanentTP.ToString() : "None"));
            sb.AppendLine(Row("Break Even", strategy.UseBreakEven ? strategy.BreakEven.ToString() : "None"));
            sb.AppendLine("</table>");

            for (int slot = 0; slot < strategy.Slots; slot++)
            {
                IIndicatorSlot indicatorSlot = strategy.Slot[slot];
                sb.AppendLine("<h3>" + SlotCaption(indicatorSlot.SlotType) + ": " + Encode(indicatorSlot.IndicatorName) +
                              "</h3><table>");
                // A slot without parameters still gets its heading and an empty table, which keeps
                // the tags balanced.
                if (indicatorSlot.IndParam == null)
                {
                    sb.AppendLine("</table>");
                    continue;
                }
                // Only enabled parameters are listed, grouped as list, numeric and check
                // parameters in that order.
                foreach (ListParam param in indicatorSlot.IndParam.ListParam)
                    if (param.Enabled)
                        sb.AppendLine(Row(param.Caption, param.Text));
                foreach (NumericParam param in indicatorSlot.IndParam.NumParam)
                    if (param.Enabled)
                        sb.AppendLine(Row(param.Caption, param.ValueToString));
                foreach (CheckParam param in indicatorSlot.IndParam.CheckParam)
                    if (param.Enabled)
                        sb.AppendLine(Row(param.Caption, param.Checked ? "Yes" : "No"));
                // Only filter slots carry a logical group.
                if (indicatorSlot.SlotType == SlotTypes.OpenFilter || indicatorSlot.SlotType == SlotTypes.CloseFilter)
                    sb.AppendLine(Row("Logical group", indicatorSlot.LogicalGroup));
                sb.AppendLine("</table>");
            }
        }

        private static string SlotCaption(SlotTypes slotType)
        {
            switch (slotType)
            {
                case SlotTypes.Open:
                    return "Opening Point of the Position";
                case SlotTypes.OpenFilter:
                    return "Opening Logic Condition";
                case SlotTypes.Close:
                    return "Closing Point of the Position";
                default:
                    // CloseFilter and any other slot type get this caption.
                    return "Closing Logic Condition";
            }
        }

        private static void AppendRecords(StringBuilder sb, string title, InfoRecord[] records)
        {
            if (records == null)
                return;
            // The title is written without encoding; only cell text is encoded.
            sb.AppendLine("<h2>" + title + "</h2><table>");
            foreach (InfoRecord record in records)
                sb.AppendLine(Row(record.Name, record.Value));
            sb.AppendLine("</table>");
        }

        /// <summary>
        /// Each argument becomes one cell, so the same helper makes both the two-column property
        /// rows and the four-column statistics rows.
        /// </summary>
        private static string Row(params string[] cells)
        {
            var sb = new StringBuilder("<tr>");
            foreach (string cell in cells)
                sb.Append("<td>" + Encode(cell) + "</td>");
            return sb.Append("</tr>").ToString();
        }

        private static string Encode(string text)
        {
            // A null value becomes an empty string, so a missing value gives an empty cell.
            return WebUtility.HtmlEncode(text ?? "");
        }
    }
}
