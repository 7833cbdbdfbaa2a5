using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Automatic Trader Presenter
    /// </summary>
    public class AutoTraderPresenter : IAutoTraderPresenter
    {
        #region Private fields

        private readonly IEventAggregator ieventAggregator;
        private readonly IPageFactory ipageFactory;
        private readonly IStrategyHolder istrategyHolder;
        private readonly IStrategyManager istrategyManager;
        private readonly ITraderManager itraderManager;
        private readonly IBacktestManager ibacktestManager;
        private readonly IWebService iwebService;

        private int activeConnectionId;
        private IStrategy istrategy;
        private StrategyTradeSettings strategyTradeSettings;
        private IAutoTraderPage iautoTraderPage;

        #endregion Private fields

        #region AutoTraderPresenter construction

        /// <summary>
        /// AutoTraderPresenter constructor.
        /// </summary>
        /// <param name="eventAggregator">Event Aggregator.</param>
        /// <param name="pageFactory">Page Factory.</param>
        /// <param name="strategyHolder">Strategy Holder.</param>
        /// <param name="strategyManager">Strategy Manager.</param>
        /// <param name="traderManager">Trader Manager.</param>
        /// <param name="journalService">Journal Service.</param>
        /// <param name="backtestManager">Backtest manager.</param>
        /// <param name="webService">Web Service.</param>
        public AutoTraderPresenter(IEventAggregator eventAggregator, IPageFactory pageFactory, IStrategyHolder strategyHolder,
            IStrategyManager strategyManager, ITraderManager traderManager, IJournalService journalService, IBacktestManager backtestManager, IWebService webService)
        {
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (pageFactory == null) throw new ArgumentNullException("pageFactory");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (strategyManager == null) throw new ArgumentNullException("strategyManager");
            if (traderManager == null) throw new ArgumentNullException("traderManager");
            if (journalService == null) throw new ArgumentNullException("journalService");
            if (backtestManager == null) throw new ArgumentNullException("backtestManager");
            if (webService == null) throw new ArgumentNullException("webService");

            ieventAggregator = eventAggregator;
            ipageFactory = pageFactory;
            istrategyHolder = strategyHolder;
            istrategyManager = strategyManager;
            itraderManager = traderManager;
            ibacktestManager = backtestManager;
            iwebService = webService;

            // The value -1 means that no connection is selected. Several methods test for this
            // value before acting on the active connection.
            activeConnectionId = -1;
        }

        /// <summary>
        /// Sets the view of the presenter.
        /// </summary>
        /// <param name="autoTraderPage">Autotrader Page.</param>
        /// <param name="pageDto">Page Dto.</param>
        public void SetView(IAutoTraderPage autoTraderPage, object pageDto)
        {
            string strategyName = string.Empty;
            try
            {
                if (autoTraderPage == null) throw new ArgumentNullException("autoTraderPage");

                iautoTraderPage = autoTraderPage;

                // Initialize the strategy
                strategyName = pageDto.ToString();
                // Before the page is built, the strategy is marked as not calculated and builder
                // mode is turned off for it. View_Closing switches builder mode back on.
                ibacktestManager.OnStrategyNotCalculated(new StrategyCalculatedEventArgs(strategyName));
                istrategyHolder.SetStrategyBuilderMode(strategyName, false);
                istrategy = istrategyHolder.GetStrategy(strategyName);

                // Initialize the view parameters
                iautoTraderPage.IsReportChanges = false;
                iautoTraderPage.SideBarEnabled = true;
                iautoTraderPage.StrategyName = strategyName;
                iautoTraderPage.SetStrategyLayout(istrategy);
                iautoTraderPage.IsReportChanges = true;

                // Wire up event handlers.
                ieventAggregator.TraderConnectionsClosing += OnTraderConnectionsClosing;
                ieventAggregator.StrategyRenamed += OnStrategyRenamed;
                ieventAggregator.TraderConnectionOpened += OnTraderConnectionOpened;
                ieventAggregator.AutoStartCompleted += OnAutoStartStopCompleted;
                ieventAggregator.StartTradeAllClicked += OnStartTradeAllClicked;
                ieventAggregator.StopTradeAllClicked += OnStopTradeAllClicked;
                ieventAggregator.TraderConnectionConnected += OnTraderConnectionConnected;
                istrategyHolder.DocStatusChanged += OnDocStatusChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this,
                    autoTraderPage, pageDto, strategyName);
                throw;
            }
        }

        #endregion AutoTraderPresenter construction

        #region Page Events

        /// <summary>
        /// View Load event.
        /// </summary>
        public void View_Load()
        {
            try
            {
                ViewAddConnections();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called by the view when it receives an Enter event.
        /// </summary>
        public void View_Enter()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called by the view when it receives a Leave event.
        /// </summary>
        public void View_Leave()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called by the view when it is closing.
        /// </summary>
        public void View_Closing()
        {
            IEnumerator<int> enumerator = null;
            int connectionId = 0;
            try
            {
                // Builder mode is switched back on before any handler is removed. SetView switched
                // it off for the same strategy name, so the two calls are paired.
                istrategyHolder.SetStrategyBuilderMode(istrategy.StrategyName, true);

                // The connection list is taken under the current strategy name. A rename updates
                // istrategy first in OnStrategyRenamed, so the name used here matches the one the
                // traders carry.
                enumerator = ((IEnumerable<int>)itraderManager.GetConnections(istrategy.StrategyName)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        connectionId = enumerator.Current;

                        // Unwire the trader events that were wired in.
                        // Also needed to avoid memory leaks.
                        ITraderActions threadedTrader = itraderManager.GetTraderActions(connectionId);
                        threadedTrader.ConnectionUpdated -= OnTraderConnectionUpdated;
                        // The presenter holds two handler sets per connection: record, status and
                        // trade strip handlers on every connection of the strategy, and feed,
                        // market and account handlers on the active one only. Both sets are
                        // removed here so that no trader keeps this presenter alive after the page
                        // closes.
                        threadedTrader.ConnectionStatusUpdated -= OnTraderConnectionStatusUpdated;
                        threadedTrader.TradeStripUpdated -= OnTraderTradeStripUpdated;

                        removeTraderEventHandlers(connectionId);
                    }
                }
                finally
                {
                    if (enumerator != null) enumerator.Dispose();
                }

                // Unwire event handlers.
                ieventAggregator.TraderConnectionsClosing -= OnTraderConnectionsClosing;
                ieventAggregator.StrategyRenamed -= OnStrategyRenamed;
                ieventAggregator.TraderConnectionOpened -= OnTraderConnectionOpened;
                ieventAggregator.AutoStartCompleted -= OnAutoStartStopCompleted;
                ieventAggregator.StartTradeAllClicked -= OnStartTradeAllClicked;
                ieventAggregator.StopTradeAllClicked -= OnStopTradeAllClicked;
                ieventAggregator.TraderConnectionConnected -= OnTraderConnectionConnected;
                istrategyHolder.DocStatusChanged -= OnDocStatusChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, enumerator, connectionId);
                throw;
            }
        }

        #endregion Page Events

        #region IAutoTrader Members

        /// <summary>
        /// Called when the user clicks the Connection Help button.
        /// </summary>
        public void ConnectionHelp_Click()
        {
            try
            {
                iwebService.GoToWebTag("connecting_mt4_chart");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the user clicks the AddConnection button.
        /// </summary>
        public void AddConnection()
        {
            int connectionId = 0;
            try
            {
                if (!validateConnectionId(iautoTraderPage.ConnectionId))
                    return;

                // Add the new connection.
                connectionId = int.Parse(iautoTraderPage.ConnectionId);
                AddConnection(connectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Called when the user inputs a new connection Id.
        /// </summary>
        /// <param name="text">Input connectiond Id.</param>
        public void ConnectionID_TextChanged(string text)
        {
            try
            {
                validateConnectionId(text);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, text);
                throw;
            }
        }

        /// <summary>
        /// Called when the user clicks the CloseConnection button.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                CloseConnection(activeConnectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the user selects a different connection.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        public void ActiveRecordChanged(int connectionId)
        {
            IEnumerator<int> enumerator = null;
            int enumereratorConnectionId = 0;
            try
            {
                // A negative id means that nothing is selected. The side panels are cleared and
                // the previous subscriptions are left untouched.
                if (connectionId < 0)
                {
                    // Disable all buttons.
                    setToZero();
                    return;
                }

                // Unwire the old active connection events that were wired in
                // when it was set to the active viewable connection.
                if (itraderManager.ContainsId(activeConnectionId))
                    removeTraderEventHandlers(activeConnectionId);

                // The field is set before the loop so that exactly one trader of this strategy
                // ends up with IsConnection Active set, and that one is the new selection.
                activeConnectionId = connectionId;

                // Set connection states.
                enumerator = ((IEnumerable<int>)itraderManager.GetConnections(istrategy.StrategyName)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        enumereratorConnectionId = enumerator.Current;
                        itraderManager.GetTraderActions(enumereratorConnectionId).IsConnectionActive =
                            (activeConnectionId == enumereratorConnectionId);
                    }
                }
                finally
                {
                    if (enumerator != null) enumerator.Dispose();
                }

                // Wire up the new active connection events.
                SubscribeToTraderEvents(activeConnectionId);

                ieventAggregator.OnActiveConnectionChanged(
                    new TraderConnectionEventArgs(istrategy.StrategyName, connectionId));

                // The market and account requests come after the subscription, so the replies
                // reach the handlers that were just attached. Each request quietly does nothing
                // while activeConnectionId is -1 or no longer registered.
                RequestMarketInfo();
                RequestAccountInfo();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, enumerator, enumereratorConnectionId);
                throw;
            }
        }

        /// <summary>
        /// Called when the user clicks the StrategyZoomIn button.
        /// </summary>
        public void StrategyZoomInClicked()
        {
            SlotSize slotSize = SlotSize.Small;
            try
            {
                slotSize = iautoTraderPage.SlotSize;
                // Zooming in steps Small to Medium to Large, and Large stays Large. The page is
                // rebuilt only when the size really changes, so a click at the limit costs
                // nothing.
                if (slotSize == SlotSize.Small) slotSize = SlotSize.Medium;
                else if (slotSize == SlotSize.Medium) slotSize = SlotSize.Large;
                    
                // On slot size change.
                if (iautoTraderPage.SlotSize != slotSize)
                {
                    iautoTraderPage.SlotSize = slotSize;
                    iautoTraderPage.RebuildStrategyControls(istrategy);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, slotSize);
                throw;
            }
        }

        /// <summary>
        /// Called when the user clicks the StrategyZoomOut button.
        /// </summary>
        public void StrategyZoomOutClicked()
        {
            SlotSize slotSize = SlotSize.Small;
            try
            {
                slotSize = iautoTraderPage.SlotSize;
                // Zooming out steps Large to Medium to Small, and Small stays Small. As with
                // zooming in, the rebuild is skipped when the size does not change.
                if (slotSize == SlotSize.Large) slotSize = SlotSize.Medium;
                else if (slotSize == SlotSize.Medium) slotSize = SlotSize.Small;

                // On slot size change.
                if (iautoTraderPage.SlotSize != slotSize)
                {
                    iautoTraderPage.SlotSize = slotSize;
                    iautoTraderPage.RebuildStrategyControls(istrategy);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, slotSize);
                throw;
            }
        }

        /// <summary>
        /// Called when the user changes the strategy description.
        /// </summary>
        /// <param name="strategyDescription">Strategy Description.</param>
        public void StrategyDescriptionChanged(string strategyDescription)
        {
            try
            {
                istrategy.Description = strategyDescription;
                setStrategy();
                setIsDirtyStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategyDescription);
                throw;
            }
        }

        /// <summary>
        /// Get Market Info.
        /// </summary>
        public void RequestMarketInfo()
        {
            try
            {
                if (activeConnectionId == -1) return;
                if (!itraderManager.Connections.Contains(activeConnectionId)) return;

                itraderManager.GetTraderActions(activeConnectionId).RequestMarketInfo();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Get Account Info.
        /// </summary>
        public void RequestAccountInfo()
        {
            try
            {
                if (activeConnectionId == -1) return;
                if (!itraderManager.Connections.Contains(activeConnectionId)) return;

                itraderManager.GetTraderActions(activeConnectionId).RequestAccountInfo();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Requests a connection to start or stop trading automatically.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        public void StartStopTradeClicked(int connectionId)
        {
            ITraderActions threadedTrader = null;
            try
            {
                threadedTrader = itraderManager.GetTraderActions(connectionId);
                if (threadedTrader.IsTrading) threadedTrader.RequestStopTrade();
                else threadedTrader.RequestStartTrade();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, threadedTrader);
                throw;
            }
        }

        /// <summary>
        /// Called when the users wants to nagivate to the Trade Settings page.
        /// </summary>
        public void NavigateTraderSettings()
        {
            try
            {
                ipageFactory.NavigateToPage("Trade Settings", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the users wants to nagivate to the Auto Start page.
        /// </summary>
        public void NavigateAutoStartPage()
        {
            try
            {
                ipageFactory.NavigateToPage("Auto Start", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the user clicks the settings button.
        /// </summary>
        public void BtnSettings_Clicked()
        {
            try
            {
                // Save the settings for reverting back if the user cancels.
                iautoTraderPage.IsReportChanges = false;
                // The settings are copied out before the dialog opens, because Cancel writes this
                // stored copy back and Accept compares against it. Change reports are suppressed
                // while the dialog is filled, so that filling it in is not treated as a user edit.
                strategyTradeSettings = istrategy.GetTradeSettings();
                iautoTraderPage.SetTradeSettings(strategyTradeSettings);
                iautoTraderPage.ShowTradeSettingsDialog();
                iautoTraderPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Raised when the user clicks the Accept button in the trade settings dialog.
        /// </summary>
        /// <param name="tradeSettings">The new Trade Settings.</param>
        public void StrategyTradeSettings_AcceptClicked(StrategyTradeSettings tradeSettings)
        {
            try
            {
                iautoTraderPage.CloseTradeSettingsDialog();
                // When the accepted settings equal the saved copy, nothing is applied. This avoids
                // rebuilding every connection and marking the strategy dirty for no change.
                if (tradeSettings.IsEqual(strategyTradeSettings)) return;

                // Apply the new trade settings.
                istrategy.SetTradeSettings(tradeSettings);
                istrategyHolder.SetStrategy(istrategy);
                // Every connection of the strategy is closed and reopened so that it picks up the
                // new settings. This step stops live feeds, so it must run only after the settings
                // are stored in the holder, where AddConnection reads the strategy from.
                UpdateConnectionSettings();
                setIsDirtyStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, tradeSettings);
                throw;
            }
        }

        /// <summary>
        /// Raised when the user clicks the Cancel button in the trade settings dialog.
        /// </summary>
        public void StrategyTradeSettings_CancelClicked()
        {
            try
            {
                iautoTraderPage.CloseTradeSettingsDialog();

                // Revert to the old settings.
                istrategy.SetTradeSettings(strategyTradeSettings);
                istrategyHolder.SetStrategy(istrategy);
                setIsDirtyStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Raised when the user clicks the Reset button in the trade settings dialog.
        /// </summary>
        public void StrategyTradeSettings_ResetClicked()
        {
            StrategyTradeSettings ts = null;
            try
            {
                ts = istrategyManager.GetNewStrategy().GetTradeSettings();
                iautoTraderPage.IsReportChanges = false;
                // The reset values come from a fresh default strategy and are shown only in the
                // dialog. They reach the strategy only if the user then clicks Accept.
                iautoTraderPage.SetTradeSettings(ts);
                iautoTraderPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, ts);
                throw;
            }
        }

        #endregion IAutoTrader Members

        #region Private methods

        /// <summary>
        /// Updates the connection settings if a new strategy asset symbol is mentioned.
        /// </summary>
        private void UpdateConnectionSettings()
        {
            int[] connections = null;
            int i = 0;
            int connectionId = 0;
            try
            {
                connections = itraderManager.GetConnections(istrategy.StrategyName);
                // The loop calls CloseConnection and then AddConnection for each id from the array
                // taken at the start. Closing changes the manager's list, which is why a snapshot
                // array is iterated rather than the live collection.
                if (connections.Length == 0) return;

                for (i = 0; i < connections.Length; i++)
                {
                    connectionId = connections[i];
                    // Recreate the connection to add the new strategy symbol.
                    CloseConnection(connectionId);
                    AddConnection(connectionId);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex,
                    this, connections, i, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Adds a new connection to us.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        private void AddConnection(int connectionId)
        {
            try
            {
                // A duplicate id is ignored here. The id is only parsed after ValidateId accepts
                // the text, so this check is the only guard against adding the same id twice.
                if (itraderManager.Connections.Contains(connectionId))
                    return;

                // Add the new trading connection.
                ITraderActions threadedTrader = itraderManager.AddConnection(connectionId);
                threadedTrader.StrategyName = istrategy.StrategyName;
                // The strategy is fetched again from the holder rather than passing istrategy
                // directly, so the trader gets whatever the holder stores under this name.
                threadedTrader.Strategy = istrategyHolder.GetStrategy(istrategy.StrategyName);
                // Raising the opened event is what adds the record to the view:
                // OnTraderConnectionOpened on this presenter calls addConnectionToView. It has to
                // come before SetActiveConnection so that the record exists when it is selected.
                ieventAggregator.OnTraderConnectionOpened(
                    new TraderConnectionEventArgs(istrategy.StrategyName, connectionId));

                iautoTraderPage.SetActiveConnection(connectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Handles closing of the connection and disposal of the resources.
        /// </summary>
        /// <param name="connectionId">Connection Id</param>
        private void CloseConnection(int connectionId)
        {
            TraderConnectionEventArgs eventArgs = null;

            try
            {
                // A negative connectionId, as passed when no connection is selected, closes
                // nothing.
                if (connectionId < 0) return;
                if (!itraderManager.Connections.Contains(connectionId)) return;

                eventArgs = new TraderConnectionEventArgs(istrategy.StrategyName, connectionId);
                // The closing event is raised while the trader is still registered, so that
                // listeners can still look it up by id. The closed event is raised only after the
                // trader is removed from the manager.
                ieventAggregator.OnTraderConnectionClosing(eventArgs);

                // Un-wire the trader events that were wired in.
                // Needed to prevent memory leaks.
                removeTraderEventHandlers(connectionId);

                // Destroy the connection.
                ITraderActions threadedTrader = itraderManager.GetTraderActions(connectionId);
                // Both handler sets are removed before the connection is removed, because
                // GetTraderActions can no longer find the trader once RemoveConnection has run.
                threadedTrader.ConnectionUpdated -= OnTraderConnectionUpdated;
                threadedTrader.ConnectionStatusUpdated -= OnTraderConnectionStatusUpdated;
                threadedTrader.TradeStripUpdated -= OnTraderTradeStripUpdated;
                threadedTrader.DeinitDataFeed();
                itraderManager.RemoveConnection(connectionId);

                // Delete the record from the view.
                ieventAggregator.OnTraderConnectionClosed(eventArgs);
                iautoTraderPage.RemoveConnectionRecord(connectionId);

                // Reset the other controls.
                if (itraderManager.GetConnections(istrategy.StrategyName).Length == 0)
                    iautoTraderPage.EnableBuilderMode();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, eventArgs);
                throw;
            }
        }

        /// <summary>
        /// Fills the page with the connections the manager already holds for this strategy, for
        /// example ones opened before this page was created. Ids the page already shows are
        /// skipped, so a repeated load does not subscribe the same handlers twice.
        /// </summary>
        private void ViewAddConnections()
        {
            int active = -1;
            int[] connectionIds = null;
            int i = 0, connectionId = 0;
            ITraderActions threadedTrader = null;
            ConnectionRecordDto connectionRecordDto = null;
            try
            {
                active = -1;
                connectionIds = itraderManager.GetConnections(istrategy.StrategyName);
                if (connectionIds.Length == 0) return;

                for (i = 0; i < connectionIds.Length; i++)
                {
                    connectionId = connectionIds[i];
                    if (!iautoTraderPage.GetConnections().Contains(connectionId))
                    {
                        threadedTrader = itraderManager.GetTraderActions(connectionId);
                        // When several traders report being active, the last one in the array
                        // wins. If none is active, -1 is passed on, which selects nothing.
                        if (threadedTrader.IsConnectionActive) active = connectionId;

                        // Create a new connection record from the id.
                        connectionRecordDto = getConnectionRecord(connectionId);

                        // Add the new connection record to us.
                        iautoTraderPage.AddConnectionRecord(connectionRecordDto);
                        // Each record is added and then updated with the trader's current data, so
                        // the record starts with live values rather than blank fields.
                        iautoTraderPage.UpdateConnectionRecord(connectionRecordDto);
                        iautoTraderPage.UpdateTradeStrip(connectionId,
                            threadedTrader.Data.IsConnected, threadedTrader.IsTrading);

                        // Wire up the new connection that we just created.
                        threadedTrader.ConnectionUpdated += OnTraderConnectionUpdated;
                        threadedTrader.ConnectionStatusUpdated += OnTraderConnectionStatusUpdated;
                        threadedTrader.TradeStripUpdated += OnTraderTradeStripUpdated;
                    }
                }

                iautoTraderPage.SetActiveConnection(active);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex,
                    this, active, connectionIds, i, connectionId,
                    threadedTrader, connectionRecordDto);
                throw;
            }
        }

        /// <summary>
        /// Returns a connection record dto for the given connectionId.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        /// <returns>Connection Record Dto</returns>
        private ConnectionRecordDto getConnectionRecord(int connectionId)
        {
            ITraderActions threadedTrader = null;
            try
            {
                threadedTrader = itraderManager.GetTraderActions(connectionId);
                return new ConnectionRecordDto
                {
                    ConnectionId = connectionId,
                    IsConnected = threadedTrader.Data.IsConnected,
                    IsTrading = threadedTrader.IsTrading,
                    Symbol = threadedTrader.Data.Symbol,
                    Period = threadedTrader.Data.Period,
                    Equity = threadedTrader.Data.AccountEquity,
                    Ask = threadedTrader.Data.Ask,
                    Bid = threadedTrader.Data.Bid,
                    UpdatedAt = threadedTrader.Data.ServerTime,
                    PositionDir = threadedTrader.Data.PositionDirection,
                    PositionLots = threadedTrader.Data.PositionLots,
                    PositionPrice = threadedTrader.Data.PositionOpenPrice,
                    PositionSL = threadedTrader.Data.PositionStopLoss,
                    PositionTP = threadedTrader.Data.PositionTakeProfit,
                    PositionProfit = threadedTrader.Data.PositionProfit
                };
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, threadedTrader);
                throw;
            }
        }

        /// <summary>
        /// Sets the control panel values to zero.
        /// </summary>
        private void setToZero()
        {
            FeedInfo feedInfo = default(FeedInfo);
            try
            {
                feedInfo = new FeedInfo();
                iautoTraderPage.UpdateFeedInfo(feedInfo);
                iautoTraderPage.UpdateAccountInfo(null);
                iautoTraderPage.UpdateMarketInfo(null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, feedInfo);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to events raised by the underlying trader object,
        /// that we need to update the view with trade info.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        private void SubscribeToTraderEvents(int connectionId)
        {
            try
            {
                ITraderActions threadedTrader = itraderManager.GetTraderActions(connectionId);
                threadedTrader.FeedInfoUpdated += OnFeedInfoUpdated;
                threadedTrader.MarketInfoUpdated += OnMarketInfoUpdated;
                threadedTrader.AccountInfoUpdated += OnAccountInfoUpdated;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes events raised by the underlying trader object.
        /// Needs to be done to prevent memory leaks.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        private void removeTraderEventHandlers(int connectionId)
        {
            try
            {
                ITraderActions threadedTrader = itraderManager.GetTraderActions(connectionId);
                threadedTrader.FeedInfoUpdated -= OnFeedInfoUpdated;
                threadedTrader.MarketInfoUpdated -= OnMarketInfoUpdated;
                threadedTrader.AccountInfoUpdated -= OnAccountInfoUpdated;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId);
                throw;
            }
        }

        #endregion Private methods

        #region Event subscriptions

        /// <summary>
        /// Fired whenever TraderManager adds a new connection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderConnectionOpened(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                // The aggregator is shared by all open pages, so each handler first checks the
                // strategy name and reacts only to its own strategy.
                if (istrategy.StrategyName != e.StrategyName) return;

                // The view check keeps a second Opened event for the same id from adding the
                // record and its handlers twice.
                if (iautoTraderPage.GetConnections().Contains(e.ConnectionId)) return;
                addConnectionToView(e.ConnectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever TraderManager completes a connection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderConnectionConnected(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                if (e.StrategyName != istrategy.StrategyName) return;
                // Only the connection shown in the side panels needs fresh market and account data
                // when it connects.
                if (e.ConnectionId != activeConnectionId) return;

                RequestMarketInfo();
                RequestAccountInfo();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired when AutoStartStop is completed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnAutoStartStopCompleted(object sender, EventArgs e)
        {
            try
            {
                // The first connection on the page is made active only when nothing is active yet.
                // An existing selection is never replaced here.
                if (activeConnectionId != -1) return;
                if (iautoTraderPage.GetConnections().Length == 0) return;

                // Set the recently added connection as the active
                activeConnectionId = iautoTraderPage.GetConnections()[0];
                iautoTraderPage.SetActiveConnection(activeConnectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Initializes the view when the connection is made.
        /// </summary>
        /// <param name="connectionId">Connection Id.</param>
        private void addConnectionToView(int connectionId)
        {
            ConnectionRecordDto connectionRecordDto = null;
            try
            {
                ITraderActions threadedTrader = itraderManager.GetTraderActions(connectionId);
                threadedTrader.ConnectionUpdated += OnTraderConnectionUpdated;
                threadedTrader.ConnectionStatusUpdated += OnTraderConnectionStatusUpdated;
                threadedTrader.TradeStripUpdated += OnTraderTradeStripUpdated;

                // Create a new connection record from the id.
                connectionRecordDto = new ConnectionRecordDto
                {
                    ConnectionId = connectionId
                };

                // Add the new connection record to us.
                iautoTraderPage.ClearConnectionId();
                iautoTraderPage.AddConnectionRecord(connectionRecordDto);
                iautoTraderPage.UpdateConnectionRecord(connectionRecordDto);
                iautoTraderPage.DisableBuilderMode();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, connectionRecordDto);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever TraderManager closes a connection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderConnectionsClosing(object sender, TraderConnectionsClosingEventArgs e)
        {
            int[] connectionIds = null;
            int i = 0, connectionId = 0;
            ITraderActions threadedTrader = null;
            try
            {
                // If this is the strategy that was closed.
                if (e.StrategyName != istrategy.StrategyName) return;

                connectionIds = itraderManager.GetConnections(istrategy.StrategyName);
                // The loop walks backwards over a snapshot array because CloseConnection removes
                // each entry from the manager while the loop runs. Trading is asked to stop before
                // the connection is torn down.
                for (i = connectionIds.Count() - 1; i >= 0; i--)
                {
                    connectionId = connectionIds[i];

                    // Destroy the trader.
                    threadedTrader = itraderManager.GetTraderActions(connectionIds[i]);

                    // Stop the trade if trading.
                    if (threadedTrader.IsTrading)
                        threadedTrader.RequestStopTrade();

                    CloseConnection(connectionId);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e,
                    connectionIds, i, connectionId, threadedTrader);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever TraderManager renames a strategy.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            string newStrategyName = null;
            IEnumerator<int> enumerator = null;
            int connectionId = 0;
            try
            {
                // If this is the view to rename.
                if (istrategy.StrategyName != e.OldName) return;
                newStrategyName = e.NewName;

                // istrategy is reloaded under the new name before the traders are updated, so
                // every later lookup by istrategy.StrategyName uses the new name.
                istrategy = istrategyHolder.GetStrategy(newStrategyName);
                iautoTraderPage.StrategyName = newStrategyName;

                // Update the traders to assign to a new strategy.
                enumerator = ((IEnumerable<int>)itraderManager.GetConnections(e.OldName)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        connectionId = enumerator.Current;
                        ITraderActions trader = itraderManager.GetTraderActions(connectionId);
                        trader.Strategy = istrategy;
                        trader.StrategyName = newStrategyName;
                    }
                }
                finally
                {
                    if (enumerator != null) enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, newStrategyName, enumerator, connectionId);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever TraderManager starts all trades.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnStartTradeAllClicked(object sender, EventArgs e)
        {
            int[] connectionIds = null;
            int i = 0, connectionId = 0;
            ITraderActions threadedTrader = null;
            try
            {
                connectionIds = itraderManager.GetConnections(istrategy.StrategyName);
                // Start is requested only for traders that are not already trading. A start
                // request is never sent twice to the same trader.
                for (i = 0; i < connectionIds.Length; i++)
                {
                    connectionId = connectionIds[i];
                    threadedTrader = itraderManager.GetTraderActions(connectionId);
                    if (!threadedTrader.IsTrading)
                        threadedTrader.RequestStartTrade();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e,
                    connectionIds, i, connectionId, threadedTrader);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever TraderManager stops all trades.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnStopTradeAllClicked(object sender, EventArgs e)
        {
            int[] connectionIds = null;
            int i = 0, connectionId = 0;
            ITraderActions threadedTrader = null;
            try
            {
                connectionIds = itraderManager.GetConnections(istrategy.StrategyName);
                // Stop is requested only for traders that are trading. Traders that are idle are
                // left alone.
                for (i = 0; i < connectionIds.Length; i++)
                {
                    connectionId = connectionIds[i];
                    threadedTrader = itraderManager.GetTraderActions(connectionId);
                    if (threadedTrader.IsTrading)
                        threadedTrader.RequestStopTrade();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e,
                    connectionIds, i, connectionId, threadedTrader);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever DocStatus is changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnDocStatusChanged(object sender, DocStatusChangedEventArgs e)
        {
            try
            {
                // The document status is copied rather than shared, so that the presenter's
                // strategy does not hold the same object as the sender.
                if (e.StrategyName == istrategy.StrategyName) istrategy.DocStatus = e.DocStatus.Clone();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever trading controls are updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderTradeStripUpdated(object sender, TradeStripEventArgs e)
        {
            try
            {
                iautoTraderPage.UpdateTradeStrip(e.ConnectionId, e.IsConnected, e.IsTrading);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever the 'Connection Record' is updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderConnectionUpdated(object sender, ConnectionUpdateEventArgs e)
        {
            try
            {
                iautoTraderPage.UpdateConnectionRecord(e.ConnectionRecordDto);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever the 'connection status' is updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnTraderConnectionStatusUpdated(object sender, ConnectionStatusUpdateEventArgs e)
        {
            try
            {
                iautoTraderPage.UpdateConnectionStatus(e.ConnectionId, e.Status);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever the 'Feed Info' is updted.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnFeedInfoUpdated(object sender, FeedInfoUpdateEventArgs e)
        {
            try
            {
                // If this is the view that has updated.
                if (e.ConnectionId == activeConnectionId)
                    iautoTraderPage.UpdateFeedInfo(e.FeedInfo);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever the 'Market Info' is updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnMarketInfoUpdated(object sender, MarketInfoUpdateEventArgs e)
        {
            TraderMarketInfo marketInfo = default(TraderMarketInfo);
            try
            {
                marketInfo = e.MarketInfo;
                // Unlike the feed handler, this one has no id check. It relies on only the active
                // connection being subscribed to market and account info.
                iautoTraderPage.UpdateMarketInfo(marketInfo.GetInfoPanelDto());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, marketInfo);
                throw;
            }
        }

        /// <summary>
        /// Fired whenever the 'Account Info' is updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnAccountInfoUpdated(object sender, AccountInfoUpdateEventArgs e)
        {
            TraderAccountInfo accountInfo = default(TraderAccountInfo);
            try
            {
                accountInfo = e.AccountInfo;
                iautoTraderPage.UpdateAccountInfo(accountInfo.GetInfoPanelDto());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, accountInfo);
                throw;
            }
        }

        #endregion Event subscriptions

        #region Business logic

        /// <summary>
        /// Sets the isDirty flag for the current strategy.
        /// </summary>
        private void setIsDirtyStatus()
        {
            try
            {
                istrategyHolder.SetIsDirtyStatus(istrategy.StrategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Stores the strategy in the strategy holder.
        /// </summary>
        private void setStrategy()
        {
            try
            {
                istrategyHolder.SetStrategy(istrategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Validates connection id.
        /// </summary>
        /// <param name="connectionIdStr">Input string with connection Id.</param>
        /// <returns>If it is valid.</returns>
        private bool validateConnectionId(string connectionIdStr)
        {
            ValidationResponce validationResponce = null;
            try
            {
                // Do not report empty strings.
                if (string.IsNullOrEmpty(connectionIdStr))
                {
                    iautoTraderPage.SetConnectionIdError(string.Empty);
                    return false;
                }

                // Validate the connection Id
                validationResponce = itraderManager.ValidateId(connectionIdStr);
                if (!validationResponce.IsValid)
                    iautoTraderPage.SetConnectionIdError(validationResponce.ErrorMessage);
                else
                    iautoTraderPage.SetConnectionIdValid();

                // The result of IsValid is returned unchanged. AddConnection parses the id with
                // int.Parse only after this returns true.
                return validationResponce.IsValid;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionIdStr, validationResponce);
                throw;
            }
        }

        #endregion
    }
}
