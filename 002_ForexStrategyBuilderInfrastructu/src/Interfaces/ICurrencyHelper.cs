namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ICurrencyHelper
    {
        void LoadForexRatesSettings();
        /// <summary>
        /// Loading the settings and downloading the rates are separate calls, each invoked
        /// explicitly.
        /// </summary>
        void DownloadForexRates();
    }
}
