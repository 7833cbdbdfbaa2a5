using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Where a strategy is saved and when it was last used </summary>
    public class StrategyMeta
    {
        /// <summary> Strategy name </summary>
        public string StrategyName { get; set; }

        /// <summary> Path of the strategy file, empty or null when not saved </summary>
        public string StrategyPath { get; set; }

        /// <summary> Last access time </summary>
        public DateTime AccessTime { get; set; }

        /// <summary> A copy of this meta </summary>
        public StrategyMeta Clone()
        {
            return new StrategyMeta
            {
                StrategyName = StrategyName,
                StrategyPath = StrategyPath,
                AccessTime = AccessTime
            };
        }
    }
}
