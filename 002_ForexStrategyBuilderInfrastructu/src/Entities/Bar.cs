using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// One price bar. Being a struct, a new Bar array holds zeroed bars that can be filled in
    /// place.
    /// </summary>
    public struct Bar
    {
        /// <summary> Opening time </summary>
        public DateTime Time { get; set; }

        /// <summary> Open price </summary>
        public double Open { get; set; }

        /// <summary> High price </summary>
        public double High { get; set; }

        /// <summary> Low price </summary>
        public double Low { get; set; }

        /// <summary> Close price </summary>
        public double Close { get; set; }

        /// <summary> Volume </summary>
        public int Volume { get; set; }
    }
}
