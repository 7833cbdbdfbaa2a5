using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Balance chart data. The arrays have one value per bar, in money or in points as the
    /// profile shows its info.
    /// </summary>
    public class BalanceChartDto
    {
        /// <summary> Balance per bar </summary>
        public double[] Balance { get; set; }

        /// <summary> Equity per bar </summary>
        public double[] Equity { get; set; }

        /// <summary> Balance of the long positions per bar </summary>
        public double[] LongBalance { get; set; }

        /// <summary> Balance of the short positions per bar </summary>
        public double[] ShortBalance { get; set; }

        /// <summary> Net balance </summary>
        public double NetBalance { get; set; }

        /// <summary> The first bar of the strategy </summary>
        public int FirstBar { get; set; }

        /// <summary> The bar of a margin call, 0 for none </summary>
        public int MarginCallBar { get; set; }

        /// <summary> The first out of sample bar, 0 for none </summary>
        public int OutOfSampleBar { get; set; }

        /// <summary> Whether there are positions </summary>
        public bool IsPositions { get; set; }

        /// <summary> Whether the intrabar scan was performed </summary>
        public bool IsScanPerformed { get; set; }

        /// <summary> Periods of the intrabar data </summary>
        public DataPeriod[] IntrabarPeriods { get; set; }

        /// <summary> Tick data statistics </summary>
        public IntrabarDataStats TickStats { get; set; }
    }
}
