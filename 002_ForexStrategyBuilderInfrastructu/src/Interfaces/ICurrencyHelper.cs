using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ICurrencyHelper
    {
        /// <summary>
        /// The last price of a Forex symbol such as "USDJPY"; failures come back in the result.
        /// </summary>
        OperationResult<double> DownloadForexRate(string symbol);

        /// <summary>
        /// The name of a currency code, or the code itself when it is not known.
        /// </summary>
        string GetCurrencyDescription(string currency);
    }
}
