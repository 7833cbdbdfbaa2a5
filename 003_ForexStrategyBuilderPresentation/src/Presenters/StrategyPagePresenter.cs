/*
 * Presents one strategy's page inside a container page and links it by strategy name to the
 * strategy holder, backtest manager, data holder and undo manager. SetView stores the view and
 * subscribes to strategy-rename and trader-mode requests from the event aggregator. OnPageClosing
 * removes the strategy from those services and unsubscribes. Leaving builder mode releases loaded
 * data that the holder no longer lists as used. OnStrategyRenamed keeps the page's name current,
 * so later lookups by name find the renamed strategy.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class StrategyPagePresenter : ContainerPagePresenter, IStrategyPagePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IDataHolder dataHolder;
        private readonly IUndoManager undoManager;
        private readonly IStrategyHolder strategyHolder;
        private IStrategyPage strategyPageView;

        public StrategyPagePresenter(IPageFactory pageFactory, IStrategyHolder strategyHolder,
                                     IBacktestManager backtestManager, IEventAggregator eventAggregator,
                                     IDataHolder dataHolder, IUndoManager undoManager)
            : base(pageFactory)
        {
            if (pageFactory == null)
                throw new ArgumentNullException("pageFactory");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (undoManager == null)
                throw new ArgumentNullException("undoManager");

            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.eventAggregator = eventAggregator;
            this.dataHolder = dataHolder;
            this.undoManager = undoManager;
        }

        #region IStrategyPagePresenter Members

        public void SetView(IStrategyPage strategyPage)
        {
            if (strategyPage == null)
                throw new ArgumentNullException("strategyPage");

            strategyPageView = strategyPage;

            base.SetView(strategyPage);
            eventAggregator.StrategyRenamed += OnStrategyRenamed;
            eventAggregator.TraderModeRequested += OnTraderModeRequested;
        }

        public void BuilderTraderModeChanged()
        {
            // The holder is told about the switch using the page's current name and mode.
            strategyHolder.OnStrategyBuilderModeChanged(
                new StrategyBuilderModeEventArgs(strategyPageView.StrategyName, strategyPageView.IsBuilderMode));
            // Data is released only when switching to trader mode. Long data is dropped, then any
            // data outside UsedDataIdList, then intrabar data outside UsedMainDataIdList.
            if (!strategyPageView.IsBuilderMode)
            {
                dataHolder.ReleaseLongData();
                dataHolder.ReleaseUnusedData(strategyHolder.UsedDataIdList);
                dataHolder.ReleaseUnusedIntrabarData(strategyHolder.UsedMainDataIdList);
            }
        }

        public void OnPageClosing()
        {
            // The name is read before the base closing logic runs and is reused for all three
            // removals, so the holder, the backtest manager and the undo stack drop the same
            // entry.
            string strategyName = strategyPageView.StrategyName;
            base.OnPageClosing();
            strategyHolder.RemoveStrategy(strategyName);
            backtestManager.RemoveStrategy(strategyName);
            undoManager.ResetUndoStack(strategyName);
            eventAggregator.StrategyRenamed -= OnStrategyRenamed;
            eventAggregator.TraderModeRequested -= OnTraderModeRequested;
        }

        #endregion IStrategyPagePresenter Members

        #region Event handler methods

        private void OnStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Only the page showing the old name adopts the new one; pages for other strategies
            // ignore the event.
            if (strategyPageView.StrategyName == e.OldName)
                strategyPageView.StrategyName = e.NewName;
        }

        /// <summary>
        /// Requests for other strategies are ignored. A page in builder mode whose builder/trader
        /// switch is disabled drops the request. Otherwise a builder-mode page switches to trader
        /// mode. A page already in trader mode is moved to the "Auto Trader" subpage unless that
        /// subpage is already active.
        /// </summary>
        private void OnTraderModeRequested(object sender, TraderModeRequestedEventArgs e)
        {
            if (strategyPageView.StrategyName != e.StrategyName)
                return;

            if (!strategyPageView.GetBuilderTraderSwitchEnabled() && strategyPageView.IsBuilderMode)
                return;

            if (strategyPageView.IsBuilderMode)
                strategyPageView.IsBuilderMode = false;
            else
            {
                if (strategyPageView.SubPageName != "Auto Trader")
                    strategyPageView.SetActivePage("Auto Trader", e.StrategyName);
            }
        }

        #endregion Event handler methods
    }
}
