/*
 * Declares the link to a trading terminal: Start and Stop control the feed, TickReceived delivers
 * ticks, and request methods fetch bars and account, market and terminal info or send, modify and
 * close orders. Failures surface through LastErrorCode, which GetErrorMessageText turns into text.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using System;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    /// <summary>
    /// The Communication interface - used to access the market – the MT4 terminal.
    /// </summary>
    public interface IBridge
    {
        #region Trade Feed
        void Start(int id);
        void Stop();
        #endregion

        #region Error management
        int LastErrorCode { get; }
        string GetErrorMessageText(int errorCode);
        #endregion

        #region Terminal communication methods
        FeedInfo PingTerminal();
        event EventHandler<FeedInfoUpdateEventArgs> TickReceived;

        /// <summary>
        /// minBars sets the least number of bars requested for the symbol and period.
        /// </summary>
        ISeriesSet GetBars(
            string symbol, DataPeriod period, int minBars);

        TraderAccountInfo GetAccountInfo();
        TraderMarketInfo GetMarketInfoAll(string symbol);
        TerminalInfo GetTerminalInfo();

        /// <summary>
        /// OrderModify and OrderClose address an order by an int ticket, the same type OrderSend
        /// returns.
        /// </summary>
        int OrderSend(
            string symbol,
            TraderOrderType type, double lots, double price, int slippage,
            double stoploss, double takeprofit, string parameters);

        bool OrderModify(
            int ticket, double price, double stoploss, double takeprofit,
            string parameters);

        bool OrderClose(
            int ticket, double lots, double price, int slippage);

        bool SetLtfMetaData(string meta);
        #endregion
    }
}
