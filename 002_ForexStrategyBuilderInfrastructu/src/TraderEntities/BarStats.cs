using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary>
    /// Trading statistics of one bar: the position held on it and the operations done on it.
    /// </summary>
    public class BarStats
    {
        public BarStats(DateTime time, PosDirection positionDir, double positionPrice, double positionLots)
        {
            Time = time;
            PositionDir = positionDir;
            PositionPrice = positionPrice;
            PositionLots = positionLots;
            Operations = new List<Operation>();
        }

        /// <summary> Opening time of the bar </summary>
        public DateTime Time { get; private set; }

        /// <summary> Position direction </summary>
        public PosDirection PositionDir { get; set; }

        /// <summary> Position price </summary>
        public double PositionPrice { get; set; }

        /// <summary> Position lots </summary>
        public double PositionLots { get; set; }

        /// <summary> Operations done on the bar, in order </summary>
        public List<Operation> Operations { get; private set; }
    }
}
