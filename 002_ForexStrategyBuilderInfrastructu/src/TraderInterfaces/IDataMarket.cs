/*
 * Declares the per-connection market state a trader keeps: terminal and expert details, the
 * symbol's bid, ask and close with their previous values, account figures, the open position and
 * per-bar trade statistics. Account and position values are read-only through this interface, so
 * callers update them with SetCurrentAccount and SetCurrentPosition, and each group has its own
 * Reset method. Ltf data sets are kept by DataId beside the main Set.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using System;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    /// <summary>
    /// An instance of this class is attached to each trade connection.
    /// It stores specific market data.
    /// </summary>
    public interface IDataMarket
    {
        /// <summary>Indicates whether the terminal is connected.</summary>
        /// <value>True if connected.</value>
        bool IsConnected { get; set; }

        /// <summary>Gets or sets the connection id.</summary>
        /// <value>The connection id.</value>
        int ConnectionId { get; set; }

        #region EA & Terminal
        /// <summary>Gets or sets the name of the terminal.</summary>
        /// <value>The name of the terminal.</value>
        string TerminalName { get; set; }
        string ExpertVersion { get; set; }
        string LibraryVersion { get; set; }
        #endregion EA & Terminal

        #region Data
        /// <summary>
        /// Symbol can't be set through this interface, unlike Period.
        /// </summary>
        string Symbol { get; } // Symbol that data belongs
        DataPeriod Period { get; set; }

        double Bid { get; set; }
        /// <summary>
        /// Each Old value has only a getter, so callers set Bid, Ask and LastClose and read the Old
        /// ones.
        /// </summary>
        double OldBid { get; }
        double Ask { get; set; }
        double OldAsk { get; }
        double LastClose { get; set; }
        double OldClose { get; }

        DateTime ServerTime { get; set; }
        #endregion Data

        #region Account
        string AccountName { get; set; }
        int AccountNumber { get; set; }
        bool IsDemoAccount { get; set; }
        string AccountCurrency { get; set; }

        /// <summary>
        /// All four are read-only here; SetCurrentAccount supplies them in one call.
        /// </summary>
        double AccountBalance { get; }
        double AccountEquity { get; }
        double AccountProfit { get; }
        double AccountFreeMargin { get; }
        #endregion Account

        #region Position
        /// <summary>
        /// Read-only here; SetCurrentPosition takes every one of these fields together.
        /// </summary>
        int PositionTicket { get; }
        double PositionLots { get; }
        double PositionOpenPrice { get; }
        DateTime PositionOpenTime { get; }
        double PositionStopLoss { get; }
        double PositionTakeProfit { get; }
        double PositionProfit { get; }
        string PositionComment { get; }
        PosDirection PositionDirection { get; }
        #endregion Position

        #region Position Manager
        int ConsecutiveLosses { get; set; }
        double ActivatedStopLoss { get; set; }
        double ActivatedTakeProfit { get; set; }
        double Closed_SL_TP_Lots { get; set; }

        /// <summary>
        /// Keyed by DateTime, so each bar time holds one BarStats entry; AddBarStats takes an
        /// operation's type, lots and price to add to these statistics.
        /// </summary>
        Dictionary<DateTime, BarStats> BarStatistics { get; }
        #endregion Position Manager

        #region
        /// <summary>
        /// One reset per group of state above, so a caller can clear prices, account, position or
        /// bar statistics separately.
        /// </summary>
        void ResetBidAskClose();
        void ResetAccountStats();
        void ResetPositionStats();
        void ResetBarStats();

        /// <summary>
        /// The bool result lets the caller tell whether the values were taken.
        /// </summary>
        bool SetCurrentAccount(
            double balance,
            double equity,
            double profit,
            double freeMargin);

        /// <summary>
        /// Takes every position field at once, matching the read-only Position properties above.
        /// </summary>
        bool SetCurrentPosition(
            int ticket,
            PosDirection direction,
            double lots,
            double price,
            DateTime opentime,
            double stoploss,
            double takeprofit,
            double profit,
            string comment);

        void AddBarStats(
            TraderEnums.OperationType operationType,
            double operationLots,
            double operationPrice);
        #endregion

        #region Orders and Exceptions handling
        /// <summary>
        /// The Wrong counters are settable ints, and the close-order group pairs two flags with a
        /// tick counter; no other member of this interface reads them.
        /// </summary>
        int WrongStopLoss { get; set; }
        int WrongTakeProf { get; set; }
        int WrongStopsRetry { get; set; }

        bool IsFailedCloseOrder { get; set; }
        int CloseOrderTickCounter { get; set; }
        bool IsSentCloseOrder { get; set; }
        #endregion Orders and Exceptions handling

        #region Backup status
        /// <summary>Gets or sets the backup access file name time name.</summary>
        /// <value>The name of the ff.</value>
        string Ff { get; set; }
        #endregion Backup status

        #region DataSet storages
        /// <summary>
        /// The main data set; Ltf sets are separate IDataSet values looked up by DataId.
        /// </summary>
        IDataSet Set { get; set; }
        #endregion DataSet storages

        #region Multi Time-Frame data methods
        /// <summary>
        /// The DataIds that have Ltf data, to check before calling GetLtfData.
        /// </summary>
        System.Collections.Generic.IEnumerable<
            DataId> LoadedLtfDataIdList { get; }
        DataId DataId { get; }

        IDataSet GetLtfData(DataId dataId);

        /// <summary>
        /// InitializeLtfData takes a whole IDataSet for a DataId, while MergeLtfBar takes a single
        /// Bar together with a length.
        /// </summary>
        void InitializeLtfData(DataId dataId, IDataSet dataSet);
        void MergeLtfBar(DataId dataId, Bar bar, int length);
        #endregion Multi Time-Frame data methods

        string TerminalCompany { get; set; }
        string TerminalPath { get; set; }

        /// <summary>
        /// Returns the position as a single Position object instead of the separate fields.
        /// </summary>
        Position GetPosition();
    }
}
