/*
 * Describes one strategy slot: its number, type, logical group and lock status. It also holds the
 * indicator placed in the slot with its parameters and components, signal shift and repeat, and
 * the symbol and period the indicator reads. The string formatting methods come in pairs, one of
 * which takes an ITranslationManager. Clone and ShallowCopy both return an IIndicatorSlot.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorSlot
    {
        int SlotNumber { get; set; }
        int MinBarsRequired { get; set; }
        SlotTypes SlotType { get; set; }
        string LogicalGroup { get; set; }
        bool IsDefined { get; set; }
        bool IsCalculated { get; set; }
        SlotLockStatus SlotLockStatus { get; set; }
        string IndicatorName { get; set; }
        IIndicatorParam IndParam { get; set; }
        bool SeparatedChart { get; set; }
        IndicatorComp[] Component { get; set; }
        double[] SpecValue { get; set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        int SignalShift { get; set; }
        int SignalRepeat { get; set; }
        string IndicatorSymbol { get; set; }
        DataPeriod IndicatorPeriod { get; set; }
        bool UsePreviousBarValue { get; set; }
        string WarningMessage { get; set; }
        string IndicatorNote { get; set; }

        string LogicalGroupToString();

        string LogicalGroupToString(ITranslationManager tm);

        string AdvancedParamsToString();

        string AdvancedParamsToString(ITranslationManager tm);

        /// <summary>
        /// GetIndicatorSymbol and GetIndicatorPeriod each take a base symbol or period and return
        /// the one for this slot.
        /// </summary>
        string GetIndicatorSymbol(string baseSymbol);

        DataPeriod GetIndicatorPeriod(DataPeriod basePeriod);

        IIndicatorSlot Clone();

        IIndicatorSlot ShallowCopy();
    }
}
