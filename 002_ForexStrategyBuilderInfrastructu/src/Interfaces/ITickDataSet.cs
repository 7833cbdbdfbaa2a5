using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// A table in which the sources of data required for testing 
    /// the robot's trading signs are selected.
    /// It is used by testing, optimization and progress entities.
    /// </summary>
    public interface ITickDataSet
    {
        /// <summary>
        /// Gets the DataSet identifier for symbol and period.
        /// </summary>
        DataId DataId { get; }

        /// <summary>
        /// Gets or sets the value indicating whether data for testing
        /// is on closing prices only or from tick data.
        /// </summary>
        bool IsTickData { get; set; }

        /// <summary>
        /// Gets or sets the ticks counter.
        /// </summary>
        /// <value>The ticks.</value>
        long Ticks { get; set; }

        /// <summary>
        /// Gets or sets the tick data.
        /// </summary>
        double[][] TickData { get; set; }

        /// <summary>
        /// Gets or sets the array of 5 simulation methods for intrabar (tick) statistics:
        /// 0 - Pessimistic
        /// 1 - Optimistic
        /// 2 - Nearest
        /// 3 - Shortest
        /// 4 - Random / Average
        /// </summary>
        IntrabarDataStats TickStats { get; set; }
    }
}
