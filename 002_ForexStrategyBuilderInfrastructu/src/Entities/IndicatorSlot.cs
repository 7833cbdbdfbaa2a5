/*
 * Describes one strategy slot: the indicator placed in it, its parameters, its calculated
 * components and the slot's advanced settings (signal shift, signal repeat, symbol and period).
 * The text methods format these settings as "caption - value" lines, translated in the "Strategy"
 * context when a translation manager is given. Clone gives a fully independent copy, while
 * ShallowCopy duplicates only the parameters.
 */
using System.Text;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> One strategy slot: the indicator placed in it, its parameters and calculated components </summary>
    public class IndicatorSlot : IIndicatorSlot
    {
        public IndicatorSlot()
        {
            LogicalGroup = string.Empty;
            IndicatorName = string.Empty;
            IndicatorSymbol = string.Empty;
            // M1 stands for the default period: AdvancedParamsToString shows it as "Default", and
            // GetIndicatorPeriod replaces it with the strategy's period.
            IndicatorPeriod = DataPeriod.M1;
            WarningMessage = string.Empty;
            IndicatorNote = string.Empty;
            // These start as empty arrays rather than null, so Clone can copy SpecValue and
            // Component even for a slot whose indicator was never calculated.
            Component = new IndicatorComp[0];
            SpecValue = new double[0];
        }

        public int SlotNumber { get; set; }
        public int MinBarsRequired { get; set; }
        public SlotTypes SlotType { get; set; }
        public string LogicalGroup { get; set; }
        public bool IsDefined { get; set; }
        public bool IsCalculated { get; set; }
        public SlotLockStatus SlotLockStatus { get; set; }
        public string IndicatorName { get; set; }
        public IIndicatorParam IndParam { get; set; }
        public bool SeparatedChart { get; set; }
        public IndicatorComp[] Component { get; set; }
        public double[] SpecValue { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public int SignalShift { get; set; }
        public int SignalRepeat { get; set; }

        /// <summary> Empty for the strategy's own symbol </summary>
        public string IndicatorSymbol { get; set; }

        /// <summary> M1 (Default) or a period not longer than the strategy's means the strategy's period </summary>
        public DataPeriod IndicatorPeriod { get; set; }

        public bool UsePreviousBarValue { get; set; }
        public string WarningMessage { get; set; }
        public string IndicatorNote { get; set; }

        public string LogicalGroupToString()
        {
            return LogicalGroupToString(null);
        }

        public string LogicalGroupToString(ITranslationManager tm)
        {
            return string.Format("{0} - {1}", T(tm, "Logical group"), LogicalGroup);
        }

        public string AdvancedParamsToString()
        {
            return AdvancedParamsToString(null);
        }

        public string AdvancedParamsToString(ITranslationManager tm)
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("{0} - {1}", T(tm, "Signal shift"), SignalShift));
            sb.AppendLine(string.Format("{0} - {1}", T(tm, "Signal repeat"), SignalRepeat));
            sb.AppendLine(string.Format("{0} - {1}", T(tm, "Symbol"),
                string.IsNullOrEmpty(IndicatorSymbol) ? T(tm, "Default") : IndicatorSymbol));
            // Append is used instead of AppendLine, so the block ends without a trailing newline.
            sb.Append(string.Format("{0} - {1}", T(tm, "Period"),
                IndicatorPeriod == DataPeriod.M1 ? T(tm, "Default") : IndicatorPeriod.ToString()));
            return sb.ToString();
        }

        public string GetIndicatorSymbol(string baseSymbol)
        {
            return string.IsNullOrEmpty(IndicatorSymbol) ? baseSymbol : IndicatorSymbol;
        }

        public DataPeriod GetIndicatorPeriod(DataPeriod basePeriod)
        {
            // This compares the enum values, so any period at or below the base falls back to the
            // base. Following the property's note, a slot left at M1 under an H1 strategy yields
            // H1.
            return IndicatorPeriod <= basePeriod ? basePeriod : IndicatorPeriod;
        }

        public IIndicatorSlot Clone()
        {
            // MemberwiseClone copies the value fields and shares the references. The lines below
            // replace the mutable ones (IndParam, SpecValue and Component), so the clone shares no
            // array or parameter object with the original; the strings it still shares are
            // immutable.
            var slot = (IndicatorSlot) MemberwiseClone();
            slot.IndParam = IndParam == null ? null : IndParam.Clone();
            slot.SpecValue = (double[]) SpecValue.Clone();
            slot.Component = new IndicatorComp[Component.Length];
            // Each component is rebuilt with its own Value array, so recalculating the clone's
            // values cannot change the original's.
            for (int i = 0; i < Component.Length; i++)
                slot.Component[i] = new IndicatorComp
                {
                    CompName = Component[i].CompName,
                    DataType = Component[i].DataType,
                    PosPriceDependence = Component[i].PosPriceDependence,
                    FirstBar = Component[i].FirstBar,
                    Value = (double[]) Component[i].Value.Clone()
                };
            return slot;
        }

        /// <summary> A copy with its own parameters that shares the calculated components </summary>
        public IIndicatorSlot ShallowCopy()
        {
            var slot = (IndicatorSlot) MemberwiseClone();
            // Only IndParam is replaced. SpecValue and the Component array remain the original's,
            // so writing to them through either slot affects both.
            slot.IndParam = IndParam == null ? null : IndParam.Clone();
            return slot;
        }

        private static string T(ITranslationManager tm, string phrase)
        {
            // Phrases are looked up in the "Strategy" context; with no manager, the English phrase
            // is returned unchanged.
            return tm == null ? phrase : tm.T("Strategy", phrase);
        }
    }
}
