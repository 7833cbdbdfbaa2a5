using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary> The state of a trader connection as shown in its record and in the trade status table. </summary>
    public class ConnectionRecordDto
    {
        /// <summary> Connection id </summary>
        public int ConnectionId { get; set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; set; }

        /// <summary> Is connected </summary>
        public bool IsConnected { get; set; }

        /// <summary> Is trading </summary>
        public bool IsTrading { get; set; }

        /// <summary> Symbol </summary>
        public string Symbol { get; set; }

        /// <summary> Period </summary>
        public DataPeriod Period { get; set; }

        /// <summary> Account equity </summary>
        public double Equity { get; set; }

        /// <summary> Time of the last update </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary> Bid </summary>
        public double Bid { get; set; }

        /// <summary> Ask </summary>
        public double Ask { get; set; }

        /// <summary> Position direction </summary>
        public PosDirection PositionDir { get; set; }

        /// <summary> Position open time </summary>
        public DateTime PositionOpenTime { get; set; }

        /// <summary> Position lots </summary>
        public double PositionLots { get; set; }

        /// <summary> Position open price </summary>
        public double PositionPrice { get; set; }

        /// <summary> Position stop loss </summary>
        public double PositionSL { get; set; }

        /// <summary> Position take profit </summary>
        public double PositionTP { get; set; }

        /// <summary> Position profit </summary>
        public double PositionProfit { get; set; }

        /// <summary> Price format string </summary>
        public string Ff { get; set; }
    }
}
