namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Settings of the data feed download: the symbols offered and checked, the data source that
    /// receives the data, and the time zone the bars are converted to.
    /// </summary>
    public class DataFeedSettings
    {
        public DataFeedSettings()
        {
            AvailableSymbols = new[] {"AUDUSD", "EURUSD", "GBPUSD", "NZDUSD", "USDCAD", "USDCHF", "USDJPY"};
            CheckedSymbols = new[] {"EURUSD"};
            DataServerUrl = "https://bars-source.example";
        }

        /// <summary> Address of the data server; the local stand-in in stubs/ can be set here </summary>
        public string DataServerUrl { get; set; }

        /// <summary> Symbols the feed offers </summary>
        public string[] AvailableSymbols { get; set; }

        /// <summary> Symbols checked for download </summary>
        public string[] CheckedSymbols { get; set; }

        /// <summary> Data source that receives the downloaded data </summary>
        public string SelectedDataSource { get; set; }

        /// <summary> Whether the bar times are converted to TimeZoneId </summary>
        public bool IsChangeTimeZone { get; set; }

        /// <summary> Id of the time zone to convert to </summary>
        public string TimeZoneId { get; set; }
    }
}
