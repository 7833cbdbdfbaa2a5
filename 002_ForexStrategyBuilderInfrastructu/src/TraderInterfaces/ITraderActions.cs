/*
 * Declares one connection's trading actions: Data holds its market state, Strategy and
 * StrategyName tie it to a strategy, and request methods start or stop trading, fetch market and
 * account info, and place, modify or close positions. Every action method returns void, so
 * outcomes reach callers through the update events or Data.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using System;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    /// <summary>
    /// The interface is used to access the trade activity in the MetaTrader 4.
    /// </summary>
    public interface ITraderActions
    {
        IDataMarket Data { get; set; }
        string StrategyName { get; set; } // from bridge
        IStrategy Strategy { get; set; }

        #region Trade Communication methods
        /// <summary>Gets or sets a value indicating whether this connection is active.</summary>
        bool IsConnectionActive { get; set; }

        bool IsTrading { get; }
        void RequestStartTrade();
        void RequestStopTrade();
        void DeinitDataFeed();

        void RequestMarketInfo();
        void RequestAccountInfo();
        /// <summary>
        /// Stop loss, take profit, break even and trailing stop are ints here, while lots is a
        /// double.
        /// </summary>
        void PlaceOrder(string symbol,
            OrderDirection direction, double lots,
            int stopLoss, int takeProfit, int breakEven, int trailingStop);
        void ModifyPosition(string symbol,
            int stopLoss, int takeProfit, int breakEven, int trailingStop);
        void ClosePosition(string symbol);

        event EventHandler<ConnectionUpdateEventArgs> ConnectionUpdated;
        event EventHandler<ConnectionStatusUpdateEventArgs> ConnectionStatusUpdated;
        event EventHandler<FeedInfoUpdateEventArgs> FeedInfoUpdated;
        event EventHandler<MarketInfoUpdateEventArgs> MarketInfoUpdated;
        event EventHandler<AccountInfoUpdateEventArgs> AccountInfoUpdated;
        event EventHandler<TradeStripEventArgs> TradeStripUpdated;
        #endregion Tade Communication methods
    }
}
