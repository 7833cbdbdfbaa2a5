/*
 * Combines the stats of several backtested strategies into one portfolio view. SetView attaches
 * handlers for strategy removal, mode change, active-strategy change, rename and both calculation
 * outcomes. Each handler, and each selection change on the page, ends in CalculatePortfolio, and
 * structural changes first rebuild the strategy list. Two pieces of state drive the calculation:
 * allStrategiesNames, the names that pass the builder-mode filter, and deselectedStrategiesNames,
 * the names the user unticked. CalculatePortfolio hands the remaining strategies' stats buffers to
 * the portfolio service and, under a lock, copies its stats, equity and balance charts and
 * stagnation back to the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class PortfolioPresenter : IPortfolioPresenter
    {
        /// <summary>
        /// Lock object that serialises CalculatePortfolio, whose callers are several independent
        /// event handlers.
        /// </summary>
        private readonly object portfolioCalculationSync = new object();
        private readonly IBacktestManager backtestManager;
        private readonly IDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IPortfolioService portfolioService;
        private readonly ISettings settings;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Names shown in the selector. It starts empty in SetView and is refreshed by
        /// UpdateStrategySelector.
        /// </summary>
        private string[] allStrategiesNames;
        /// <summary>
        /// Names the user has unticked, kept free of duplicates by SelectedStrategyChanged. The
        /// list survives rebuilds of the selector, so a strategy stays deselected when it
        /// reappears, and rename events carry the entry over to the new name.
        /// </summary>
        private List<string> deselectedStrategiesNames;
        private IPortfolioPage portfolioPage;

        #region Constructor Set Methods

        /// <summary>
        /// Mandatory Constructor.
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"></exception>
        public PortfolioPresenter(IStrategyHolder strategyHolder, IEventAggregator eventAggregator,
            IBacktestManager backtestManager, IPortfolioService portfolioService, ISettings settings,
            IDialogService dialogService)
        {
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (portfolioService == null)
                throw new ArgumentNullException("portfolioService");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            this.backtestManager = backtestManager;
            this.portfolioService = portfolioService;
            this.settings = settings;
            this.dialogService = dialogService;
        }

        #endregion Constructor Set Methods

        #region IPortfolioPresenter Members

        /// <summary>
        /// Sets the view.
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"></exception>
        public void SetView(IPortfolioPage portfolioPage)
        {
            if (portfolioPage == null)
                throw new ArgumentNullException("portfolioPage");
            this.portfolioPage = portfolioPage;
            strategyHolder.StrategyRemoved += owner_StrategyRemoved;
            strategyHolder.StrategyBuilderModeChanged += owner_StrategyBuilderModeChanged;
            strategyHolder.ActiveStrategyNameChanged += StrategyHolderActiveStrategyNameChanged;
            eventAggregator.StrategyRenamed += owner_StrategyRenamed;
            backtestManager.StrategyCalculated += backtestService_StrategyCalculated;
            backtestManager.StrategyNotCalculated += backtestService_StrategyNotCalculated;

            // Both collections must exist before UpdateStrategySelector and CalculatePortfolio
            // run, because the selector reads the deselected list and the calculation reads both.
            allStrategiesNames = new string[0];
            deselectedStrategiesNames = new List<string>();

            // The list is rebuilt first, so the initial calculation works on the current strategy
            // names rather than the empty array.
            UpdateStrategySelector();
            CalculatePortfolio();
        }

        public void View_Closing()
        {
            strategyHolder.StrategyRemoved -= owner_StrategyRemoved;
            strategyHolder.StrategyBuilderModeChanged -= owner_StrategyBuilderModeChanged;
            strategyHolder.ActiveStrategyNameChanged -= StrategyHolderActiveStrategyNameChanged;
            eventAggregator.StrategyRenamed -= owner_StrategyRenamed;
            backtestManager.StrategyCalculated -= backtestService_StrategyCalculated;
            backtestManager.StrategyNotCalculated -= backtestService_StrategyNotCalculated;
            // The page reference is cleared after all six handlers have been detached.
            portfolioPage = null;
        }

        /// <summary>
        /// A true state means ticked and removes the name from the deselected list, while false
        /// adds the name once; for example, unticking "B" twice leaves a single "B" entry. A
        /// recalculation follows either way, even when nothing changed.
        /// </summary>
        public void SelectedStrategyChanged(string strategy, bool state)
        {
            if (state && deselectedStrategiesNames.Contains(strategy))
                deselectedStrategiesNames.Remove(strategy);

            if (!state && !deselectedStrategiesNames.Contains(strategy))
                deselectedStrategiesNames.Add(strategy);
            CalculatePortfolio();
        }

        #region Properties

        /// <summary>
        /// Reads and writes the persisted setting directly, with no cached copy here.
        /// </summary>
        public int StrategyBoxHeight
        {
            get
            {
                return settings.PortfolioStrategyBoxHeight;
            }

            set
            {
                settings.PortfolioStrategyBoxHeight = value;
            }
        }

        #endregion Properties

        #region Calculation Methods

        /// <summary>
        /// Exports the Portfolio.
        /// </summary>
        public void ExportPortfolio()
        {
            // A null balance chart stops the export with an error box; otherwise the service
            // performs the export.
            if (portfolioService.BalanceChart == null)
            {
                dialogService.ShowErrorBox("There is no data for export!", "Portfolio Export");
                return;
            }

            portfolioService.ExportPortfolio();
        }

        /// <summary>
        /// Recalculate the Portfolio
        /// </summary>
        public void RecalculatePortfolio()
        {
            CalculatePortfolio();
        }

        #region Eventhandling Methods

        /// <summary>
        /// Any strategy's calculation, successful or not, triggers a full recalculation; no name
        /// filter is applied here.
        /// </summary>
        private void backtestService_StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            CalculatePortfolio();
        }

        private void backtestService_StrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            CalculatePortfolio();
        }

        void owner_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // A deselected strategy stays deselected under its new name; for example, deselected
            // ["B"] with a rename from B to D gives ["D"]. The moved entry ends up at the end of
            // the list.
            if (deselectedStrategiesNames.Contains(e.OldName))
            {
                deselectedStrategiesNames.Remove(e.OldName);
                deselectedStrategiesNames.Add(e.NewName);
            }

            UpdateStrategySelector();
            CalculatePortfolio();
        }

        private void StrategyHolderActiveStrategyNameChanged(object sender, StrategyChangedEventArgs e)
        {
            UpdateStrategySelector();
            CalculatePortfolio();
        }

        private void owner_StrategyBuilderModeChanged(object sender, StrategyBuilderModeEventArgs e)
        {
            UpdateStrategySelector();
            CalculatePortfolio();
        }

        private void owner_StrategyRemoved(object sender, StrategyChangedEventArgs e)
        {
            UpdateStrategySelector();
            CalculatePortfolio();
        }

        #endregion Eventhandling Methods

        /// <summary>
        /// Updates the Strategy selector.
        /// </summary>
        private void UpdateStrategySelector()
        {
            // Only names for which the strategy holder reports builder mode are listed. Deselected
            // names are not pruned, so that list may hold names missing from this one.
            allStrategiesNames = strategyHolder.StrategyNames.ToList().Where(StrategyBuilderMode).ToArray();

            // IsReportChanges is false only for the duration of SetStrategies; if that call
            // throws, the flag is left false.
            portfolioPage.IsReportChanges = false;
            portfolioPage.SetStrategies(allStrategiesNames, deselectedStrategiesNames.ToArray());
            portfolioPage.IsReportChanges = true;
        }

        /// <summary>
        /// Calculates the Portfolio.
        /// </summary>
        private void CalculatePortfolio()
        {
            // Except removes deselected names and also collapses duplicate names. Names whose
            // stats buffer is null are skipped, and GetStatsBuffer is called twice for each kept
            // name. For example, all = [A, B, C], deselected = [B] and C with no buffer give a
            // single buffer, A's.
            lock (portfolioCalculationSync) // To avoid race calculations because the methods are called from different events
            {
                // Extract Statistics
                var statsBuffers = allStrategiesNames
                    .Except(deselectedStrategiesNames).ToList()
                    .Where(x => backtestManager.GetStatsBuffer(x) != null)
                    .Select(x => backtestManager.GetStatsBuffer(x))
                    .ToArray();
                // When every name is deselected or has no buffer, an empty array is passed.
                portfolioService.CalculatePortfolio(statsBuffers);

                // Set data in the dialog window.
                portfolioPage.SetStats(portfolioService.PortfolioInfo);
                portfolioPage.ClearChart();
                portfolioPage.SetChart(portfolioService.EquityChart);
                portfolioPage.SetChart(portfolioService.BalanceChart);
                portfolioPage.SetStagnation(portfolioService.MaxStagnation);
            }
        }

        /// <summary>
        /// Method-group predicate for the Where filter in UpdateStrategySelector, delegating to the
        /// strategy holder.
        /// </summary>
        private bool StrategyBuilderMode(string argument)
        {
            return strategyHolder.StrategyBuilderMode(argument);
        }

        #endregion Calculation Methods

        #endregion IPortfolioPresenter Members
    }
}
