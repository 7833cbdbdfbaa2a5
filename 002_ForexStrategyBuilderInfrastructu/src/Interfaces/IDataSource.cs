using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// A named data source: its data directory, its instruments by symbol, and the horizon and
    /// checks applied to the data loaded from it.
    /// </summary>
    public interface IDataSource
    {
        string DataSourceName { get; set; }
        string DataDirectory { get; set; }
        string Description { get; set; }

        /// <summary>
        /// Instrument properties keyed by symbol; the key order is the order of the symbols.
        /// </summary>
        Dictionary<string, InstrumentProperties> InstrumentProperties { get; set; }

        /// <summary>
        /// Upper limits that the user can set for MaximumBars and MaxIntrabarBars.
        /// </summary>
        int MaximumBarsLimit { get; }
        int MaxIntrabarBarsLimit { get; }
        int MaximumBars { get; set; }
        int MaxIntrabarBars { get; set; }
        int MinimumBars { get; }

        bool IsUseStartDate { get; set; }
        bool IsUseEndDate { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }

        bool IsCheckDataAtLoad { get; set; }
        bool IsCutOffBadData { get; set; }
        bool IsCutOffSatSunData { get; set; }
        bool IsFillInDataGaps { get; set; }
        bool IsCacheDataFiles { get; set; }

        /// <summary>
        /// A copy whose instrument dictionary and properties are copies too.
        /// </summary>
        IDataSource GetClone();
    }
}
