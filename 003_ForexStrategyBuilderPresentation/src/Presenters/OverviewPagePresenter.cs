/*
 * Drives a strategy overview page: it gathers the strategy's stats buffer, input parameters,
 * translated account statistics and additional stats, has them formatted into one overview string
 * and shows that string on the page. SetView fixes the strategy name from the page DTO, renders
 * once, then subscribes to rename and calculation events, which View_Closing removes again. The
 * strategy name is the shared key: every backtest manager and stats builder lookup uses it, and
 * calculation events for other strategies are ignored. Lifecycle calls from the view are passed
 * straight to the helper presenter.
 */
using System;

using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class OverviewPagePresenter : IOverviewPagePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IBbCodeService bbCodeService;
        private readonly IDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IIoHelper ioHelper;
        private readonly IHelperPresenter helperPresenter;
        private readonly IStrategyHtmlOverview overviewService;
        private readonly IStatsBuilder statsBuilder;
        private readonly ITranslationManager translationManager;

        /// <summary>
        /// Key for every lookup in this presenter; it is set from the page DTO in SetView and
        /// replaced when a rename event names it as the old name.
        /// </summary>
        private string strategyName;
        private IOverviewPage overviewPage;

        #region Constructor set methods

        /// <summary>
        /// Mandatory Constructor
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"></exception>
        public OverviewPagePresenter(IHelperPresenter helperPresenter, IBacktestManager backtestManager, IStatsBuilder statsBuilder,
            IBbCodeService bbCodeService, IDialogService dialogService, IEventAggregator eventAggregator,
            IStrategyHtmlOverview overviewService, IIoHelper ioHelper, ITranslationManager translationManager)
        {
            // Dependencies are checked in parameter order, so the exception names the earliest
            // null argument.
            if (helperPresenter == null)
                throw new ArgumentNullException("helperPresenter");
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (statsBuilder == null)
                throw new ArgumentNullException("statsBuilder");
            if (bbCodeService == null)
                throw new ArgumentNullException("bbCodeService");
            if (dialogService == null)
                throw new ArgumentNullException("dialogService");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (overviewService == null)
                throw new ArgumentNullException("overviewService");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.helperPresenter = helperPresenter;
            this.backtestManager = backtestManager;
            this.statsBuilder = statsBuilder;
            this.bbCodeService = bbCodeService;
            this.dialogService = dialogService;
            this.eventAggregator = eventAggregator;
            this.overviewService = overviewService;
            this.ioHelper = ioHelper;
            this.translationManager = translationManager;
        }

        #endregion Constructor set methods

        #region INeedsPageModel Members

        /// <summary>
        /// Set the view
        /// </summary>
        ///
        /// <exception cref="System.ArgumentNullException"></exception>
        public void SetView(IOverviewPage overviewPage, object pageDto)
        {
            if (overviewPage == null)
                throw new ArgumentNullException("overviewPage");

            this.overviewPage = overviewPage;
            // pageDto is not null-checked, so a null value makes ToString throw here, after
            // overviewPage has already been stored.
            strategyName = pageDto.ToString();

            // The first render happens before any handler is attached, so it shows the state at
            // the moment the page is set up.
            UpdateOverview();

            // Each SetView call adds one handler per event and each View_Closing call removes one,
            // so the two calls are meant to be paired.
            eventAggregator.StrategyRenamed += owner_StrategyRenamed;
            backtestManager.StrategyCalculated += owner_StrategyCalculated;
            backtestManager.StrategyNotCalculated += owner_StrategyNotCalculated;

            helperPresenter.StartManage(strategyName);
        }

        #endregion INeedsPageModel Members

        #region IOverviewPagePresenter Members

        public void BbCodeClicked()
        {
            // The buffer's Strategy is read directly, with no null check on the buffer returned
            // for the tracked name.
            IStatsBuffer statsBuffer = backtestManager.GetStatsBuffer(strategyName);
            string result = bbCodeService.GetBbCode(statsBuffer.Strategy);
            dialogService.ShowTextBox(result, "BBCode");
        }

        public void View_Load()
        {
            helperPresenter.View_Load();
        }

        public void View_Enter()
        {
            helperPresenter.View_Enter();
        }

        public void View_Leave()
        {
            helperPresenter.View_Leave();
        }

        public void View_Closing()
        {
            // Helper teardown runs first, then the three handlers added in SetView are detached so
            // no further events reach this presenter.
            helperPresenter.View_Closing();

            eventAggregator.StrategyRenamed -= owner_StrategyRenamed;
            backtestManager.StrategyCalculated -= owner_StrategyCalculated;
            backtestManager.StrategyNotCalculated -= owner_StrategyNotCalculated;
        }

        #endregion IOverviewPagePresenter Members

        #region Eventhandling Members

        /// <summary>
        /// Only a rename whose old name matches the tracked name is followed. For example, tracking
        /// "A" and renaming "A" to "B" makes later calculation events for "B" refresh this page,
        /// while renaming "C" is ignored. The overview itself is not re-rendered here.
        /// </summary>
        void owner_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            if (strategyName != e.OldName)
                return;

            strategyName = e.NewName;
            helperPresenter.ManageStrategyRenamed(strategyName);
        }

        /// <summary>
        /// Both a successful and a failed calculation refresh the page, so the overview also
        /// updates for a strategy that could not be calculated.
        /// </summary>
        private void owner_StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != strategyName)
                return;
            UpdateOverview();
        }

        private void owner_StrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != strategyName)
                return;
            UpdateOverview();
        }

        /// <summary>
        /// Update the Overview tab window
        /// </summary>
        private void UpdateOverview()
        {
            // Four sources keyed by the strategy name feed the formatter, and only the
            // account-stats records are translated first.
            IStatsBuffer statsBuffer = backtestManager.GetStatsBuffer(strategyName);
            InfoRecord[] inputs = statsBuilder.GetInputParameters(strategyName);
            InfoRecord[] info = translationManager.TranslateInfoRecords(backtestManager.GetAccountStatsInfoRecords(strategyName));
            AdditionalStatsPanelDto dto = backtestManager.GetAdditionalStatsPanelDto(strategyName);
            string overview = overviewService.FormatOverview(statsBuffer, inputs, info, dto);

            // The preferred path writes the text to a temp file and navigates the page to it.
            // Passing the raw string to the page's UpdateOverview is the fallback.
            string fileName = ioHelper.GetTempFileName();
            // If the temp file could not be created.
            if (string.IsNullOrEmpty(fileName))
            {
                overviewPage.UpdateOverview(overview);
                return;
            }

            try
            {
                ioHelper.WriteTextFile(fileName, overview);
                overviewPage.NavigateToFile(fileName);
            }
            catch (Exception ex)
            {
                // A failure while writing or navigating is logged to the console and the same text
                // is shown directly, so that failure still ends with the overview on the page.
                Console.WriteLine(ex);
                overviewPage.UpdateOverview(overview);
            }
        }

        #endregion Eventhandling Members
    }
}
