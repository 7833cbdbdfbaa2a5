/*
 * Holds a trading strategy: its trade properties and a slot array with a fixed layout. Index 0 is
 * the opening point, 1 to openFilters are the opening logic conditions, openFilters + 1 is the
 * closing point, and the rest are the closing logic conditions. Every change of the counts goes
 * through SetSlots or RemoveLogicSlot, and both renumber the slots so each slot's SlotNumber and
 * SlotType match its index. Name, data source, symbol, period, profile and interpolation are read
 * and written through StrategyMeta and TradeContext. Further members build clones, an MD5 hash of
 * the saved content and text listings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// A strategy: its properties and its slots, in the order opening point, opening logic
    /// conditions, closing point, closing logic conditions. Data source, symbol, period, profile
    /// and interpolation method are kept in the TradeContext.
    /// </summary>
    public class Strategy : IStrategy
    {
        /// <summary>
        /// Matched exactly, case included, against check-parameter captions in
        /// SetUsePreviousBarValue.
        /// </summary>
        private const string UsePreviousBarValueCaption = "Use previous bar value";
        /// <summary>
        /// Always holds openFilters + closeFilters + 2 slots in the layout described above.
        /// </summary>
        private IIndicatorSlot[] slots;
        /// <summary>
        /// The counts of logic conditions. The closing point's index is openFilters + 1, so these
        /// must change together with the array.
        /// </summary>
        private int openFilters;
        private int closeFilters;

        /// <summary>
        /// Gives only the opening and the closing point: two slots, numbered 0 and 1.
        /// </summary>
        public Strategy() : this(0, 0)
        {
        }

        /// <summary>
        /// Sets the default trade properties, then builds the slots. For example, Strategy(2, 1)
        /// gives slots 0 to 4, with the closing point at 3.
        /// </summary>
        public Strategy(int openFilters, int closeFilters)
        {
            StrategyMeta = new StrategyMeta();
            StrategyName = string.Empty;
            Description = string.Empty;
            TradeContext = new TradeContext();
            DocStatus = new DocStatus();
            SameSignalAction = SameDirSignalAction.DoNothing;
            OppSignalAction = OppositeDirSignalAction.DoNothing;
            PermanentSL = 1000;
            PermanentTP = 1000;
            BreakEven = 1000;
            MaxOpenLots = 20;
            EntryLots = 1;
            AddingLots = 1;
            ReducingLots = 1;
            MartingaleMultiplier = 2;
            RecommendedBars = 1000;
            // An empty array makes SetSlots create fresh point slots and treat every slot as
            // added, so each one gets its default logical group.
            slots = new IIndicatorSlot[0];
            SetSlots(openFilters, closeFilters);
        }

        /// <summary>
        /// The name has no field of its own. It reads and writes StrategyMeta, so replacing
        /// StrategyMeta replaces the name.
        /// </summary>
        public string StrategyName
        {
            get { return StrategyMeta.StrategyName; }
            set { StrategyMeta.StrategyName = value; }
        }

        public string Description { get; set; }

        /// <summary>
        /// A null profile name in TradeContext is returned as an empty string.
        /// </summary>
        public string ProfileName
        {
            get { return TradeContext.ProfileName ?? string.Empty; }
            set { TradeContext.ProfileName = value; }
        }

        /// <summary>
        /// Each of these three setters stores a new DataId made of the new value and the other two
        /// current values. For example, with symbol EURUSD and period H1, setting Period to D1
        /// gives DataId(source, "EURUSD", D1).
        /// </summary>
        public string DataSourceName
        {
            get { return DataId.Source; }
            set { TradeContext.DataId = new DataId(value, Symbol, Period); }
        }

        public string Symbol
        {
            get { return DataId.Symbol; }
            set { TradeContext.DataId = new DataId(DataSourceName, value, Period); }
        }

        public DataPeriod Period
        {
            get { return DataId.Period; }
            set { TradeContext.DataId = new DataId(DataSourceName, Symbol, value); }
        }

        public InterpolationMethod InterpolationMethod
        {
            get { return TradeContext.InterpolationMethod; }
            set { TradeContext.InterpolationMethod = value; }
        }

        public TradeContext TradeContext { get; set; }
        public StrategyMeta StrategyMeta { get; set; }
        public DocStatus DocStatus { get; set; }
        public SameDirSignalAction SameSignalAction { get; set; }
        public OppositeDirSignalAction OppSignalAction { get; set; }
        public bool UsePermanentSL { get; set; }
        public PermanentProtectionType PermanentSLType { get; set; }
        public int PermanentSL { get; set; }
        public bool UsePermanentTP { get; set; }
        public PermanentProtectionType PermanentTPType { get; set; }
        public int PermanentTP { get; set; }
        public bool UseBreakEven { get; set; }
        public int BreakEven { get; set; }
        public bool UseAccountPercentEntry { get; set; }
        public double MaxOpenLots { get; set; }
        public double EntryLots { get; set; }
        public double AddingLots { get; set; }
        public double ReducingLots { get; set; }
        public bool UseMartingale { get; set; }
        public double MartingaleMultiplier { get; set; }
        public int FirstBar { get; set; }
        public int MinBarsRequired { get; set; }
        public int RecommendedBars { get; set; }
        public int BacktestId { get; set; }

        /// <summary>
        /// The total slot count, always openFilters + closeFilters + 2.
        /// </summary>
        public int Slots
        {
            get { return slots.Length; }
        }

        /// <summary> Setting the count adds empty slots or drops the last ones of the group. </summary>
        public int OpenFilters
        {
            get { return openFilters; }
            // The closing-condition count is kept; the slots are rebuilt and renumbered.
            set { SetSlots(value, closeFilters); }
        }

        public int CloseFilters
        {
            get { return closeFilters; }
            // The opening conditions are kept. Only the slots after the closing point are added or
            // dropped.
            set { SetSlots(openFilters, value); }
        }

        /// <summary>
        /// With two opening conditions, the closing point is slot 3.
        /// </summary>
        public int CloseSlotNumber
        {
            get { return openFilters + 1; }
        }

        public IIndicatorSlot OpenSlot
        {
            // The opening point is always index 0, whatever the counts are.
            get { return slots[0]; }
            set { slots[0] = value; }
        }

        public IIndicatorSlot CloseSlot
        {
            get { return slots[CloseSlotNumber]; }
            set { slots[CloseSlotNumber] = value; }
        }

        /// <summary>
        /// Returns the live array itself, so assigning an element replaces that slot in the
        /// strategy.
        /// </summary>
        public IIndicatorSlot[] Slot
        {
            get { return slots; }
        }

        private DataId DataId
        {
            // When TradeContext has no DataId, a default one with an empty source and symbol and
            // period H1 is created and stored, so even a getter can change TradeContext.
            get { return TradeContext.DataId ?? (TradeContext.DataId = new DataId(string.Empty, string.Empty, DataPeriod.H1)); }
        }

        public StrategyProperties GetProperties()
        {
            // Copies the trade properties only. RecommendedBars travels separately, through
            // GetTradeSettings.
            return new StrategyProperties
            {
                SameSignalAction = SameSignalAction,
                OppSignalAction = OppSignalAction,
                UsePermanentSL = UsePermanentSL,
                PermanentSLType = PermanentSLType,
                PermanentSL = PermanentSL,
                UsePermanentTP = UsePermanentTP,
                PermanentTPType = PermanentTPType,
                PermanentTP = PermanentTP,
                UseBreakEven = UseBreakEven,
                BreakEven = BreakEven,
                UseAccountPercentEntry = UseAccountPercentEntry,
                MaxOpenLots = MaxOpenLots,
                EntryLots = EntryLots,
                AddingLots = AddingLots,
                ReducingLots = ReducingLots,
                UseMartingale = UseMartingale,
                MartingaleMultiplier = MartingaleMultiplier
            };
        }

        public void SetProperties(StrategyProperties properties)
        {
            // Overwrites all the trade properties that GetProperties copies, and nothing else.
            SameSignalAction = properties.SameSignalAction;
            OppSignalAction = properties.OppSignalAction;
            UsePermanentSL = properties.UsePermanentSL;
            PermanentSLType = properties.PermanentSLType;
            PermanentSL = properties.PermanentSL;
            UsePermanentTP = properties.UsePermanentTP;
            PermanentTPType = properties.PermanentTPType;
            PermanentTP = properties.PermanentTP;
            UseBreakEven = properties.UseBreakEven;
            BreakEven = properties.BreakEven;
            UseAccountPercentEntry = properties.UseAccountPercentEntry;
            MaxOpenLots = properties.MaxOpenLots;
            EntryLots = properties.EntryLots;
            AddingLots = properties.AddingLots;
            ReducingLots = properties.ReducingLots;
            UseMartingale = properties.UseMartingale;
            MartingaleMultiplier = properties.MartingaleMultiplier;
        }

        public StrategyTradeSettings GetTradeSettings()
        {
            // The trade settings carry only RecommendedBars.
            return new StrategyTradeSettings {RecommendedBars = RecommendedBars};
        }

        public void SetTradeSettings(StrategyTradeSettings tradeSettings)
        {
            RecommendedBars = tradeSettings.RecommendedBars;
        }

        public SlotTypes GetSlotType(int slotNumber)
        {
            // With openFilters 2 and closeFilters 1: 0 is Open, 1 and 2 are OpenFilter, 3 is Close
            // and 4 is CloseFilter. Any number past the last slot also maps to CloseFilter.
            if (slotNumber == 0)
                return SlotTypes.Open;
            if (slotNumber < CloseSlotNumber)
                return SlotTypes.OpenFilter;
            if (slotNumber == CloseSlotNumber)
                return SlotTypes.Close;
            return SlotTypes.CloseFilter;
        }

        /// <summary> "A" for opening logic conditions, "a" for closing ones, empty for the points. </summary>
        public string GetDefaultGroup(int slotNumber)
        {
            SlotTypes slotType = GetSlotType(slotNumber);
            if (slotType == SlotTypes.OpenFilter)
                return "A";
            if (slotType == SlotTypes.CloseFilter)
                return "a";
            return string.Empty;
        }

        /// <summary> True when a logic condition is in a group other than the default one or "All". </summary>
        public bool IsUsingLogicalGroups
        {
            get
            {
                // Starts at 1, which skips the opening point, and skips the closing point inside
                // the loop.
                for (int slot = 1; slot < Slots; slot++)
                {
                    if (slot == CloseSlotNumber)
                        continue;
                    string group = slots[slot].LogicalGroup;
                    // The default-group test is ordinal and case-sensitive, while "all" matches in
                    // any case. So an opening condition in "B" returns true, one in "ALL" does
                    // not, and a closing condition in "A" returns true because its default is "a".
                    if (group != GetDefaultGroup(slot) && !string.Equals(group, "all", StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                return false;
            }
        }

        public bool IsLogicalGroupSpecial(int slotNumber)
        {
            SlotTypes slotType = GetSlotType(slotNumber);
            // Points are never special. Unlike IsUsingLogicalGroups, a condition in "All" counts
            // as special here, since only the default group is excluded.
            return (slotType == SlotTypes.OpenFilter || slotType == SlotTypes.CloseFilter) &&
                   slots[slotNumber].LogicalGroup != GetDefaultGroup(slotNumber);
        }

        /// <summary> The largest first bar of the calculated components. </summary>
        public void SetFirstBar()
        {
            // Reset to 0 first, so the result is the largest component FirstBar over all slots, or
            // 0 when no slot has components.
            FirstBar = 0;
            foreach (IIndicatorSlot slot in slots)
                foreach (IndicatorComp component in slot.Component)
                    FirstBar = Math.Max(FirstBar, component.FirstBar);
        }

        /// <summary> The largest count of bars a slot needs, and no less than one past the first bar. </summary>
        public void SetBarsRequired()
        {
            // Reads FirstBar, so SetFirstBar has to run before this. For example, with FirstBar 30
            // and slots needing 25 and 40, the result is 40. With FirstBar 50, it is 51.
            MinBarsRequired = FirstBar + 1;
            foreach (IIndicatorSlot slot in slots)
                MinBarsRequired = Math.Max(MinBarsRequired, slot.MinBarsRequired);
        }

        /// <summary> Inserts an opening logic condition after the last one and returns its number. </summary>
        public int AddOpeningLogicSlot()
        {
            // After SetSlots, openFilters has already grown by one, so it is the index of the new
            // last opening condition. The closing point and the closing conditions each move one
            // index up.
            SetSlots(openFilters + 1, closeFilters);
            return openFilters;
        }

        /// <summary> Appends a closing logic condition and returns its number. </summary>
        public int AddClosingLogicSlot()
        {
            SetSlots(openFilters, closeFilters + 1);
            // The new closing condition is always the last slot.
            return Slots - 1;
        }

        /// <summary> Removes a logic condition; the opening and closing points stay. </summary>
        public void RemoveLogicSlot(int slotNumber)
        {
            SlotTypes slotType = GetSlotType(slotNumber);
            // Points are never removed. A number past the last slot maps to CloseFilter, and then
            // RemoveAt throws ArgumentOutOfRangeException.
            if (slotType != SlotTypes.OpenFilter && slotType != SlotTypes.CloseFilter)
                return;

            // Removal bypasses SetSlots, so the remaining slots keep their logical groups.
            List<IIndicatorSlot> list = slots.ToList();
            list.RemoveAt(slotNumber);
            slots = list.ToArray();
            // The count is lowered before renumbering because GetSlotType, which RenumberSlots
            // uses, depends on openFilters.
            if (slotType == SlotTypes.OpenFilter)
                openFilters--;
            else
                closeFilters--;
            RenumberSlots();
        }

        public void RemoveAllClosingLogicSlots()
        {
            SetSlots(openFilters, 0);
        }

        /// <summary> The strategy's own data and the data of the slots on another symbol or period. </summary>
        public List<DataId> UsedDataId
        {
            get
            {
                // The strategy's own DataId always comes first.
                var list = new List<DataId> {DataId};
                foreach (DataId dataId in GetIndicatorsDataId(Symbol, Period))
                {
                    // Each extra entry takes the strategy's data source. Duplicates are skipped
                    // with List.Contains, which uses DataId's equality.
                    var usedId = new DataId(DataSourceName, dataId.Symbol, dataId.Period);
                    if (!list.Contains(usedId))
                        list.Add(usedId);
                }
                return list;
            }
        }

        /// <summary> The symbols and periods of the slots that differ from the base ones, without source. </summary>
        public IEnumerable<DataId> GetIndicatorsDataId(string baseSymbol, DataPeriod basePeriod)
        {
            var list = new List<DataId>();
            foreach (IIndicatorSlot slot in slots)
            {
                string symbol = slot.GetIndicatorSymbol(baseSymbol);
                DataPeriod period = slot.GetIndicatorPeriod(basePeriod);
                // A slot whose symbol and period both equal the base ones adds nothing. The
                // entries made here carry no data source.
                if (symbol == baseSymbol && period == basePeriod)
                    continue;
                var dataId = new DataId(symbol, period);
                if (!list.Contains(dataId))
                    list.Add(dataId);
            }
            return list;
        }

        /// <summary>
        /// Sets the "Use previous bar value" check parameter of every slot that has one. Returns
        /// true when a value changed; such a slot is to be calculated again.
        /// </summary>
        public bool SetUsePreviousBarValue()
        {
            bool isChanged = false;
            foreach (IIndicatorSlot slot in slots)
            {
                // The slot flag is set even when the slot has no parameters.
                bool value = GetUsePreviousBarValue(slot.SlotNumber);
                slot.UsePreviousBarValue = value;
                if (slot.IndParam == null)
                    continue;
                foreach (CheckParam param in slot.IndParam.CheckParam)
                {
                    // Only a check parameter with the exact caption whose value differs is
                    // changed. Unchanged slots keep their IsCalculated state.
                    if (param.Caption != UsePreviousBarValueCaption || param.Checked == value)
                        continue;
                    param.Checked = value;
                    slot.IsCalculated = false;
                    isChanged = true;
                }
            }
            return isChanged;
        }

        /// <summary>
        /// An indicator uses the previous bar value when the point it works for executes at the
        /// bar opening, when the current bar is not yet closed. Closing logic conditions of a
        /// "Close and Reverse" closing point follow the opening point.
        /// </summary>
        public bool GetUsePreviousBarValue(int slotNumber)
        {
            SlotTypes slotType = GetSlotType(slotNumber);
            // Opening conditions follow the opening point, and the closing point and its
            // conditions follow the closing point. A missing point or missing parameters give
            // false.
            IIndicatorSlot pointSlot = slotType == SlotTypes.Open || slotType == SlotTypes.OpenFilter ? OpenSlot : CloseSlot;
            if (pointSlot == null || pointSlot.IndParam == null)
                return false;
            ExecutionTime executionTime = pointSlot.IndParam.ExecutionTime;
            // For a Close and Reverse closing point, the opening point's execution time is used
            // instead. If the opening point has no parameters, CloseAndReverse stays, and the
            // result is false.
            if (executionTime == ExecutionTime.CloseAndReverse && OpenSlot.IndParam != null)
                executionTime = OpenSlot.IndParam.ExecutionTime;
            return executionTime == ExecutionTime.AtBarOpening;
        }

        public IStrategy Clone()
        {
            // MemberwiseClone copies the value properties and the references. The slots, trade
            // context, meta and status are then replaced with their own Clone results, so the copy
            // holds none of the original's objects for these.
            var strategy = (Strategy) MemberwiseClone();
            strategy.slots = slots.Select(slot => slot.Clone()).ToArray();
            strategy.TradeContext = TradeContext.Clone();
            strategy.StrategyMeta = StrategyMeta == null ? null : StrategyMeta.Clone();
            strategy.DocStatus = DocStatus == null ? null : DocStatus.Clone();
            return strategy;
        }

        /// <summary> A copy with its own slot objects, trade context and meta (so its own name); parameters, components and status are shared. </summary>
        public IStrategy ShallowCopy()
        {
            // DocStatus keeps the original's reference, as the summary states. Only the slots,
            // TradeContext and StrategyMeta are replaced.
            var strategy = (Strategy) MemberwiseClone();
            strategy.slots = slots.Select(slot => slot.ShallowCopy()).ToArray();
            strategy.TradeContext = TradeContext.Clone();
            strategy.StrategyMeta = StrategyMeta.Clone();
            return strategy;
        }

        /// <summary> A hash of everything the strategy file keeps, name and meta aside. </summary>
        public string StrategyHash
        {
            get
            {
                // The text is built line by line, so any change to its order or format changes
                // every hash.
                var sb = new StringBuilder();
                sb.AppendLine(Description);
                // Enum values are joined by their names.
                sb.AppendLine(string.Join(";", DataSourceName, Symbol, Period, ProfileName, InterpolationMethod, RecommendedBars));
                // Parameters are listed without translation, so the interface language does not
                // change the hash.
                sb.AppendLine(ParametersToString());
                foreach (IIndicatorSlot slot in slots)
                {
                    sb.AppendLine(string.Join(";", slot.SlotNumber, slot.SlotType, slot.IndicatorName, slot.LogicalGroup,
                        slot.SlotLockStatus, slot.SignalShift, slot.SignalRepeat, slot.IndicatorSymbol, slot.IndicatorPeriod));
                    if (slot.IndParam == null)
                        continue;
                    // List parameters enter by index, numeric ones in round-trip invariant form,
                    // and check parameters as True or False, so the culture does not alter the
                    // text.
                    foreach (ListParam param in slot.IndParam.ListParam)
                        sb.Append(param.Index).Append(';');
                    foreach (NumericParam param in slot.IndParam.NumParam)
                        sb.Append(param.Value.ToString("R", CultureInfo.InvariantCulture)).Append(';');
                    foreach (CheckParam param in slot.IndParam.CheckParam)
                        sb.Append(param.Checked).Append(';');
                    sb.AppendLine();
                }

                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
                    // 16 MD5 bytes become 32 uppercase hex characters once the dashes are removed.
                    return BitConverter.ToString(hash).Replace("-", string.Empty);
                }
            }
        }

        public string ParametersToString()
        {
            // With no translation manager, captions and values stay in English.
            return ParametersToString(null);
        }

        /// <summary> The strategy properties, one "name - value" a line. </summary>
        public string ParametersToString(ITranslationManager tm)
        {
            var sb = new StringBuilder();
            sb.AppendLine(Line(tm, "Same direction signal", T(tm, SameSignalAction.ToString())));
            sb.AppendLine(Line(tm, "Opposite direction signal", T(tm, OppSignalAction.ToString())));
            // The stop-loss and take-profit types and values are not translated; only "None" is.
            sb.AppendLine(Line(tm, "Permanent Stop Loss", UsePermanentSL ? PermanentSLType + " " + PermanentSL : T(tm, "None")));
            sb.AppendLine(Line(tm, "Permanent Take Profit", UsePermanentTP ? PermanentTPType + " " + PermanentTP : T(tm, "None")));
            sb.AppendLine(Line(tm, "Break Even", UseBreakEven ? BreakEven.ToString(CultureInfo.InvariantCulture) : T(tm, "None")));
            // The "%" unit goes only on the entry, adding and reducing lots. For example, with
            // percent entry and EntryLots 1, the line reads "Entry lots - 1%".
            string unit = UseAccountPercentEntry ? "%" : string.Empty;
            sb.AppendLine(Line(tm, "Maximum open lots", MaxOpenLots.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(Line(tm, "Entry lots", EntryLots.ToString(CultureInfo.InvariantCulture) + unit));
            sb.AppendLine(Line(tm, "Adding lots", AddingLots.ToString(CultureInfo.InvariantCulture) + unit));
            sb.AppendLine(Line(tm, "Reducing lots", ReducingLots.ToString(CultureInfo.InvariantCulture) + unit));
            // Append, not AppendLine, so the text has no trailing newline.
            sb.Append(Line(tm, "Martingale", UseMartingale ? MartingaleMultiplier.ToString(CultureInfo.InvariantCulture) : T(tm, "None")));
            return sb.ToString();
        }

        public override string ToString()
        {
            // Gives the name, the properties, then one "number type: name" line per slot.
            var sb = new StringBuilder();
            sb.AppendLine(StrategyName);
            sb.AppendLine(ParametersToString());
            foreach (IIndicatorSlot slot in slots)
                sb.AppendLine(string.Format("{0} {1}: {2}", slot.SlotNumber, slot.SlotType, slot.IndicatorName));
            return sb.ToString();
        }

        /// <summary> Resizes the slot groups, keeping the slots that remain. </summary>
        private void SetSlots(int newOpenFilters, int newCloseFilters)
        {
            // Builds the new array from the old one. The points are reused, old conditions are
            // kept by position and new ones appended, and any excess is dropped from the end. For
            // example, with counts (2, 1) and slots 0 to 4, SetSlots(1, 1) gives slots 0, 1, 3 and
            // 4, and slot 2 is dropped.
            var list = new List<IIndicatorSlot>();
            list.Add(slots.Length > 0 ? slots[0] : new IndicatorSlot());
            for (int i = 0; i < newOpenFilters; i++)
                list.Add(i < openFilters ? slots[1 + i] : new IndicatorSlot());
            // The old closing point is read at the old openFilters + 1, so the fields must not be
            // updated before this list is built.
            list.Add(slots.Length > 0 ? slots[openFilters + 1] : new IndicatorSlot());
            for (int i = 0; i < newCloseFilters; i++)
                list.Add(i < closeFilters ? slots[openFilters + 2 + i] : new IndicatorSlot());

            // The old counts are captured before they are overwritten, because the added-slot test
            // below compares against them.
            bool isNew = slots.Length == 0;
            int oldOpenFilters = openFilters;
            int oldCloseFilters = closeFilters;
            slots = list.ToArray();
            openFilters = newOpenFilters;
            closeFilters = newCloseFilters;
            // Renumbering first makes each SlotType match the new layout before the test below
            // reads it.
            RenumberSlots();

            for (int i = 0; i < slots.Length; i++)
            {
                // Old opening conditions occupy 1 to oldOpenFilters, so a higher index is new. For
                // closing conditions, with counts (2, 1) becoming (2, 3), the slots are 4, 5 and 6
                // with the closing point at 3. Slot 4 (4 - 3 = 1) is kept, while 5 and 6 are added
                // and get "a".
                bool isAdded = isNew ||
                               (slots[i].SlotType == SlotTypes.OpenFilter && i > oldOpenFilters) ||
                               (slots[i].SlotType == SlotTypes.CloseFilter && i - CloseSlotNumber > oldCloseFilters);
                if (isAdded)
                    slots[i].LogicalGroup = GetDefaultGroup(i);
            }
        }

        private void RenumberSlots()
        {
            // Relies on openFilters already holding its current value, since GetSlotType reads it.
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SlotNumber = i;
                slots[i].SlotType = GetSlotType(i);
            }
        }

        private static string Line(ITranslationManager tm, string caption, string value)
        {
            // Gives "caption - value", with only the caption passed through the translation.
            return string.Format("{0} - {1}", T(tm, caption), value);
        }

        private static string T(ITranslationManager tm, string phrase)
        {
            // Phrases are looked up in the "Strategy" context. A null manager returns the phrase
            // unchanged.
            return tm == null ? phrase : tm.T("Strategy", phrase);
        }
    }
}
