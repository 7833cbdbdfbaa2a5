/*
 * Holds one data source's settings as plain properties with set defaults, plus fixed limits
 * exposed as read-only properties; GetClone gives an independent copy for editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// A data source as saved in System\DataSource_{name}.json: the data directory, the
    /// instruments by symbol, and the data horizon and checks of the data loaded from it.
    /// </summary>
    public class DataSource : IDataSource
    {
        public DataSource()
        {
            // Text fields and the instrument dictionary start non-null; the date and cut-off flags
            // not set here start false.
            DataDirectory = string.Empty;
            Description = string.Empty;
            InstrumentProperties = new Dictionary<string, InstrumentProperties>();
            // The default bar counts sit below the fixed limits of 100000 and 200000 returned
            // further down.
            MaximumBars = 20000;
            MaxIntrabarBars = 50000;
            StartDate = new DateTime(2000, 1, 1);
            // EndDate is fixed to the day the object is created and does not follow the clock
            // afterwards.
            EndDate = DateTime.Today;
            IsCheckDataAtLoad = true;
            IsCacheDataFiles = true;
        }

        public string DataSourceName { get; set; }
        public string DataDirectory { get; set; }
        public string Description { get; set; }
        public Dictionary<string, InstrumentProperties> InstrumentProperties { get; set; }

        public int MaximumBarsLimit
        {
            get { return 100000; }
        }

        public int MaxIntrabarBarsLimit
        {
            get { return 200000; }
        }

        public int MaximumBars { get; set; }
        public int MaxIntrabarBars { get; set; }

        public int MinimumBars
        {
            get { return 300; }
        }

        public bool IsUseStartDate { get; set; }
        public bool IsUseEndDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsCheckDataAtLoad { get; set; }
        public bool IsCutOffBadData { get; set; }
        public bool IsCutOffSatSunData { get; set; }
        public bool IsFillInDataGaps { get; set; }
        public bool IsCacheDataFiles { get; set; }

        public IDataSource GetClone()
        {
            // MemberwiseClone copies every field, which is enough for strings, numbers and dates,
            // but the dictionary would be shared, so it is replaced with a new one holding a clone
            // of each instrument. A null InstrumentProperties makes ToDictionary throw
            // ArgumentNullException.
            var clone = (DataSource) MemberwiseClone();
            clone.InstrumentProperties = InstrumentProperties.ToDictionary(pair => pair.Key, pair => pair.Value.GetClone());
            return clone;
        }
    }
}
