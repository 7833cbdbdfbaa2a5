/*
 * Looks up an exchange rate by querying the data server's listing for the symbol, downloading the
 * shortest-period blob, unpacking its LZMA stream into light bars and turning the last bar into a
 * data set whose first close is the rate. Each failure along the way returns an OperationResult
 * with 0 and a message instead of throwing. Currency names come from a fixed table.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;
using SevenZipLzma;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// Exchange rates and currency names. A rate is the last close of the symbol on the data
    /// server that the data download uses.
    /// </summary>
    public class CurrencyHelper : ICurrencyHelper
    {
        /// <summary>
        /// Static and only read, so it is shared by all instances; keys are matched
        /// case-sensitively, so "usd" finds nothing.
        /// </summary>
        private static readonly Dictionary<string, string> CurrencyNames = new Dictionary<string, string>
        {
            {"AUD", "Australian Dollar"}, {"CAD", "Canadian Dollar"}, {"CHF", "Swiss Franc"},
            {"CNH", "Chinese Yuan"}, {"CZK", "Czech Koruna"}, {"DKK", "Danish Krone"}, {"EUR", "Euro"},
            {"GBP", "British Pound"}, {"HKD", "Hong Kong Dollar"}, {"HUF", "Hungarian Forint"},
            {"JPY", "Japanese Yen"}, {"MXN", "Mexican Peso"}, {"NOK", "Norwegian Krone"},
            {"NZD", "New Zealand Dollar"}, {"PLN", "Polish Zloty"}, {"RUB", "Russian Ruble"},
            {"SEK", "Swedish Krona"}, {"SGD", "Singapore Dollar"}, {"TRY", "Turkish Lira"},
            {"USD", "US Dollar"}, {"ZAR", "South African Rand"}
        };

        private readonly IDataDownloadManager dataDownloadManager;
        private readonly IDataFeedHelper dataFeedHelper;
        private readonly IWebService webService;

        public CurrencyHelper(IWebService webService, IDataFeedHelper dataFeedHelper, IDataDownloadManager dataDownloadManager)
        {
            this.webService = webService;
            this.dataFeedHelper = dataFeedHelper;
            this.dataDownloadManager = dataDownloadManager;
        }

        public OperationResult<double> DownloadForexRate(string symbol)
        {
            // The server URL is read from the download settings on each call, so a changed setting
            // applies to the next lookup.
            OperationResult<string> meta = webService.DownloadString(dataDownloadManager.Settings.DataServerUrl + "?symbols=" + symbol);
            if (!meta.Success)
                return new OperationResult<double>(0, meta.ErrorMessage);

            // Only records whose symbol equals the argument exactly are kept, and the smallest
            // period wins; for example, periods 1440, 1 and 60 give 1.
            DataBlobRecord record = JsonConvert.DeserializeObject<DataBlobRecord[]>(meta.Result)
                .Where(r => r.Symbol == symbol).OrderBy(r => r.Period).FirstOrDefault();
            if (record.Url == null)
                return new OperationResult<double>(0, "No data for " + symbol);

            OperationResult<byte[]> data = webService.DownloadData(record.Url);
            if (!data.Success)
                return new OperationResult<double>(0, data.ErrorMessage);

            LightBar[] lightBars;
            // ToArray runs inside the using, so all bars are read before the unzipped stream is
            // disposed.
            using (Stream stream = new ZipLzma().Unzip(new MemoryStream(data.Result)))
                lightBars = dataFeedHelper.DeserializeLightBars(stream).ToArray();
            if (lightBars.Length == 0)
                return new OperationResult<double>(0, "No data for " + symbol);

            // The prices are scaled as for the symbol's default digits.
            var dataSource = new DataSource();
            dataSource.InstrumentProperties.Add(symbol, new InstrumentProperties(symbol, InstrumentType.Forex));
            // Skip keeps only the last bar: with 500 bars it skips 499, so the data set holds one
            // bar and Close[0] is the latest close.
            IDataSet dataSet = dataFeedHelper.GetDataSetFromLightBars(dataSource,
                new DataId(symbol, (DataPeriod) record.Period), lightBars.Skip(lightBars.Length - 1).ToArray());
            return new OperationResult<double>(dataSet.Close[0]);
        }

        public string GetCurrencyDescription(string currency)
        {
            string name;
            // Unknown codes come back as given, so the result is never null for a non-null code.
            return CurrencyNames.TryGetValue(currency, out name) ? name : currency;
        }
    }
}
