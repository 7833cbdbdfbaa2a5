using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The base of the built-in indicators and of the user's custom indicators. A derived class
    /// sets its name and possible slots in its constructor, fills IndParam in Initialize and the
    /// components in Calculate, which starts with DataSet = dataSet.
    /// </summary>
    public abstract class Indicator : IIndicator
    {
        protected const double Epsilon = 0.000001;

        protected Indicator()
        {
            IndicatorName = string.Empty;
            PossibleSlots = new SlotTypes[0];
            Component = new IndicatorComp[0];
            SpecialValues = new double[0];
            SeparatedChartMinValue = double.MaxValue;
            SeparatedChartMaxValue = double.MinValue;
            IsGeneratable = true;
            IsBacktester = true;
            WarningMessage = string.Empty;
        }

        public string IndicatorName { get; protected set; }
        public IIndicatorParam IndParam { get; set; }
        public IndicatorComp[] Component { get; protected set; }
        public bool SeparatedChart { get; protected set; }
        public double SeparatedChartMinValue { get; protected set; }
        public double SeparatedChartMaxValue { get; protected set; }
        public double[] SpecialValues { get; protected set; }
        public bool IsGeneratable { get; protected set; }
        public string WarningMessage { get; protected set; }

        /// <summary> Set by the indicator manager for an indicator compiled from the user's source. </summary>
        public bool CustomIndicator { get; set; }

        public bool IsDeafultGroupAll { get; protected set; }
        public bool IsBacktester { get; set; }

        /// <summary> The slot types the indicator can be placed in. </summary>
        protected SlotTypes[] PossibleSlots { get; set; }

        /// <summary> The data set of the last Calculate. </summary>
        protected IDataSet DataSet { get; set; }

        protected SlotTypes SlotType
        {
            get { return IndParam.SlotType; }
        }

        /// <summary> The "Use previous bar value" check parameter; false when the indicator has none. </summary>
        public bool UsePreviousBarValue
        {
            get
            {
                if (IndParam == null)
                    return false;
                CheckParam param = IndParam.CheckParam.FirstOrDefault(p => p.Caption == "Use previous bar value");
                return param != null && param.Checked;
            }
        }

        public abstract void Initialize(SlotTypes slotType);

        public abstract void Calculate(IDataSet dataSet);

        public bool TestPossibleSlot(SlotTypes slotType)
        {
            return PossibleSlots.Contains(slotType);
        }

        /// <summary>
        /// Each strategy bar takes the value of the last indicator bar that is not later than it,
        /// ltfShift bars further back. Signals of closing filters take the previous indicator bar
        /// when isCloseFilterShift is set.
        /// </summary>
        public void NormalizeComponents(IDataSet strategyDataSet, int ltfShift, bool isCloseFilterShift)
        {
            int bars = strategyDataSet.Bars;
            foreach (IndicatorComp component in Component)
            {
                int shift = ltfShift + (isCloseFilterShift && IsSignal(component) ? 1 : 0);
                var value = new double[bars];
                int firstBar = bars;
                int indBar = 0;
                for (int bar = 0; bar < bars; bar++)
                {
                    while (indBar + 1 < DataSet.Bars && DataSet.Time[indBar + 1] <= strategyDataSet.Time[bar])
                        indBar++;
                    int source = indBar - shift;
                    if (DataSet.Time[indBar] > strategyDataSet.Time[bar] || source < component.FirstBar)
                        continue;
                    value[bar] = component.Value[source];
                    if (bar < firstBar)
                        firstBar = bar;
                }

                component.Value = value;
                component.FirstBar = Math.Min(firstBar, bars - 1);
            }
        }

        /// <summary> Moves the signals shift bars later. </summary>
        public void ShiftSignal(int shift)
        {
            foreach (IndicatorComp component in Component.Where(IsSignal))
            {
                var value = new double[component.Value.Length];
                for (int bar = shift; bar < value.Length; bar++)
                    value[bar] = component.Value[bar - shift];
                component.Value = value;
                component.FirstBar += shift;
            }
        }

        /// <summary> Keeps each signal raised for repeat more bars. </summary>
        public void RepeatSignal(int repeat)
        {
            foreach (IndicatorComp component in Component.Where(IsSignal))
            {
                var value = (double[]) component.Value.Clone();
                for (int bar = 0; bar < value.Length; bar++)
                    if (component.Value[bar] > Epsilon)
                        for (int next = bar + 1; next <= bar + repeat && next < value.Length; next++)
                            value[next] = component.Value[bar];
                component.Value = value;
            }
        }

        public override string ToString()
        {
            return IndParam == null ? IndicatorName : IndicatorName + Environment.NewLine + IndParam.ToString(null);
        }

        private static bool IsSignal(IndicatorComp component)
        {
            return component.DataType == IndComponentType.AllowOpenLong ||
                   component.DataType == IndComponentType.AllowOpenShort ||
                   component.DataType == IndComponentType.ForceClose ||
                   component.DataType == IndComponentType.ForceCloseLong ||
                   component.DataType == IndComponentType.ForceCloseShort;
        }
    }
}
