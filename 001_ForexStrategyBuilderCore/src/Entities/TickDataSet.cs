using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Entities
{
    /// <summary>
    /// The ticks of each bar of a data set, filled in by TickDataLoader.
    /// </summary>
    public class TickDataSet : ITickDataSet
    {
        public TickDataSet(DataId dataId)
        {
            DataId = dataId;
        }

        public DataId DataId { get; private set; }
        public bool IsTickData { get; set; }
        public long Ticks { get; set; }
        public double[][] TickData { get; set; }
        public IntrabarDataStats TickStats { get; set; }
    }
}
