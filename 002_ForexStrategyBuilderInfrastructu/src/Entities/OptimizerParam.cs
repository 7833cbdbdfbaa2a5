using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// One parameter for the optimizer: what it changes, its current value and the range it is
    /// swept over. SL, TP and break-even have SlotNumber and NumParam -1.
    /// </summary>
    public class OptimizerParam
    {
        /// <summary> Kind of the parameter </summary>
        public OptimizerParameterType ParameterType { get; set; }
        /// <summary> Number of the indicator slot </summary>
        public int SlotNumber { get; set; }
        /// <summary> Index of the numeric parameter in the slot </summary>
        public int NumParam { get; set; }
        /// <summary> Whether the parameter is optimized </summary>
        public bool OptionChecked { get; set; }
        /// <summary> Current value </summary>
        public double Value { get; set; }
        /// <summary> Range minimum </summary>
        public double Minimum { get; set; }
        /// <summary> Range maximum </summary>
        public double Maximum { get; set; }
        /// <summary> Range step </summary>
        public double Step { get; set; }
    }
}
