/*
 * Rebuilds a strategy from the XML that StrategySerializer writes. ParseStrategy checks the root,
 * sizes the strategy from the two filter counts and fills its properties, then passes each slot
 * node to ParseSlot. ParseSlot creates the slot's indicator through the injected manager and lays
 * the saved parameter values over its defaults. Every lookup goes through Node, so a missing
 * element ends the parse with a FormatException, and numbers are read in the invariant culture the
 * serializer writes them in.
 */
using System;
using System.Globalization;
using System.Xml;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Reads a strategy file written by StrategySerializer. Each slot's indicator is created by
    /// name and initialized for the slot, then takes the parameter values of the file.
    /// </summary>
    public class StrategyParser : IStrategyParser
    {
        private readonly IIndicatorManager indicatorManager;

        public StrategyParser(IIndicatorManager indicatorManager)
        {
            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");

            this.indicatorManager = indicatorManager;
        }

        /// <summary>
        /// Child nodes are found by name, not by position, so openFilters and closeFilters can be
        /// read first to size the strategy even though the serializer writes them near the end of
        /// the file. Any failure throws, so no half-filled strategy is returned.
        /// </summary>
        public IStrategy ParseStrategy(XmlDocument xmlDocStrategy)
        {
            XmlElement root = xmlDocStrategy.DocumentElement;
            if (root == null || root.Name != "strategy")
                throw new FormatException("The file is not a strategy file.");

            var strategy = new Strategy(Int(root, "openFilters"), Int(root, "closeFilters"))
            {
                StrategyName = Text(root, "strategyName"),
                Description = Text(root, "description"),
                ProfileName = Text(root, "profileName"),
                DataSourceName = Text(root, "dataSourceName"),
                Symbol = Text(root, "instrumentSymbol"),
                Period = (DataPeriod) Int(root, "instrumentPeriod"),
                InterpolationMethod = ParseEnum<InterpolationMethod>(root, "interpolationMethod"),
                SameSignalAction = ParseEnum<SameDirSignalAction>(root, "sameDirSignalAction"),
                OppSignalAction = ParseEnum<OppositeDirSignalAction>(root, "oppDirSignalAction"),
                PermanentSL = Int(root, "permanentStopLoss"),
                UsePermanentSL = bool.Parse(Node(root, "permanentStopLoss").GetAttribute("usePermanentSL")),
                PermanentSLType = (PermanentProtectionType) Enum.Parse(typeof(PermanentProtectionType),
                    Node(root, "permanentStopLoss").GetAttribute("permanentSLType")),
                PermanentTP = Int(root, "permanentTakeProfit"),
                UsePermanentTP = bool.Parse(Node(root, "permanentTakeProfit").GetAttribute("usePermanentTP")),
                PermanentTPType = (PermanentProtectionType) Enum.Parse(typeof(PermanentProtectionType),
                    Node(root, "permanentTakeProfit").GetAttribute("permanentTPType")),
                BreakEven = Int(root, "breakEven"),
                UseBreakEven = bool.Parse(Node(root, "breakEven").GetAttribute("useBreakEven")),
                MaxOpenLots = Double(root, "maxOpenLots"),
                UseAccountPercentEntry = bool.Parse(Text(root, "useAccountPercentEntry")),
                EntryLots = Double(root, "entryLots"),
                AddingLots = Double(root, "addingLots"),
                ReducingLots = Double(root, "reducingLots"),
                MartingaleMultiplier = Double(root, "martingaleMultiplier"),
                UseMartingale = bool.Parse(Node(root, "martingaleMultiplier").GetAttribute("useMartingale")),
                RecommendedBars = Int(root, "recommendedBars")
            };

            XmlNodeList slotNodes = root.GetElementsByTagName("slot");
            // The file must hold exactly as many slot nodes as the new strategy has slots. A
            // mismatch throws before any slot is filled.
            if (slotNodes.Count != strategy.Slots)
                throw new FormatException("The count of slots does not match the count of logic conditions.");

            foreach (XmlElement slotNode in slotNodes)
            {
                // Slots are addressed by their slotNumber attribute rather than by document order.
                // The slot type from the strategy decides how the indicator is initialized.
                int slotNumber = int.Parse(slotNode.GetAttribute("slotNumber"), CultureInfo.InvariantCulture);
                ParseSlot(slotNode, strategy.Slot[slotNumber], strategy.GetSlotType(slotNumber));
            }

            return strategy;
        }

        /// <summary>
        /// Parameters found in the slot node overwrite the defaults that Initialize gives the new
        /// indicator. Parameters absent from the file, such as the disabled ones the serializer
        /// skips, keep those defaults.
        /// </summary>
        private void ParseSlot(XmlElement slotNode, IIndicatorSlot slot, SlotTypes slotType)
        {
            string indicatorName = Text(slotNode, "indicatorName");
            IIndicator indicator = indicatorManager.CreateIndicator(indicatorName);
            indicator.Initialize(slotType);
            IIndicatorParam param = indicator.IndParam;

            foreach (XmlElement node in slotNode.GetElementsByTagName("listParam"))
            {
                ListParam listParam = param.ListParam[Number(node)];
                string text = Text(node, "value");
                // The saved text takes priority over the saved index. With ItemList {"Open",
                // "Close"} and value "Close", Index becomes 1 whatever index was stored. Only a
                // text not in the list falls back to the stored index, and Text is then reset from
                // the list, so "Old" with index 0 becomes "Open".
                int index = Array.IndexOf(listParam.ItemList, text);
                listParam.Index = index >= 0 ? index : int.Parse(Text(node, "index"), CultureInfo.InvariantCulture);
                listParam.Text = listParam.ItemList[listParam.Index];
            }

            foreach (XmlElement node in slotNode.GetElementsByTagName("numParam"))
                param.NumParam[Number(node)].Value = Double(node, "value");

            foreach (XmlElement node in slotNode.GetElementsByTagName("checkParam"))
                param.CheckParam[Number(node)].Checked = bool.Parse(Text(node, "value"));

            slot.IndicatorName = indicatorName;
            slot.IndParam = param;
            slot.LogicalGroup = slotNode.GetAttribute("logicalGroup");
            slot.SlotLockStatus = (SlotLockStatus) Enum.Parse(typeof(SlotLockStatus), slotNode.GetAttribute("slotStatus"));
            slot.SignalShift = Int(slotNode, "signalShift");
            slot.SignalRepeat = Int(slotNode, "signalRepeat");
            slot.IndicatorSymbol = Text(slotNode, "indicatorSymbol");
            slot.IndicatorPeriod = (DataPeriod) Int(slotNode, "indicatorPeriod");
            // Chart and component data come from the freshly initialized indicator, not from the
            // file. IsCalculated is cleared because the file holds no calculated values.
            slot.Component = indicator.Component;
            slot.SeparatedChart = indicator.SeparatedChart;
            slot.SpecValue = indicator.SpecialValues;
            slot.MaxValue = indicator.SeparatedChartMaxValue;
            slot.MinValue = indicator.SeparatedChartMinValue;
            slot.WarningMessage = indicator.WarningMessage;
            slot.IsDefined = true;
            slot.IsCalculated = false;
        }

        /// <summary>
        /// Takes the first direct child element with the given name and turns its absence into a
        /// FormatException naming the node. Every reader below relies on this.
        /// </summary>
        private static XmlElement Node(XmlElement parent, string name)
        {
            XmlElement node = parent[name];
            if (node == null)
                throw new FormatException(string.Format("The strategy file has no \"{0}\" node.", name));
            return node;
        }

        private static string Text(XmlElement parent, string name)
        {
            return Node(parent, name).InnerText;
        }

        /// <summary>
        /// The invariant culture matches the serializer's Num, so 0.1 reads back the same on a
        /// machine whose culture uses a decimal comma.
        /// </summary>
        private static int Int(XmlElement parent, string name)
        {
            return int.Parse(Text(parent, name), CultureInfo.InvariantCulture);
        }

        private static double Double(XmlElement parent, string name)
        {
            return double.Parse(Text(parent, name), CultureInfo.InvariantCulture);
        }

        private static T ParseEnum<T>(XmlElement parent, string name)
        {
            return (T) Enum.Parse(typeof(T), Text(parent, name));
        }

        /// <summary>
        /// The paramNumber attribute is the index into the indicator's parameter array.
        /// GetAttribute gives an empty string when the attribute is missing, which int.Parse
        /// rejects with a FormatException.
        /// </summary>
        private static int Number(XmlElement node)
        {
            return int.Parse(node.GetAttribute("paramNumber"), CultureInfo.InvariantCulture);
        }
    }
}
