/*
 * Maintains a DataTable with one row per trader connection, keyed by connection ID, that a trade
 * status page can display. SetView builds the empty table. View_Load subscribes to the
 * connection-update and trade-strip events of every connection the trader manager lists, plus the
 * aggregator's connection opened and closing events, which add or remove those per-connection
 * handlers as connections come and go; View_Closing detaches them again. Each handler queues its
 * table change to the page through BeginInvoke. The queued changes fill or rewrite a connection's
 * row, switch a row's icon to not-trading when its trade strip is neither trading nor connected,
 * or remove the row when the connection closes. Each change is wrapped in suspended binding and
 * table load mode.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Data;
using System.Drawing;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// A presenter for TradeStatusPage.
    /// </summary>
    public class TradeStatusPresenter : ITradeStatusPresenter
    {
        #region Fields

        private readonly ITraderManager manager;
        private readonly IEventAggregator aggregator;
        private ITradeStatusPage statusPage;
        /// <summary>
        /// Null until SetView calls CreateTable; all row changes reach it through the Table
        /// property.
        /// </summary>
        private DataTable connectionsTable;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TradeStatusPresenter class.
        /// </summary>
        /// <param name="traderManager">A trader manager object</param>
        /// <param name="eventAggregator">An event aggregator object</param>
        public TradeStatusPresenter(ITraderManager traderManager, IEventAggregator eventAggregator)
        {
            if (traderManager == null) throw new ArgumentNullException("traderManager");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            manager = traderManager;
            aggregator = eventAggregator;
        }

        #endregion

        #region ITradeStatusPresenter

        /// <summary>
        /// Sets the view for the presenter.
        /// </summary>
        /// <param name="tradeStatusPage">A trade status page</param>
        /// <param name="pageDto">A page data</param>
        public void SetView(ITradeStatusPage tradeStatusPage, object pageDto)
        {
            try
            {
                if (tradeStatusPage == null) throw new ArgumentNullException("tradeStatusPage");
                statusPage = tradeStatusPage;
                // Each SetView call replaces the table with a new empty one, so rows from an
                // earlier table are not kept.
                CreateTable();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, tradeStatusPage, pageDto);
                throw;
            }
        }

        /// <summary>
        /// Handles the view's closing event.
        /// </summary>
        public void View_Closing()
        {
            try
            {
                // Detaches handlers from each connection manager.Connections lists at this moment,
                // plus the two aggregator handlers.
                UnSubscribeTraderEvents();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Handles the view's load event.
        /// </summary>
        public void View_Load()
        {
            try
            {
                // Subscriptions start on load rather than in SetView, so no row updates are queued
                // before this runs.
                SubscribeTraderEvents();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Handles the view's enter event.
        /// </summary>
        public void View_Enter()
        {
            try
            {
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Handles the view's leave event.
        /// </summary>
        public void View_Leave()
        {
            try
            {
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #endregion ITradeStatusPresenter

        #region ITradeStatusPresenter props

        /// <summary>
        /// The table.
        /// </summary>
        public DataTable Table
        {
            get
            {
                try
                {
                    return connectionsTable;
                }
                catch (Exception exception)
                {
                    // Log the exception and throw it
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            // Only CreateTable assigns through this setter.
            private set
            {
                try
                {
                    connectionsTable = value;
                }
                catch (Exception exception)
                {
                    // Log the exception and throw it
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks manager.Connections by index, giving each connection the two handlers.
        /// connections, index and connectionId are declared outside the try so the log shows which
        /// connection failed.
        /// </summary>
        private void SubscribeTraderEvents()
        {
            int[] connections = null;
            int index = 0;
            int connectionId = 0;
            try
            {
                connections = manager.Connections;
                index = 0;
                while (index < connections.Length)
                {
                    connectionId = connections[index];
                    ITraderActions traderActions = manager.GetTraderActions(connectionId);
                    traderActions.ConnectionUpdated += SupportConnectionUpdated;
                    traderActions.TradeStripUpdated += TradeStrip_TradeStripUpdated;
                    index++;
                }
                // The aggregator handlers are attached after the existing connections, so
                // connections opened later get the same pair of handlers through
                // Aggregator_TraderConnectionOpened.
                aggregator.TraderConnectionOpened += Aggregator_TraderConnectionOpened;
                aggregator.TraderConnectionClosing += Aggregator_TraderConnectionClosing;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, connections, index, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Mirrors SubscribeTraderEvents with -= for the same two per-connection handlers and the
        /// two aggregator handlers.
        /// </summary>
        private void UnSubscribeTraderEvents()
        {
            int[] connections = null;
            int index = 0;
            int connectionId = 0;
            try
            {
                connections = manager.Connections;
                index = 0;
                while (index < connections.Length)
                {
                    connectionId = connections[index];
                    ITraderActions traderActions = manager.GetTraderActions(connectionId);
                    traderActions.ConnectionUpdated -= SupportConnectionUpdated;
                    traderActions.TradeStripUpdated -= TradeStrip_TradeStripUpdated;
                    index++;
                }
                aggregator.TraderConnectionOpened -= Aggregator_TraderConnectionOpened;
                aggregator.TraderConnectionClosing -= Aggregator_TraderConnectionClosing;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, connections, index, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Gives a connection opened after View_Load the same two handlers that the initial loop
        /// attaches.
        /// </summary>
        private void Aggregator_TraderConnectionOpened(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                ITraderActions traderActions = manager.GetTraderActions(e.ConnectionId);
                traderActions.ConnectionUpdated += SupportConnectionUpdated;
                traderActions.TradeStripUpdated += TradeStrip_TradeStripUpdated;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Detaches the closing connection's handlers first, then queues removal of its row from
        /// the table.
        /// </summary>
        private void Aggregator_TraderConnectionClosing(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                ITraderActions traderActions = manager.GetTraderActions(e.ConnectionId);
                traderActions.ConnectionUpdated -= SupportConnectionUpdated;
                traderActions.TradeStripUpdated -= TradeStrip_TradeStripUpdated;
                statusPage.BeginInvoke(
                    (Action)(() => UpdateTableTrade(e.ConnectionId)));
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void SupportConnectionUpdated(object sender, ConnectionUpdateEventArgs e)
        {
            try
            {
                // Updates that arrive while the page is hidden are dropped, so a row reflects only
                // updates received while the page was visible.
                if (!statusPage.Visible)
                    return;
                statusPage.BeginInvoke(
                    (Action)(() => UpdateTableConnection(e)));
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void TradeStrip_TradeStripUpdated(object sender, TradeStripEventArgs e)
        {
            try
            {
                // Only a strip that is neither trading nor connected causes a change. For example,
                // IsTrading false with IsConnected true is ignored, while both false queues a
                // switch of that row's icon.
                if (e.IsTrading || e.IsConnected)
                    return;
                statusPage.BeginInvoke((Action)(() => CloseDeadConnection(e.ConnectionId)));
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Column order is relied on by UpdateTableConnection, which writes by index: 0 is the
        /// Trading image, 1 the ID, 2 Strategy, and so on through 11 Profit. Adding or reordering
        /// columns here must be matched there.
        /// </summary>
        private void CreateTable()
        {
            DataColumn dataColumn = null;
            try
            {
                Table = new DataTable("TableConnections");
                Table.BeginInit();

                Table.Columns.Add("Trading", typeof(Image));

                dataColumn = new DataColumn
                {
                    DataType = typeof(int),
                    ColumnName = "ID",
                    Unique = true
                };
                Table.Columns.Add(dataColumn);
                // ID is both unique and the primary key, which is what lets Rows.Contains and
                // Rows.Find look rows up by connection ID.
                Table.PrimaryKey = new[] { dataColumn };

                Table.Columns.Add("Strategy", typeof(string));
                Table.Columns.Add("Chart", typeof(string));
                Table.Columns.Add("Time", typeof(string));
                Table.Columns.Add("Direction", typeof(string));
                Table.Columns.Add("Size", typeof(string));
                Table.Columns.Add("Price", typeof(string));
                Table.Columns.Add("SL", typeof(string));
                Table.Columns.Add("TP", typeof(string));
                Table.Columns.Add("MPrice", typeof(string));
                // Profit is the only numeric value column; the other position values are stored as
                // preformatted strings.
                Table.Columns.Add("Profit", typeof(double));
                Table.EndInit();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, dataColumn);
                throw;
            }
        }

        /// <summary>
        /// Finds the row for the connection ID or creates a new one, writes all twelve columns, and
        /// adds the row only if it was new. The locals sit outside the try so their values reach
        /// the exception log.
        /// </summary>
        private void UpdateTableConnection(ConnectionUpdateEventArgs updateArgs)
        {
            ConnectionRecordDto connectionRecordDto = null;
            DataRow dataRow = null;
            Image image = null;
            PosDirection posDirection = default(PosDirection);
            DateTime openTime = default(DateTime);
            double value = 0.0;
            try
            {
                // Binding is suspended and load mode entered so the page is not refreshed for each
                // column written; both are undone after the row is complete.
                statusPage.SuspendBinding();
                Table.BeginLoadData();
                connectionRecordDto = updateArgs.ConnectionRecordDto;
                bool isExisting = Table.Rows.Contains(connectionRecordDto.ConnectionId);
                dataRow = (isExisting ? Table.Rows.Find(connectionRecordDto.ConnectionId) : Table.NewRow());
                // The icon depends only on IsTrading, independent of whether a position is open.
                image = (connectionRecordDto.IsTrading ? global::ForexStrategyBuilder.Presentation.Properties.Resources.trading : global::ForexStrategyBuilder.Presentation.Properties.Resources.not_trading);
                // With no position open, every position column shows "-", Direction shows the enum
                // name of None, and Profit is 0.0.
                if (connectionRecordDto.PositionDir == PosDirection.None)
                {
                    dataRow[0] = image;
                    dataRow[1] = connectionRecordDto.ConnectionId;
                    dataRow[2] = connectionRecordDto.StrategyName;
                    dataRow[3] = connectionRecordDto.Symbol + " " + connectionRecordDto.Period;
                    dataRow[4] = "-";
                    posDirection = connectionRecordDto.PositionDir;
                    dataRow[5] = posDirection.ToString();
                    dataRow[6] = "-";
                    dataRow[7] = "-";
                    dataRow[8] = "-";
                    dataRow[9] = "-";
                    dataRow[10] = "-";
                    dataRow[11] = 0.0;
                }
                else
                {
                    dataRow[0] = image;
                    dataRow[1] = connectionRecordDto.ConnectionId;
                    dataRow[2] = connectionRecordDto.StrategyName;
                    dataRow[3] = connectionRecordDto.Symbol + " " + connectionRecordDto.Period;
                    openTime = connectionRecordDto.PositionOpenTime;
                    // The open time uses year-month-day with 24-hour time, independent of the
                    // current culture's date pattern.
                    dataRow[4] = openTime.ToString("yyyy-MM-dd HH:mm:ss");
                    posDirection = connectionRecordDto.PositionDir;
                    dataRow[5] = posDirection.ToString();
                    value = connectionRecordDto.PositionLots;
                    // Lots always show two decimals; for example, 0.1 becomes "0.10".
                    dataRow[6] = value.ToString("F2");
                    value = connectionRecordDto.PositionPrice;
                    // Price, SL, TP and market price are formatted with the record's Ff format
                    // string.
                    dataRow[7] = value.ToString(connectionRecordDto.Ff);
                    value = connectionRecordDto.PositionSL;
                    dataRow[8] = value.ToString(connectionRecordDto.Ff);
                    value = connectionRecordDto.PositionTP;
                    dataRow[9] = value.ToString(connectionRecordDto.Ff);
                    // Shows the price at which the position would close: bid for a long position,
                    // ask for a short one.
                    value = GetMarketPosPrice(connectionRecordDto.PositionDir, connectionRecordDto.Bid, connectionRecordDto.Ask);
                    dataRow[10] = value.ToString(connectionRecordDto.Ff);
                    dataRow[11] = connectionRecordDto.PositionProfit;
                }
                // Existing rows are edited in place; a new row is added only after all its columns
                // are filled, so it never enters the table half-written.
                if (!isExisting)
                {
                    Table.Rows.Add(dataRow);
                }
                Table.EndLoadData();
                statusPage.ResumeBinding();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, updateArgs, connectionRecordDto, dataRow, image,
                    posDirection, openTime, value);
                throw;
            }
        }

        /// <summary>
        /// Only the icon column changes; the rest of the row keeps its last values, and an ID with
        /// no row does nothing.
        /// </summary>
        private void CloseDeadConnection(int connectionId)
        {
            try
            {
                statusPage.SuspendBinding();
                Table.BeginLoadData();
                if (Table.Rows.Contains(connectionId))
                {
                    Table.Rows.Find(connectionId)[0] = global::ForexStrategyBuilder.Presentation.Properties.Resources.not_trading;
                }
                Table.EndLoadData();
                statusPage.ResumeBinding();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Removes the connection's row if present; an ID with no row leaves the table unchanged.
        /// </summary>
        private void UpdateTableTrade(int connectionId)
        {
            try
            {
                statusPage.SuspendBinding();
                Table.BeginLoadData();
                if (Table.Rows.Contains(connectionId))
                {
                    Table.Rows.Remove(Table.Rows.Find(connectionId));
                }
                Table.EndLoadData();
                statusPage.ResumeBinding();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Example: with bid 1.1000 and ask 1.1002, a long position returns 1.1000, a short
        /// position returns 1.1002, and any other direction returns 0.0.
        /// </summary>
        private static double GetMarketPosPrice(PosDirection direction, double bid, double ask)
        {
            try
            {
                switch (direction)
                {
                    case PosDirection.Long:
                        return bid;

                    case PosDirection.Short:
                        return ask;

                    default:
                        return 0.0;
                }
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, direction, bid, ask);
                throw;
            }
        }

        #endregion
    }
}
