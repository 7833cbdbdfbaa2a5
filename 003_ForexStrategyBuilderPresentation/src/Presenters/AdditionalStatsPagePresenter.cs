/*
 * Keeps the additional stats page showing the statistics of one strategy, tracked by name. SetView
 * records the active strategy name, subscribes to backtest, strategy holder and rename events, and
 * loads the stats once; OnPageClosing removes those subscriptions. A calculation of the tracked
 * strategy fetches a fresh DTO, while a failed calculation or a removal clears the panel with
 * null. The last DTO is cached so a display setting change can redraw it without asking the
 * backtest manager again.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Additional stats page presenter
    /// </summary>
    public class AdditionalStatsPagePresenter : IAdditionalStatsPagePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IEventAggregator eventAggregator;
        private readonly ISettings settings;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Last DTO shown. It is set to null when the tracked strategy is removed or not
        /// calculated, and DisplaySettingsChanged then passes that null on.
        /// </summary>
        private AdditionalStatsPanelDto additionalStatsPanelDto;
        /// <summary>
        /// Follows changes to the active strategy and renames; a null or empty name makes
        /// UpdateStats do nothing.
        /// </summary>
        private string strategyName;
        private IAdditionalStatsPage additionalStatsPage;

        public AdditionalStatsPagePresenter(IBacktestManager backtestManager, IStrategyHolder strategyHolder,
            IEventAggregator eventAggregator, ISettings settings)
        {
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (settings == null)
                throw new ArgumentNullException("settings");

            this.backtestManager = backtestManager;
            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            this.settings = settings;
        }

        /// <summary>
        /// Assign IAdditionalStatsPage view to the presenter
        /// </summary>
        /// <param name="additionalStatsPage">IAdditionalStatsPage view</param>
        public void SetView(IAdditionalStatsPage additionalStatsPage)
        {
            if (additionalStatsPage == null)
                throw new ArgumentNullException("additionalStatsPage");

            this.additionalStatsPage = additionalStatsPage;
            // The name is captured before the events are attached, so the handlers' name checks
            // compare against it.
            strategyName = strategyHolder.ActiveStrategyName;
            additionalStatsPage.IsShowLongShort = settings.IsAdditionalStatsShowLongShort;

            AttachEvents();
            UpdateStats();
        }

        /// <summary>
        /// Unregisters the Page
        /// </summary>
        public void OnPageClosing()
        {
            // Must pair with SetView; otherwise the handlers keep updating the page after it
            // closes.
            DetachEvents();
        }

        /// <summary>
        /// Handles the change in the display settings.
        /// </summary>
        public void DisplaySettingsChanged()
        {
            // Stores the choice in settings, then redraws from the cached DTO.
            settings.IsAdditionalStatsShowLongShort = additionalStatsPage.IsShowLongShort;

            // Refresh the Additional Stats panel
            additionalStatsPage.UpdateAdditionalStatsPanel(additionalStatsPanelDto);
        }

        private void AttachEvents()
        {
            backtestManager.StrategyCalculated += StrategyCalculated;
            backtestManager.StrategyNotCalculated += StrategyNotCalculated;
            strategyHolder.ActiveStrategyNameChanged += ActiveStrategyNameChanged;
            strategyHolder.StrategyRemoved += StrategyRemoved;
            eventAggregator.StrategyRenamed += StrategyRenamed;
        }

        private void DetachEvents()
        {
            backtestManager.StrategyCalculated -= StrategyCalculated;
            backtestManager.StrategyNotCalculated -= StrategyNotCalculated;
            strategyHolder.ActiveStrategyNameChanged -= ActiveStrategyNameChanged;
            strategyHolder.StrategyRemoved -= StrategyRemoved;
            eventAggregator.StrategyRenamed -= StrategyRenamed;
        }

        // Handles Strategy*Changed and Strategy*Calculated events
        private void ActiveStrategyNameChanged(object sender, StrategyChangedEventArgs e)
        {
            // An active strategy change is not filtered by name: the tracked name is replaced and
            // the stats are reloaded.
            strategyName = strategyHolder.ActiveStrategyName;
            UpdateStats();
        }

        // Handles Strategy*Changed and Strategy*Calculated events
        private void StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            // Events for other strategies are ignored.
            if (strategyName != e.StrategyName)
                return;

            UpdateStats();
        }

        // Handles Strategy*Changed and Strategy*Calculated events
        private void StrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (strategyName != e.StrategyName)
                return;

            additionalStatsPanelDto = null;
            additionalStatsPage.UpdateAdditionalStatsPanel(null);
        }

        // Handles the StrategyRenamed event
        private void StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // A rename only updates the tracked name, so later events keep matching; the panel is
            // not redrawn.
            if (strategyName == e.OldName)
                strategyName = e.NewName;
        }

        // Handles Strategy*Changed and Strategy*Calculated events
        private void StrategyRemoved(object sender, StrategyChangedEventArgs e)
        {
            if (strategyName != e.StrategyName)
                return;

            additionalStatsPanelDto = null;
            additionalStatsPage.UpdateAdditionalStatsPanel(null);
        }

        // Gets the new DTO from backtestManager and updates the additionalStatsDataBinder
        private void UpdateStats()
        {
            // With no active strategy name, the panel is left as it is.
            if (string.IsNullOrEmpty(strategyName))
                return;

            additionalStatsPanelDto = backtestManager.GetAdditionalStatsPanelDto(strategyName);
            additionalStatsPage.UpdateAdditionalStatsPanel(additionalStatsPanelDto);
        }
    }
}
