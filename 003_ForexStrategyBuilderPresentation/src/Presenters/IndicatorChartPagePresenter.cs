/*
 * Drives an indicator chart page for one strategy, keyed by the string form of the page DTO.
 * SetView copies the strategy profile's chart settings into the view, subscribes to rename and
 * backtest-result events, and hands the strategy name to the helper presenter. View_Closing
 * removes those subscriptions and writes the view's current chart settings back into the profile.
 * Backtest events and View_Load redraw the chart through UpdateChart, which gathers the strategy's
 * data set, stats buffer and profile. Every method publishes any exception through
 * ExceptionManager with its context and rethrows it unchanged.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// IndicatorChart page presenter.
    /// </summary>
    public class IndicatorChartPagePresenter : IIndicatorChartPagePresenter
    {
        #region Private variables

        private readonly IBacktestManager backtestManager;
        private readonly IHelperPresenter helperPresenter;
        private readonly IDataHolder dataHolder;
        private readonly IProfileManager profileManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Key for every lookup in this presenter; it is set from the page DTO and replaced when a
        /// rename event carries a matching old name.
        /// </summary>
        private string strategyName;
        private IIndicatorChartPage view;

        #endregion Private variables
 
        #region Construction

        /// <summary>
        /// A null for any of the six services is rejected with ArgumentNullException before any
        /// field is stored, so later methods need no null checks on these fields.
        /// </summary>
        public IndicatorChartPagePresenter(IHelperPresenter helperPresenter, IDataHolder dataHolder,
            IStrategyHolder strategyHolder, IBacktestManager backtestManager,
            IProfileManager profileManager, IEventAggregator eventAggregator)
        {
            if (helperPresenter == null)
                throw new ArgumentNullException("helperPresenter");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (profileManager == null)
                throw new ArgumentNullException("profileManager");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            this.helperPresenter = helperPresenter;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;
            this.eventAggregator = eventAggregator;
        }

        #endregion Construction

        #region IndicatorChartPagePresenter Members

        /// <summary>
        /// Must run before the other view methods, since they read view and strategyName. Each call
        /// adds the three handlers again, so it is meant to be paired with one View_Closing; two
        /// SetView calls without a close would make each backtest event update the chart twice.
        /// </summary>
        public void SetView(IIndicatorChartPage chartPage, object pageDto)
        {
            try
            {
                view = chartPage;
                // A null pageDto fails here with NullReferenceException, which is published and
                // rethrown; the DTO's ToString result is taken as the strategy name.
                strategyName = pageDto.ToString();

                // This runs before the subscriptions, so if the profile lookup throws, no handlers
                // are attached.
                SetChartSettings();

                // Sets up helper functions in this class to respond to view-triggered events.
                eventAggregator.StrategyRenamed += EventAggregator_StrategyRenamed;
                backtestManager.StrategyCalculated += BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated += BacktestManager_StrategyNotCalculated;

                helperPresenter.StartManage(strategyName);
            }
            catch (Exception ex)
            {
                // The method arguments are published with the exception, and throw; keeps the
                // original stack trace.
                ExceptionManager.Publish(ex, this, chartPage, pageDto);
                throw;
            }
        }

        /// <summary>
        /// View EnterPage action
        /// </summary>
        public void View_Enter()
        {
            try
            {
                helperPresenter.View_Enter();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View LeavePage action
        /// </summary>
        public void View_Leave()
        {
            try
            {
                helperPresenter.View_Leave();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View LoadPage action
        /// </summary>
        public void View_Load()
        {
            try
            {
                helperPresenter.View_Load();

                // The chart is drawn on load only if a backtest object already exists for this
                // name; otherwise the first draw waits for a StrategyCalculated or
                // StrategyNotCalculated event.
                if (backtestManager.GetBacktestObject(strategyName) != null)
                    UpdateChart();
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
                helperPresenter.View_Closing();

                // Tears down helper functions in this class to respond to view-triggered events.
                eventAggregator.StrategyRenamed -= EventAggregator_StrategyRenamed;
                backtestManager.StrategyCalculated -= BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated -= BacktestManager_StrategyNotCalculated;

                // Settings are saved under the current strategyName, so after a rename they go to
                // the profile that the renamed strategy maps to.
                SaveChartSettings();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #endregion IndicatorChartPagePresenter Members

        #region View events

        /// <summary>
        /// EventAggregator.StrategyRenamed event handler.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, Infrastructure.Events.StrategyRenamedEventArgs e)
        {
            try
            {
                // Renames of other strategies are ignored; only an exact match with the current
                // name switches this page to the new name, which later event filters and the save
                // on close then use.
                if (strategyName != e.OldName) return;

                strategyName = e.NewName;
                helperPresenter.ManageStrategyRenamed(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// backtestManager.StrategyCalculated event handler.
        /// </summary>
        private void BacktestManager_StrategyCalculated(object sender, Infrastructure.Events.StrategyCalculatedEventArgs e)
        {
            try
            {
                // Results are raised for any strategy; this page reacts only to its own name.
                if (e.StrategyName != strategyName) return;

                UpdateChart();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// backtestManager.StrategyNotCalculated event handler.
        /// </summary>
        private void BacktestManager_StrategyNotCalculated(object sender,
            Infrastructure.Events.StrategyCalculatedEventArgs e)
        {
            try
            {
                if (e.StrategyName != strategyName) return;

                // The chart is redrawn after a failed calculation too, with whatever stats buffer
                // the backtest manager returns for the name.
                UpdateChart();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion View events

        #region Chart Settings

        /// <summary>
        /// Sets the Chart Settings.
        /// </summary>
        private void SetChartSettings()
        {
            // Locals are declared before try so the catch block can publish whatever was fetched
            // before a failure.
            string profileName = null;
            IProfile profile=null;
            try
            {
                profileName = strategyHolder.StrategyProfileName(strategyName);
                profile = profileManager.GetProfile(profileName);

                // Copies the bar width and eleven flags from the profile into the view;
                // SaveChartSettings copies the same twelve values back, so a new setting must be
                // added in both places.
                view.ChartBarPixels = profile.IndicatorChartSettings.BarWidth;
                view.ChartShowInfoPanel = profile.IndicatorChartSettings.IsInfoPanel;
                view.ChartShowGrid = profile.IndicatorChartSettings.IsGrid;
                view.ChartShowCross = profile.IndicatorChartSettings.IsCross;
                view.ChartShowVolume = profile.IndicatorChartSettings.IsVolume;
                view.ChartShowPositionLots = profile.IndicatorChartSettings.IsPositionLots;
                view.ChartShowOrders = profile.IndicatorChartSettings.IsOrders;

                view.ChartShowPositionPrice = profile.IndicatorChartSettings.IsPositionPrice;
                view.ChartShowIndicators = profile.IndicatorChartSettings.IsIndicators;
                view.ChartShowProtections = profile.IndicatorChartSettings.IsProtections;
                view.ChartShowAmbiguousBars = profile.IndicatorChartSettings.IsAmbiguousBars;
                view.ChartTrueCharts = profile.IndicatorChartSettings.IsTrueCharts;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profileName, profile);
                throw;
            }
        }

        /// <summary>
        /// Saves the Chart Settings.
        /// </summary>
        private void SaveChartSettings()
        {
            string profileName = null;
            IProfile profile = null;
            try
            {
                profileName = strategyHolder.StrategyProfileName(strategyName);
                profile = profileManager.GetProfile(profileName);

                profile.IndicatorChartSettings.BarWidth = view.ChartBarPixels;
                profile.IndicatorChartSettings.IsGrid = view.ChartShowGrid;
                profile.IndicatorChartSettings.IsCross = view.ChartShowCross;
                profile.IndicatorChartSettings.IsVolume = view.ChartShowVolume;
                profile.IndicatorChartSettings.IsPositionLots = view.ChartShowPositionLots;
                profile.IndicatorChartSettings.IsOrders = view.ChartShowOrders;
                profile.IndicatorChartSettings.IsInfoPanel = view.ChartShowInfoPanel;

                profile.IndicatorChartSettings.IsPositionPrice = view.ChartShowPositionPrice;
                profile.IndicatorChartSettings.IsIndicators = view.ChartShowIndicators;
                profile.IndicatorChartSettings.IsProtections = view.ChartShowProtections;
                profile.IndicatorChartSettings.IsAmbiguousBars = view.ChartShowAmbiguousBars;
                profile.IndicatorChartSettings.IsTrueCharts = view.ChartTrueCharts;

                // The edited profile is handed back through ChangeProfile only after all twelve
                // fields are written.
                profileManager.ChangeProfile(profile);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profileName, profile);
                throw;
            }
        }

        #endregion Chart Settings

        #region Helper functions

        /// <summary>
        /// Updates the Indicator Chart.
        /// </summary>
        private void UpdateChart()
        {
            Infrastructure.Entities.DataId dataId = null;
            IDataSet data=null;
            IStatsBuffer statsBuffer=null;
            string profileName = null;
            IProfile profile=null;

            try
            {
                // Data, stats and profile are all looked up by strategyName at draw time, so a
                // redraw after a rename uses the new name's entries.
                dataId = strategyHolder.StrategyDataId(strategyName);
                data = dataHolder.GetData(dataId);
                statsBuffer = backtestManager.GetStatsBuffer(strategyName);
                profileName = strategyHolder.StrategyProfileName(strategyName);
                profile = profileManager.GetProfile(profileName);

                view.UpdateChart(data, statsBuffer, profile);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, data, statsBuffer, profileName, profile);
                throw;
            }

        }

        #endregion Helper functions
    }
}
