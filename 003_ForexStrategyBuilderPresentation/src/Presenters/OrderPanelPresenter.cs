/*
 * Drives an order-entry panel for one strategy. It follows connection events from the event
 * aggregator, attaches to the trader actions of the matching connection, and shows market and feed
 * updates on the view. Distance inputs below the broker's stop level are flagged and stored as 0.
 * Buy, sell, close and modify pass the stored values to the trader actions on worker tasks.
 * SetView must be called first, because every handler writes to the panel, and CloseControl
 * removes the subscriptions and drops the view.
 */
using System;
using System.Threading.Tasks;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class OrderPanelPresenter : IOrderPanelPresenter
    {
        #region Private fields
        private readonly IEventAggregator eventAggregator;
        private readonly ITraderManager traderManager;
        private int breakEven;
        /// <summary>
        /// Holds -1 after ResetPanel while no connection is bound; SetConnection compares against
        /// it to skip rebinding the same id.
        /// </summary>
        private int connectionId;
        /// <summary>
        /// Stays null until the first feed update arrives; the order tasks read the symbol from it.
        /// </summary>
        private FeedInfo feedInfo;
        private double lots;
        /// <summary>
        /// Set only by OnMarketInfoUpdated; the four Changed methods read its ModeStopLevel to
        /// validate distances.
        /// </summary>
        private TraderMarketInfo marketInfo;
        private int stopLoss;
        /// <summary>
        /// Starts at five decimals and is rebuilt from the market's digit count, e.g. ModeDigits 3
        /// gives "F3", so the bid and ask on the buttons show three decimals.
        /// </summary>
        private string priceFormat = "F5";
        private string strategyName;
        private int takeProfit;
        private ITraderActions traderActions;
        private int trailingStop;
        private ITraderOrderPanel orderPanel;
        #endregion

        #region Constructor
        public OrderPanelPresenter(ITraderManager traderManager, IEventAggregator eventAggregator)
        {
            if (traderManager == null)
            {
                throw new ArgumentNullException("traderManager");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            this.traderManager = traderManager;
            this.eventAggregator = eventAggregator;
            traderActions = null;
        }
        #endregion

        #region IOrderPanelPresenter
        /// <summary>
        /// The view is stored before ResetPanel runs because ResetPanel writes to it, so the panel
        /// starts cleared and disabled before any connection event can arrive.
        /// </summary>
        public void SetView(ITraderOrderPanel orderPanel)
        {
            this.orderPanel = orderPanel;
            ResetPanel();
            eventAggregator.ActiveConnectionChanged += OnActiveConnectionChanged;
            eventAggregator.TraderConnectionOpened += OnTraderConnectionOpened;
            eventAggregator.TraderConnectionClosing += OnTraderConnectionClosing;
        }
        
        public void SetStrategyName(string name)
        {
            strategyName = name;
        }
        
        public void LotsValueChanged(double value)
        {
            lots = value;
        }
        
        public void StopLossChanged(int value)
        {
            // A positive distance below the stop level is rejected, e.g. with a stop level of 10,
            // an input of 5 shows the error and stores 0. An input of 0, or of 10 or more, is
            // stored and clears the error, so 0 also means no stop.
            if (value > 0 && value < marketInfo.ModeStopLevel)
            {
                orderPanel.StopLossErrorText = string.Format("Minimum {0}", marketInfo.ModeStopLevel.ToString("N"));
                stopLoss = 0;
                return;
            }
            
            stopLoss = value;
            orderPanel.StopLossErrorText = string.Empty;
        }
        
        public void TakeProfitChanged(int value)
        {
            // Same rule as StopLossChanged: a positive value under the stop level shows an error
            // and stores 0.
            if (value > 0 && value < marketInfo.ModeStopLevel)
            {
                orderPanel.TakeProfitErrorText = string.Format("Minimum {0}", marketInfo.ModeStopLevel.ToString("N"));
                takeProfit = 0;
                return;
            }
            
            takeProfit = value;
            orderPanel.TakeProfitErrorText = string.Empty;
        }
        
        public void BreakEvenChanged(int value)
        {
            // Same stop-level rule, applied to the break-even distance.
            if (value > 0 && value < marketInfo.ModeStopLevel)
            {
                orderPanel.BreakEvenErrorText = string.Format("Minimum {0}", marketInfo.ModeStopLevel.ToString("N"));
                breakEven = 0;
                return;
            }
            
            breakEven = value;
            orderPanel.BreakEvenErrorText = string.Empty;
        }
        
        public void TrailingStopChanged(int value)
        {
            // Same stop-level rule, applied to the trailing-stop distance.
            if (value > 0 && value < marketInfo.ModeStopLevel)
            {
                orderPanel.TrailingStopErrorText = string.Format("Minimum {0}", marketInfo.ModeStopLevel.ToString("N"));
                trailingStop = 0;
                return;
            }
            
            trailingStop = value;
            orderPanel.TrailingStopErrorText = string.Empty;
        }
        
        public void SellClicked()
        {
            // Orders run on a worker task so the UI thread is not blocked by the broker call; the
            // fields read there are those current when the task runs, not when the button was
            // clicked. A task's failure is published, so the user sees it in the output log.
            Task.Factory.StartNew(new Action(SellTask)).ContinueWith(PublishTaskFault, TaskContinuationOptions.OnlyOnFaulted);
        }
        
        public void BuyClicked()
        {
            // Runs like SellClicked: the order goes out on a worker task, and only a fault is
            // published.
            Task.Factory.StartNew(new Action(BuyTask)).ContinueWith(PublishTaskFault, TaskContinuationOptions.OnlyOnFaulted);
        }
        
        public void CloseClicked()
        {
            Task.Factory.StartNew(new Action(ClosePositionTask)).ContinueWith(PublishTaskFault, TaskContinuationOptions.OnlyOnFaulted);
        }
        
        public void ModifyClicked()
        {
            Task.Factory.StartNew(new Action(ModifyPositionTask)).ContinueWith(PublishTaskFault, TaskContinuationOptions.OnlyOnFaulted);
        }
        
        /// <summary>
        /// Undoes the aggregator subscriptions from SetView and the trader-action subscriptions
        /// from SetConnection before releasing the view.
        /// </summary>
        public void CloseControl()
        {
            eventAggregator.ActiveConnectionChanged -= OnActiveConnectionChanged;
            eventAggregator.TraderConnectionOpened -= OnTraderConnectionOpened;
            eventAggregator.TraderConnectionClosing -= OnTraderConnectionClosing;
            if (traderActions != null)
            {
                traderActions.MarketInfoUpdated -= OnMarketInfoUpdated;
                traderActions.FeedInfoUpdated -= OnFeedInfoUpdated;
            }
            
            orderPanel = null;
        }
        #endregion

        #region Connection
        /// <summary>
        /// A closing event for this strategy only clears the panel and detaches from the trader
        /// actions; unlike open or change, it binds no new connection.
        /// </summary>
        private void OnTraderConnectionClosing(object sender, TraderConnectionEventArgs e)
        {
            if (e.StrategyName != strategyName)
            {
                return;
            }
            
            // An id of -1 carries no connection, so such events leave the panel as it is.
            if (e.ConnectionId == -1)
            {
                return;
            }
            
            ResetPanel();
        }
        
        private void OnTraderConnectionOpened(object sender, TraderConnectionEventArgs e)
        {
            if (e.StrategyName != strategyName)
            {
                return;
            }
            
            if (e.ConnectionId == -1)
            {
                return;
            }
            
            // ResetPanel sets connectionId to -1 and detaches the old handlers first, so
            // SetConnection's same-id check cannot skip the bind, and handlers are not attached
            // twice.
            ResetPanel();
            SetConnection(e.ConnectionId);
        }
        
        private void OnActiveConnectionChanged(object sender, TraderConnectionEventArgs e)
        {
            if (e.StrategyName != strategyName)
            {
                return;
            }
            
            if (e.ConnectionId == -1)
            {
                return;
            }
            
            ResetPanel();
            SetConnection(e.ConnectionId);
        }
        #endregion

        #region FeedInfoUpdated
        /// <summary>
        /// Keeps the latest feed for the order tasks and refreshes the symbol line and the buy and
        /// sell captions.
        /// </summary>
        private void OnFeedInfoUpdated(object sender, FeedInfoUpdateEventArgs e)
        {
            feedInfo = e.FeedInfo;
            orderPanel.Symbol = string.Format("{0} {1}, {2} ", feedInfo.Symbol, feedInfo.Period, feedInfo.Time.ToString("HH:mm:ss"));
            orderPanel.BuyText = string.Format("Buy at {0}", feedInfo.Ask.ToString(priceFormat));
            orderPanel.SellText = string.Format("Sell at {0}", feedInfo.Bid.ToString(priceFormat));
            PosDirection direction = feedInfo.PositionDirection;
            // Close and Modify are enabled only while the feed reports a long or short position;
            // any other direction disables both.
            if (direction != PosDirection.Long && direction != PosDirection.Short)
            {
                orderPanel.CloseEnabled = false;
                orderPanel.ModifyEnabled = false;
                return;
            }
            
            orderPanel.ModifyEnabled = true;
            orderPanel.CloseEnabled = true;
        }
        #endregion

        #region MarketInfoUpdated
        /// <summary>
        /// Besides updating the price format, it passes the minimum, step and maximum lot size to
        /// the panel's lots input.
        /// </summary>
        private void OnMarketInfoUpdated(object sender, MarketInfoUpdateEventArgs e)
        {
            marketInfo = e.MarketInfo;
            priceFormat = string.Format("F{0}", marketInfo.ModeDigits);
            orderPanel.SetLots(marketInfo.ModeMinLot, marketInfo.ModeLotStep, marketInfo.ModeMaxLot);
        }
        #endregion

        #region Auxiliaries
        /// <summary>
        /// Enables the entry inputs but not Close or Modify, which wait for a feed showing an open
        /// position.
        /// </summary>
        private void SetConnection(int id)
        {
            if (connectionId == id)
            {
                return;
            }
            
            connectionId = id;
            orderPanel.BuyEnabled = true;
            orderPanel.SellEnabled = true;
            orderPanel.StopLossEnabled = true;
            orderPanel.TakeProfitEnabled = true;
            orderPanel.BreakEvenEnabled = true;
            orderPanel.TrailingStopEnabled = true;
            orderPanel.LotsEnabled = true;
            traderActions = traderManager.GetTraderActions(connectionId);
            traderActions.MarketInfoUpdated += OnMarketInfoUpdated;
            traderActions.FeedInfoUpdated += OnFeedInfoUpdated;
            // The handlers are attached before this request, so the market-info reply reaches
            // OnMarketInfoUpdated.
            traderActions.RequestMarketInfo();
        }
        
        /// <summary>
        /// Returns every caption and error text to its default and disables all controls. The
        /// traderActions reference is kept, but its handlers are detached, so no further updates
        /// reach the panel.
        /// </summary>
        private void ResetPanel()
        {
            connectionId = -1;
            orderPanel.Symbol = "Symbol";
            orderPanel.BuyText = "Buy";
            orderPanel.SellText = "Sell";
            orderPanel.StopLossErrorText = string.Empty;
            orderPanel.TakeProfitErrorText = string.Empty;
            orderPanel.BreakEvenErrorText = string.Empty;
            orderPanel.TrailingStopErrorText = string.Empty;
            orderPanel.BuyEnabled = false;
            orderPanel.SellEnabled = false;
            orderPanel.ModifyEnabled = false;
            orderPanel.CloseEnabled = false;
            orderPanel.LotsEnabled = false;
            orderPanel.StopLossEnabled = false;
            orderPanel.TakeProfitEnabled = false;
            orderPanel.BreakEvenEnabled = false;
            orderPanel.TrailingStopEnabled = false;
            if (traderActions == null)
            {
                return;
            }
            
            traderActions.MarketInfoUpdated -= OnMarketInfoUpdated;
            traderActions.FeedInfoUpdated -= OnFeedInfoUpdated;
        }
        #endregion

        #region BackgroundTasks
        private void SellTask()
        {
            // feedInfo is null until the first feed update, so no order goes out before there is
            // a price. The values sent are whatever the last Changed call stored, with rejected
            // distances already set to 0.
            if (feedInfo == null)
                return;
            traderActions.PlaceOrder(feedInfo.Symbol, OrderDirection.Sell, lots, stopLoss, takeProfit, breakEven, trailingStop);
        }
        
        private void BuyTask()
        {
            if (feedInfo == null)
                return;
            traderActions.PlaceOrder(feedInfo.Symbol, OrderDirection.Buy, lots, stopLoss, takeProfit, breakEven, trailingStop);
        }
        
        /// <summary>
        /// Closes the position on the symbol of the most recent feed update.
        /// </summary>
        private void ClosePositionTask()
        {
            traderActions.ClosePosition(feedInfo.Symbol);
        }
        
        private void ModifyPositionTask()
        {
            // Sends the current distances; any distance rejected by its Changed method goes out as
            // 0.
            traderActions.ModifyPosition(feedInfo.Symbol, stopLoss, takeProfit, breakEven, trailingStop);
        }

        private void PublishTaskFault(Task task)
        {
            // Runs only for faulted tasks, so task.Exception is set. The exception thrown inside
            // the action is unwrapped from the AggregateException and published with the strategy
            // name and connection id.
            ExceptionManager.Publish(task.Exception.InnerException, this, strategyName, connectionId);
        }
        #endregion
    }
}
