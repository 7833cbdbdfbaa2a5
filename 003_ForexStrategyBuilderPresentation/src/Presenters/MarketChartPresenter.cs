/*
 * Shows a live market chart for one strategy's active trader connection. SetView records the
 * strategy name and calls SetStrategyBuilderMode with false. View_Closing calls it with true and
 * removes the handlers that View_Load added. View_Load picks the strategy's first active
 * connection; if there is none it returns without subscribing, so the page never receives chart
 * updates. Chart-update events for that connection initialize the chart lazily and then redraw it,
 * passing a flag from IsChartDataChanged that compares the data set with values cached at the
 * previous redraw. Trade-all and connection-closing events are applied to every connection of the
 * strategy.
 */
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
    public class MarketChartPresenter : IMarketChartPresenter
    {
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly IEventAggregator eventAggregator;
        private readonly ITraderManager traderManager;

        /// <summary>
        /// Set only in View_Load; chart updates coming from any other connection are ignored.
        /// </summary>
        private int      activeConnectionId;
        /// <summary>
        /// Becomes true only when InitChart actually draws. It stays false while the data has fewer
        /// than 300 bars or the first slot has no components, so each update event tries again.
        /// </summary>
        private bool     isChartInitialized;

        // Данные для последней отрисовки с проверкой на обновление
        private int          lastBars;
        private DataPeriod   lastPeriod;
        private string       lastSymbol;
        /// <summary>
        /// Time of the newest bar at the last redraw.
        /// </summary>
        private DateTime     lastBarTime;
        /// <summary>
        /// Time of the bar ten places before the newest (index Bars - 11), so a change in history
        /// behind the last bar also counts as a change.
        /// </summary>
        private DateTime     checkBarTime;

        private string strategyName;
        private IMarketChartPage marketChartPage;

        public MarketChartPresenter(IProfileManager         profileManager,
                                    IStrategyHolder         strategyHolder,
                                    IEventAggregator        eventAggregator,
                                    ITraderManager          traderManager)
        {
            if (profileManager == null) throw new ArgumentNullException("profileManager");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (traderManager == null) throw new ArgumentNullException("traderManager");

            this.profileManager = profileManager;
            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            this.traderManager = traderManager;
        }

        public void SetView(IMarketChartPage marketChartPage, object pageDto)
        {
            try
            {
                if (marketChartPage == null) throw new ArgumentNullException("marketChartPage");

                this.marketChartPage = marketChartPage;
                strategyName = pageDto.ToString();

                // This call is paired with the call passing true in View_Closing, which uses the
                // name as it stands after any renames.
                strategyHolder.SetStrategyBuilderMode(strategyName, false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, marketChartPage, pageDto);
                throw;
            }
        }

        public void View_Load()
        {
            int connectionId = -1;
            int[] connections = null;
            int i = 0;
            int id = 0;
            ITraderActions traderActions = null;
            try
            {
                // -1 is the "no active connection found" marker tested after the loop.
                connectionId = -1;
                connections = traderManager.GetConnections(strategyName);
                for (i = 0; i < connections.Length; i++)
                {
                    id = connections[i];
                    traderActions = traderManager.GetTraderActions(id);
                    // The connections returned for the strategy are checked again by name and
                    // active state, and the first match wins; for example, with connections [4, 7]
                    // where only 7 is active, 7 is chosen.
                    if (traderActions.StrategyName == strategyName && traderActions.IsConnectionActive)
                    {
                        connectionId = id;
                        break;
                    }
                }

                // Without an active connection no handlers are subscribed, so the page stays empty
                // for the rest of its life.
                if (connectionId == -1) return;

                activeConnectionId = connectionId;

                // The first draw is attempted before subscribing; if the data is still too short,
                // the chart remains uninitialized and the first update event retries.
                InitChart();

                eventAggregator.TraderChartUpdating         += EventAggregator_TraderChartUpdating;
                eventAggregator.StrategyRenamed             += EventAggregator_StrategyRenamed;
                eventAggregator.StartTradeAllClicked        += EventAggregator_StartTradeAllClicked;
                eventAggregator.StopTradeAllClicked         += EventAggregator_StopTradeAllClicked;
                eventAggregator.TraderConnectionsClosing    += EventAggregator_TraderConnectionsClosing;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, connections, i, id, traderActions);
                throw;
            }
        }

        public void View_Enter()
        {
            try
            {
                // Nothing to do.
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void View_Leave()
        {
            try
            {
                // Nothing to do.
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void View_Closing()
        {
            try
            {
                // strategyName here reflects any renames received while the page was open.
                strategyHolder.SetStrategyBuilderMode(strategyName, true);

                eventAggregator.TraderChartUpdating      -= EventAggregator_TraderChartUpdating;
                eventAggregator.StrategyRenamed          -= EventAggregator_StrategyRenamed;
                eventAggregator.StartTradeAllClicked     -= EventAggregator_StartTradeAllClicked;
                eventAggregator.StopTradeAllClicked      -= EventAggregator_StopTradeAllClicked;
                eventAggregator.TraderConnectionsClosing -= EventAggregator_TraderConnectionsClosing;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void ChartSettingsChanged(ChartSettings chartSettings)
        {
            string profileName1 = null;
            IProfile profile1 = null;
            try
            {
                profileName1 = strategyHolder.StrategyProfileName(strategyName);
                profile1 = profileManager.GetProfile(profileName1);
                // A clone of the settings is stored in the strategy's profile, and ChangeProfile
                // then commits the modified profile.
                profile1.TraderChartSettings = chartSettings.GetClone();

                profileManager.ChangeProfile(profile1);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, chartSettings, profileName1, profile1);
                throw;
            }
        }

        #region Helpers

        /// <summary>
        /// The click event carries no strategy name, so each open chart acts on its own strategy's
        /// connections. Only idle connections get a start request, so connections that are already
        /// trading are left alone.
        /// </summary>
        private void EventAggregator_StartTradeAllClicked(object sender, EventArgs e)
        {
            int[] connections = null;
            int i = 0;
            int id = 0;
            ITraderActions traderActions = null;
            try
            {
                connections = traderManager.GetConnections(strategyName);
                for (i = 0; i < connections.Length; i++)
                {
                    id = connections[i];
                    traderActions = traderManager.GetTraderActions(id);
                    if (!traderActions.IsTrading) traderActions.RequestStartTrade();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, connections, i, id, traderActions);
                throw;
            }
        }

        /// <summary>
        /// Mirror of the start handler: only connections that are currently trading get a stop
        /// request.
        /// </summary>
        private void EventAggregator_StopTradeAllClicked(object sender, EventArgs e)
        {
            int[] connections = null;
            int i = 0;
            int id = 0;
            ITraderActions traderActions = null;
            try
            {
                connections = traderManager.GetConnections(strategyName);
                for (i = 0; i < connections.Length; i++)
                {
                    id = connections[i];
                    traderActions = traderManager.GetTraderActions(id);
                    if (traderActions.IsTrading) traderActions.RequestStopTrade();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, connections, i, id, traderActions);
                throw;
            }
        }

        private void EventAggregator_TraderConnectionsClosing(object sender, TraderConnectionsClosingEventArgs e)
        {
            int[] connections = null;
            int i = 0;
            int id = 0;
            try
            {
                // Only closing requests for this page's strategy are handled; each of its
                // connections is then closed one by one.
                if (e.StrategyName != strategyName) return;

                connections = traderManager.GetConnections(strategyName);
                for (i = 0; i < connections.Length; i++)
                {
                    id = connections[i];
                    CloseConnection(id);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, connections, i, id);
                throw;
            }
        }

        private void CloseConnection(int connectionId)
        {
            TraderConnectionEventArgs traderConnectionEventArgs = null;
            try
            {
                // Ids that are no longer in the manager's connection list are skipped, so a
                // connection that was already removed is not closed twice.
                if (!traderManager.Connections.Contains(connectionId)) return;

                // The same event args object is sent before and after the teardown. Closing is
                // announced while the connection still exists, so listeners such as the data-stats
                // presenter can reset first. Closed is announced only after the connection has
                // been removed.
                traderConnectionEventArgs = new TraderConnectionEventArgs(strategyName, connectionId);
                eventAggregator.OnTraderConnectionClosing(traderConnectionEventArgs);

                // The data feed is shut down through the trader actions while the id is still
                // registered, and only then is the connection removed.
                traderManager.GetTraderActions(connectionId).DeinitDataFeed();
                traderManager.RemoveConnection(connectionId);

                eventAggregator.OnTraderConnectionClosed(traderConnectionEventArgs);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, traderConnectionEventArgs);
                throw;
            }
        }

        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            try
            {
                // Only the stored name changes; the chart is not redrawn.
                if (strategyName == e.OldName) strategyName = e.NewName;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void EventAggregator_TraderChartUpdating(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                if (e.StrategyName != strategyName) return;
                // Besides belonging to this strategy, the event must come from the connection
                // chosen in View_Load.
                if (e.ConnectionId != activeConnectionId) return;

                // Covers the case where View_Load found too little data to draw.
                if (!isChartInitialized) InitChart();

                UpdateChart();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        // Отрисовка графика
        private void InitChart()
        {
            string profileName = null;
            IProfile profile = null;
            IDataSet dataSetLtf = null;
            IStrategy strategy = null;
            Dictionary<DateTime, BarStats> barStats = null;
            Position position = null;
            try
            {
                ITraderActions traderActions = traderManager.GetTraderActions(activeConnectionId);

                profileName = strategyHolder.StrategyProfileName(strategyName);
                profile = profileManager.GetProfile(profileName);

                dataSetLtf = traderActions.Data.Set;
                strategy = traderActions.Strategy.Clone();
                barStats = traderActions.Data.BarStatistics;
                position = traderActions.Data.GetPosition();

                // Both conditions must hold before anything is drawn; otherwise the method returns
                // with isChartInitialized still false. IsReportChanges is switched off while the
                // view is initialized and switched back on afterwards.
                if (dataSetLtf.Bars >= 300 && strategy.Slot[0].Component.Length != 0)
                {
                    marketChartPage.IsReportChanges = false;

                    marketChartPage.InitChart(strategy, dataSetLtf, barStats, position, profile);
                    isChartInitialized = true;

                    marketChartPage.IsReportChanges = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profileName, profile, dataSetLtf, strategy, barStats, position);
                throw;
            }
        }

        // Обновление графика
        private void UpdateChart()
        {
            IStrategy strategy = null;
            IDataSet dataSetLtf = null;
            Dictionary<DateTime, BarStats> barStats = null;
            Position position = null;
            bool isChanged = false;
            try
            {
                ITraderActions traderActions = traderManager.GetTraderActions(activeConnectionId);
                strategy = traderActions.Strategy.Clone();
                dataSetLtf = traderActions.Data.Set;
                barStats = traderActions.Data.BarStatistics;
                position = traderActions.Data.GetPosition();

                // The same guard as in InitChart. Requiring at least 300 bars also keeps the Bars
                // - 11 index in IsChartDataChanged inside the array.
                if (dataSetLtf.Bars >= 300 && strategy.Slot[0].Component.Length != 0)
                {
                    // The flag is computed only when a redraw actually happens, so the cached
                    // values always describe the last drawn data.
                    isChanged = IsChartDataChanged(dataSetLtf);
                    marketChartPage.UpdateChart(isChanged, strategy, dataSetLtf, barStats, position);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategy, dataSetLtf, barStats, position, isChanged);
                throw;
            }
        }

        private bool IsChartDataChanged(IDataSet dataSet)
        {
            try
            {
                // Compares symbol, period, bar count and two bar times with the cached values.
                // With 300 bars the times compared are Time[299] and Time[289]. On the first call
                // the result is true, because lastBars is still 0 and the caller requires at least
                // 300 bars.
                bool isChanged = lastSymbol != dataSet.Symbol || lastPeriod != dataSet.Period ||
                            lastBars != dataSet.Bars || lastBarTime != dataSet.Time[dataSet.Bars - 1] ||
                            checkBarTime != dataSet.Time[dataSet.Bars - 11];

                // The caches are overwritten only after the result has been computed, so the next
                // call compares against this redraw.
                lastSymbol   = dataSet.Symbol;
                lastPeriod   = dataSet.Period;
                lastBars     = dataSet.Bars;
                lastBarTime  = dataSet.Time[dataSet.Bars - 1];
                checkBarTime = dataSet.Time[dataSet.Bars - 11];

                return isChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSet);
                throw;
            }
        }

        #endregion
    }
}
