using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// An indicator: call Initialize with the slot type first, then Calculate on a data set. The
    /// results are read from Component, SpecialValues and the separated chart limits.
    /// </summary>
    public interface IIndicator
    {
        string IndicatorName { get; }

        /// <summary>
        /// Set after Initialize to calculate the indicator with a slot's own parameters.
        /// </summary>
        IIndicatorParam IndParam { get; set; }

        IndicatorComp[] Component { get; }
        bool SeparatedChart { get; }
        double SeparatedChartMinValue { get; }
        double SeparatedChartMaxValue { get; }
        double[] SpecialValues { get; }

        /// <summary> False for an indicator that the generator must not use in the slot type it was initialized for. </summary>
        bool IsGeneratable { get; }
        bool UsePreviousBarValue { get; }
        string WarningMessage { get; }

        /// <summary> True for an indicator loaded from the user's custom code. </summary>
        bool CustomIndicator { get; }

        /// <summary> True when the indicator's default logical group is "All". </summary>
        bool IsDeafultGroupAll { get; }

        /// <summary> True when calculated for the backtester, false when calculated for live trading. </summary>
        bool IsBacktester { get; set; }

        void Initialize(SlotTypes slotType);

        bool TestPossibleSlot(SlotTypes slotType);

        void Calculate(IDataSet dataSet);

        /// <summary>
        /// Maps the components calculated on another symbol or a longer period onto the bars of
        /// the strategy's data set, shifted by ltfShift bars.
        /// </summary>
        void NormalizeComponents(IDataSet strategyDataSet, int ltfShift, bool isCloseFilterShift);

        void ShiftSignal(int shift);

        void RepeatSignal(int repeat);
    }
}
