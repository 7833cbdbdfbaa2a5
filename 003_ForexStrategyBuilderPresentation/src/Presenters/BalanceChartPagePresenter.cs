/*
 * Keeps a balance chart view current for one named strategy. SetView takes the strategy name from
 * pageDto, draws the chart, subscribes to rename and backtest events and hands the name to the
 * helper presenter, and View_Closing removes these handlers. Every handler compares against
 * currentStrategyName, and a rename updates that name so later events still match. UpdateChart
 * fetches the chart data, data set and profile for that name, and the view lifecycle calls are
 * forwarded to the helper.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class BalanceChartPagePresenter : IBalanceChartPagePresenter
    {
        #region Class variables

        private readonly IHelperPresenter helperPresenter;
        private readonly IDataHolder dataHolder;
        private readonly IStrategyHolder strategyHolder;
        private readonly IBacktestManager backtestManager;
        private readonly IProfileManager profileManager;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// The key for every lookup and event filter here; it changes only through
        /// OnStrategyRenamed.
        /// </summary>
        private string currentStrategyName;
        private IBalanceChartPage view;

        #endregion

        #region IBalanceChartPagePresenter implementation

        public BalanceChartPagePresenter(
            IHelperPresenter helperPresenter,
            IDataHolder dataHolder,
            IStrategyHolder strategyHolder,
            IBacktestManager backtestManager,
            IProfileManager profileManager,
            IEventAggregator eventAggregator)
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

        public void SetView(IBalanceChartPage balanceChartPage, object pageDto)
        {
            if (balanceChartPage == null)
                throw new ArgumentNullException("balanceChartPage");

            view = balanceChartPage;

            // pageDto must be non-null here, because its ToString value becomes the strategy name.
            currentStrategyName = pageDto.ToString();

            // The chart is drawn once before any event arrives, so the view starts with the
            // current backtest results.
            UpdateChart();

            eventAggregator.StrategyRenamed += OnStrategyRenamed;
            backtestManager.StrategyCalculated += OnStrategyCalculated;
            backtestManager.StrategyNotCalculated += OnStrategyNotCalculated;

            helperPresenter.StartManage(currentStrategyName);
        }

        public void View_Enter()
        {
            helperPresenter.View_Enter();
        }

        public void View_Leave()
        {
            helperPresenter.View_Leave();
        }

        public void View_Load()
        {
            helperPresenter.View_Load();
        }

        public void View_Closing()
        {
            helperPresenter.View_Closing();
            // Removing the handlers stops the aggregator and backtest manager from calling into a
            // view that has closed.
            eventAggregator.StrategyRenamed -= OnStrategyRenamed;
            backtestManager.StrategyCalculated -= OnStrategyCalculated;
            backtestManager.StrategyNotCalculated -= OnStrategyNotCalculated;
        }

        public void UpdateDynamicInfo(string info)
        {
            eventAggregator.OnDynamicInfoUpdate(new DynamicInfoEventArgs(info));
        }

        #endregion

        #region Event handling methods

        private void OnStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Only renames of this page's strategy matter, and the helper is given the new name so
            // both stay in step.
            if (currentStrategyName != e.OldName)
                return;

            currentStrategyName = e.NewName;
            helperPresenter.ManageStrategyRenamed(currentStrategyName);
        }

        private void OnStrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != currentStrategyName)
                return;

            UpdateChart();
        }

        /// <summary>
        /// The chart is also redrawn when the strategy is not calculated, so it reflects the latest
        /// backtest outcome in both cases.
        /// </summary>
        private void OnStrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != currentStrategyName)
                return;

            UpdateChart();
        }

        #endregion


        private void UpdateChart()
        {
            // The data set and profile are found through the strategy's own data id and profile
            // name, so the chart uses the same market data and profile as the strategy.
            var balanceChartEntity = backtestManager.GetBalanceChartDto(currentStrategyName);
            var dataset = dataHolder.GetData(strategyHolder.StrategyDataId(currentStrategyName));
            var profile = profileManager.GetProfile(strategyHolder.StrategyProfileName(currentStrategyName));

            view.UpdateBalanceChart(balanceChartEntity, dataset, profile);
        }
    }
}
