/*
 * Turns a strategy into the XML document that StrategyParser reads back. SerializeStrategy writes
 * the strategy properties as children of the root and adds one slot node per slot through AddSlot.
 * It appends the back-test figures through AddFileStats only when stats are passed. Every element
 * is made by Add and every number goes through Num, so numbers use the invariant culture and
 * doubles the round-trip form.
 */
using System.Globalization;
using System.Xml;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Writes a strategy as the XML strategy file: the properties, one "slot" node a slot with
    /// the enabled parameters, and the back-test statistics when they are given.
    /// </summary>
    public class StrategySerializer : IStrategySerializer
    {
        public XmlDocument SerializeStrategy(IStrategy strategy, StrategyFileStats fileStats)
        {
            var document = new XmlDocument();
            // The declaration is appended before the root because it must be the document's first
            // node.
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement("strategy");
            document.AppendChild(root);

            Add(root, "strategyName", strategy.StrategyName);
            Add(root, "description", strategy.Description);
            Add(root, "profileName", strategy.ProfileName);
            Add(root, "dataSourceName", strategy.DataSourceName);
            Add(root, "instrumentSymbol", strategy.Symbol);
            Add(root, "instrumentPeriod", Num((int) strategy.Period));
            Add(root, "interpolationMethod", strategy.InterpolationMethod.ToString());
            Add(root, "sameDirSignalAction", strategy.SameSignalAction.ToString());
            Add(root, "oppDirSignalAction", strategy.OppSignalAction.ToString());

            // The value is the node's text, and its switch and type are attributes. The parser
            // reads them back from this same node, and the take profit, break-even and martingale
            // nodes follow the same pattern.
            XmlElement element = Add(root, "permanentStopLoss", Num(strategy.PermanentSL));
            element.SetAttribute("usePermanentSL", strategy.UsePermanentSL.ToString());
            element.SetAttribute("permanentSLType", strategy.PermanentSLType.ToString());
            element = Add(root, "permanentTakeProfit", Num(strategy.PermanentTP));
            element.SetAttribute("usePermanentTP", strategy.UsePermanentTP.ToString());
            element.SetAttribute("permanentTPType", strategy.PermanentTPType.ToString());
            element = Add(root, "breakEven", Num(strategy.BreakEven));
            element.SetAttribute("useBreakEven", strategy.UseBreakEven.ToString());

            Add(root, "maxOpenLots", Num(strategy.MaxOpenLots));
            Add(root, "useAccountPercentEntry", strategy.UseAccountPercentEntry.ToString());
            Add(root, "entryLots", Num(strategy.EntryLots));
            Add(root, "addingLots", Num(strategy.AddingLots));
            Add(root, "reducingLots", Num(strategy.ReducingLots));
            element = Add(root, "martingaleMultiplier", Num(strategy.MartingaleMultiplier));
            element.SetAttribute("useMartingale", strategy.UseMartingale.ToString());
            Add(root, "recommendedBars", Num(strategy.RecommendedBars));
            // The filter counts come last among the properties, but the parser finds them by name,
            // so their place in the file does not matter.
            Add(root, "openFilters", Num(strategy.OpenFilters));
            Add(root, "closeFilters", Num(strategy.CloseFilters));

            // Each slot carries its own slotNumber, so the parser maps nodes back to slots by
            // number rather than by order.
            foreach (IIndicatorSlot slot in strategy.Slot)
                AddSlot(root, slot);

            if (fileStats != null)
                AddFileStats(root, fileStats);

            return document;
        }

        private static void AddSlot(XmlElement root, IIndicatorSlot slot)
        {
            XmlElement slotNode = Add(root, "slot", null);
            slotNode.SetAttribute("slotNumber", Num(slot.SlotNumber));
            slotNode.SetAttribute("slotType", slot.SlotType.ToString());
            slotNode.SetAttribute("logicalGroup", slot.LogicalGroup);
            slotNode.SetAttribute("slotStatus", slot.SlotLockStatus.ToString());
            Add(slotNode, "indicatorName", slot.IndicatorName);

            IIndicatorParam param = slot.IndParam;
            for (int i = 0; i < param.ListParam.Length; i++)
            {
                ListParam listParam = param.ListParam[i];
                // Disabled parameters are not written, so on load they keep whatever defaults the
                // indicator's Initialize sets.
                if (!listParam.Enabled)
                    continue;
                XmlElement node = Add(slotNode, "listParam", null);
                // paramNumber is the array position i, not a count of written nodes, so skipped
                // parameters leave no shift in the parser's lookups. With parameters 0 and 2
                // enabled, the nodes carry 0 and 2.
                node.SetAttribute("paramNumber", Num(i));
                Add(node, "caption", listParam.Caption);
                // Both the index and the text are stored. The parser matches the text against the
                // item list first and uses this index only when the text is not found.
                Add(node, "index", Num(listParam.Index));
                Add(node, "value", listParam.Text);
            }

            for (int i = 0; i < param.NumParam.Length; i++)
            {
                NumericParam numParam = param.NumParam[i];
                if (!numParam.Enabled)
                    continue;
                XmlElement node = Add(slotNode, "numParam", null);
                node.SetAttribute("paramNumber", Num(i));
                Add(node, "caption", numParam.Caption);
                Add(node, "value", Num(numParam.Value));
            }

            for (int i = 0; i < param.CheckParam.Length; i++)
            {
                CheckParam checkParam = param.CheckParam[i];
                if (!checkParam.Enabled)
                    continue;
                XmlElement node = Add(slotNode, "checkParam", null);
                node.SetAttribute("paramNumber", Num(i));
                Add(node, "caption", checkParam.Caption);
                Add(node, "value", checkParam.Checked.ToString());
            }

            Add(slotNode, "signalShift", Num(slot.SignalShift));
            Add(slotNode, "signalRepeat", Num(slot.SignalRepeat));
            Add(slotNode, "indicatorSymbol", slot.IndicatorSymbol);
            Add(slotNode, "indicatorPeriod", ((int) slot.IndicatorPeriod).ToString(CultureInfo.InvariantCulture));
        }

        private static void AddFileStats(XmlElement root, StrategyFileStats stats)
        {
            XmlElement node = Add(root, "fileStats", null);
            // The money balance and the currency share one text, separated by a space.
            Add(node, "AccountBalance", Num(stats.NetMoneyBalance) + " " + stats.AccountCurrency);
            Add(node, "ProfitPerDay", Num(stats.MoneyProfitPerDay));
            Add(node, "WinLossRatio", Num(stats.WinLossRatio));
            AddStats(node, "marketStats", stats.MarketStatsParam, stats.MarketStatsValue);
            AddStats(node, "accountStats", stats.AccountStatsParam, stats.AccountStatsValue);
            AddStats(node, "inputParams", stats.InputParamsParam, stats.InputParamsValue);
            // A missing balance or equity list leaves its node out. A present list is joined into
            // one semicolon-separated text.
            if (stats.BalanceList != null)
                Add(node, "BalanceLine", string.Join(";", stats.BalanceList));
            if (stats.EquityList != null)
                Add(node, "EquityLine", string.Join(";", stats.EquityList));
        }

        /// <summary>
        /// Writes name/value pairs as stat nodes, with the name in a param attribute. When either
        /// array is null, no node is added at all.
        /// </summary>
        private static void AddStats(XmlElement parent, string name, string[] names, string[] values)
        {
            if (names == null || values == null)
                return;
            XmlElement node = Add(parent, name, null);
            // Pairs stop at the shorter array, so five names with three values give three stat
            // nodes.
            for (int i = 0; i < names.Length && i < values.Length; i++)
            {
                XmlElement stat = Add(node, "stat", values[i]);
                stat.SetAttribute("param", names[i]);
            }
        }

        /// <summary>
        /// Creates the element from the parent's owner document, which AppendChild requires, and
        /// returns it so callers can add attributes or children.
        /// </summary>
        private static XmlElement Add(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // Null text leaves an empty element, used for container nodes such as slot and
            // fileStats.
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// The round-trip "R" format keeps the full value for the parser's double.Parse. The
        /// invariant culture keeps the decimal separator a period.
        /// </summary>
        private static string Num(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Num(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
