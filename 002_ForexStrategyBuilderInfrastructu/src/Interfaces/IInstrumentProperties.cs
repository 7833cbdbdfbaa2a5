/*
 * Describes a traded instrument: its symbol and type, price and base currencies, lot size and lot
 * limits, spread and slippage. It also covers swap and commission settings with their type, scope
 * and time, price precision, stop level, tick value and margin. It ends with rates into four
 * account currencies. Swap and commission share the CommissionType enum. GetClone returns the
 * concrete InstrumentProperties class rather than the interface, and GetInfoRecords takes a
 * translation manager and returns InfoRecord rows.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IInstrumentProperties
    {
        string Symbol { get; set; }
        InstrumentType InstrType { get; set; }
        string Comment { get; set; }
        string PriceIn { get; set; }
        string BaseCurrency { get; set; }
        string BaseFileName { get; set; }
        /// <summary>
        /// LotSize is an int, while MinLot, MaxLot and LotStep are doubles.
        /// </summary>
        int LotSize { get; set; }
        int Slippage { get; set; }
        double Spread { get; set; }
        double SwapLong { get; set; }
        double SwapShort { get; set; }
        double Commission { get; set; }
        CommissionType SwapType { get; set; }
        CommissionType CommissionType { get; set; }
        CommissionScope CommissionScope { get; set; }
        CommissionTime CommissionTime { get; set; }
        int Digits { get; set; }
        double Point { get; set; }
        double Pip { get; set; }
        bool IsFiveDigits { get; set; }
        double StopLevel { get; set; }
        double TickValue { get; set; }
        double MinLot { get; set; }
        double MaxLot { get; set; }
        double LotStep { get; set; }
        double MarginRequired { get; set; }
        /// <summary>
        /// Rates that convert the price currency into an account currency of USD, EUR, GBP or
        /// JPY.
        /// </summary>
        double RateToUSD { get; set; }
        double RateToEUR { get; set; }
        double RateToGBP { get; set; }
        double RateToJPY { get; set; }

        InstrumentProperties GetClone();

        InfoRecord[] GetInfoRecords(ITranslationManager translationManager);
    }
}
