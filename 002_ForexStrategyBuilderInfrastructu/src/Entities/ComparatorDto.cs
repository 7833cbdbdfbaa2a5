using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Comparator results: a balance line per interpolation method and the bands of the random
    /// interpolation, one value per bar.
    /// </summary>
    public class ComparatorDto
    {
        /// <summary> Initializes a new instance with an empty MethodResult. </summary>
        public ComparatorDto()
        {
            MethodResult = new Dictionary<InterpolationMethod, double[]>();
        }

        /// <summary> Balance line per interpolation method </summary>
        public Dictionary<InterpolationMethod, double[]> MethodResult { get; set; }

        /// <summary> Upper band of the random interpolation </summary>
        public double[] RandomUpperLine { get; set; }

        /// <summary> Lower band of the random interpolation </summary>
        public double[] RandomLowerLine { get; set; }

        /// <summary> The first bar of the strategy </summary>
        public int FirstBar { get; set; }

        /// <summary> Whether the intrabar scan was performed </summary>
        public bool IsScanPerformed { get; set; }

        /// <summary> Periods of the intrabar data </summary>
        public DataPeriod[] IntrabarPeriods { get; set; }

        /// <summary> Tick data statistics </summary>
        public IntrabarDataStats TickStats { get; set; }
    }
}
