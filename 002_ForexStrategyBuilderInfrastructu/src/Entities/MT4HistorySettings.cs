using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Settings of the MT4 history import. InputDir and OutputDir stay null until assigned. The
    /// date range runs from MaxDataDays before the creation time to the creation time.
    /// </summary>
    public class MT4HistorySettings
    {
        public MT4HistorySettings()
        {
            MaxNumberOfBars = 50000;
            MaxDataDays = 365;
            ToDate = DateTime.Now;
            FromDate = ToDate.AddDays(-MaxDataDays);
        }

        /// <summary> Directory of the .hst files </summary>
        public string InputDir { get; set; }

        /// <summary> Directory of the written data files </summary>
        public string OutputDir { get; set; }

        /// <summary> Most bars kept per file </summary>
        public int MaxNumberOfBars { get; set; }

        /// <summary> Days from FromDate to ToDate </summary>
        public int MaxDataDays { get; set; }

        /// <summary> First date imported </summary>
        public DateTime FromDate { get; set; }

        /// <summary> Last date imported </summary>
        public DateTime ToDate { get; set; }

        /// <summary> Symbols of the data source that uses OutputDir; null imports every symbol </summary>
        public string[] DataSourceSymbols { get; set; }
    }
}
