/*
 * Holds the header values and quote series of a price data file as settable properties, and turns
 * the header into an ExchangeInfo through GetExchangeInfo. That conversion reads only header
 * properties, so Ver, Period and the quote arrays stay on this object.
 */
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class JsonDataFileDto
    {
        /// <summary>
        /// With no parameters, the object can be created empty and then filled one property at a
        /// time, as a deserializer does.
        /// </summary>
        public JsonDataFileDto() { }

        public ExchangeInfo GetExchangeInfo()
        {
            // A new ExchangeInfo is built on each call. StopLevel is cast to int, which truncates
            // toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            return new ExchangeInfo
            {
                Company = Company, 
                Server = Server, 
                Terminal = Terminal, 
                BaseCurrency = BaseCurrency,
                Description = Description, 
                Commission = Commission, 
                CommissionType = CommissionType, 
                Digits = Digits, 
                LotSize = LotSize,
                LotStep = LotStep, 
                MaxLot = MaxLot, 
                MinLot = MinLot, 
                PriceIn = PriceIn, 
                Spread = Spread, 
                StopLevel = (int)StopLevel,
                SwapLong = SwapLong, 
                SwapShort = SwapShort, 
                SwapMode = SwapType, 
                SwapThreeDays = SwapThreeDays, 
                Symbol = Symbol
            };
        }

        // Header
        public int Ver { get; set; }
        public string Terminal { get; set; }
        public string Company { get; set; }
        public string Server { get; set; }
        public string Symbol { get; set; }
        public string Description { get; set; }
        public int Period { get; set; }
        public string BaseCurrency { get; set; }
        public string PriceIn { get; set; }
        public int LotSize { get; set; }
        /// <summary>
        /// Stored as a double here but passed on as a whole number, since GetExchangeInfo truncates
        /// it.
        /// </summary>
        public double StopLevel { get; set; }
        public double MinLot { get; set; }
        public double MaxLot { get; set; }
        public double LotStep { get; set; }
        public double SwapLong { get; set; }
        public double SwapShort { get; set; }
        /// <summary>
        /// Copied to ExchangeInfo under the name SwapMode.
        /// </summary>
        public int SwapType { get; set; }
        public int SwapThreeDays { get; set; }
        public double Commission { get; set; }
        public int CommissionType { get; set; }
        public int Spread { get; set; }
        public int Digits { get; set; }

        // Quotes
        public int[] Time { get; set; }
        /// <summary>
        /// Like the other quote arrays, it stays null until assigned, and GetExchangeInfo never
        /// reads it.
        /// </summary>
        public double[] Open { get; set; }
        public double[] High { get; set; }
        public double[] Low { get; set; }
        public double[] Close { get; set; }
        public int[] Volume { get; set; }
    }
}
