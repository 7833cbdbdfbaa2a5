using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> A stagnation period of the balance line </summary>
    public class StagnationDto
    {
        /// <summary> Start time </summary>
        public DateTime StartTime { get; set; }
        /// <summary> End time </summary>
        public DateTime EndTime { get; set; }
    }
}
