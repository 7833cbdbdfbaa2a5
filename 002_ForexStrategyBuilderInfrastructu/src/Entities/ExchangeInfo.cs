namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The exchange info class </summary>
    public class ExchangeInfo
    {
        /// <summary> Company </summary>
        public string Company { get; set; }
        /// <summary> Server </summary>
        public string Server { get; set; }
        /// <summary> Terminal </summary>
        public string Terminal { get; set; }
        /// <summary> Category </summary>
        public string Category { get; set; }
        /// <summary> Symbol </summary>
        public string Symbol { get; set; }
        /// <summary> Description </summary>
        public string Description { get; set; }
        /// <summary> Base Currency </summary>
        public string BaseCurrency { get; set; }
        /// <summary> Price in </summary>
        public string PriceIn { get; set; }
        /// <summary> Lot size </summary>
        public long LotSize { get; set; }
        /// <summary> Stop level </summary>
        public int StopLevel { get; set; }

        /// <summary> Minimum lot size </summary>
        public double MinLot { get; set; }

        /// <summary> Maximum Lot size </summary>
        public double MaxLot { get; set; }

        /// <summary> Lot step </summary>
        public double LotStep { get; set; }

        /// <summary> Long swap  </summary>
        public double SwapLong { get; set; }

        /// <summary> Short swap </summary>
        public double SwapShort { get; set; }
        /// <summary> Swap mode </summary>
        public int SwapMode { get; set; }
        /// <summary> Swap multiplied by the 3rd day </summary>
        public int SwapThreeDays { get; set; }

        /// <summary> Spread </summary>
        public double Spread { get; set; }

        /// <summary> Digits </summary>
        public int Digits { get; set; }

        /// <summary> Commission type </summary>
        public int CommissionType { get; set; }

        /// <summary> Commission </summary>
        public double Commission { get; set; }

        /// <summary> Point value </summary>
        public double PointValue { get; set; }

        /// <summary> Price scale </summary>
        public double PriceScale { get; set; }

        /// <summary> Volume scale </summary>
        public double VolumeScale { get; set; }
    }
}
