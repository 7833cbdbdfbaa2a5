using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary>
    /// One tick from the terminal: market prices, the open position and the account. IsSet is
    /// false when nothing was received.
    /// </summary>
    public class FeedInfo
    {
        /// <summary> Whether the info was received </summary>
        public bool IsSet { get; set; }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; set; }

        /// <summary> Symbol of the chart </summary>
        public string Symbol { get; set; }

        /// <summary> Period of the chart </summary>
        public DataPeriod Period { get; set; }

        /// <summary> Server time of the tick </summary>
        public DateTime Time { get; set; }

        /// <summary> Bid price </summary>
        public double Bid { get; set; }

        /// <summary> Ask price </summary>
        public double Ask { get; set; }

        /// <summary> Spread in points </summary>
        public double Spread { get; set; }

        /// <summary> Tick value in the account currency </summary>
        public double TickValue { get; set; }

        /// <summary> Further tick parameters, "name=value" pairs separated by ';' </summary>
        public string Parameters { get; set; }

        /// <summary> Account balance </summary>
        public double AccountBalance { get; set; }

        /// <summary> Account equity </summary>
        public double AccountEquity { get; set; }

        /// <summary> Account floating profit </summary>
        public double AccountProfit { get; set; }

        /// <summary> Account free margin </summary>
        public double AccountFreeMargin { get; set; }

        /// <summary> Ticket of the position </summary>
        public int PositionTicket { get; set; }

        /// <summary> Position direction </summary>
        public PosDirection PositionDirection { get; set; }

        /// <summary> Position lots </summary>
        public double PositionLots { get; set; }

        /// <summary> Position open price </summary>
        public double PositionOpenPrice { get; set; }

        /// <summary> Position open time </summary>
        public DateTime PositionOpenTime { get; set; }

        /// <summary> Position stop loss price </summary>
        public double PositionStopLoss { get; set; }

        /// <summary> Position take profit price </summary>
        public double PositionTakeProfit { get; set; }

        /// <summary> Position profit </summary>
        public double PositionProfit { get; set; }

        /// <summary> Position comment </summary>
        public string PositionComment { get; set; }

        /// <summary> The market part of the tick for an info panel </summary>
        public InfoRecord[] GetInfoPanelDto()
        {
            return new[]
            {
                new InfoRecord {Name = "Symbol", Value = Symbol},
                new InfoRecord {Name = "Period", Value = Period.ToString()},
                new InfoRecord {Name = "Time", Value = Time.ToString("yyyy-MM-dd HH:mm:ss")},
                new InfoRecord {Name = "Bid", Value = Bid.ToString()},
                new InfoRecord {Name = "Ask", Value = Ask.ToString()},
                new InfoRecord {Name = "Spread", Value = Spread.ToString("F2")},
                new InfoRecord {Name = "Tick value", Value = TickValue.ToString("F5")}
            };
        }
    }
}
