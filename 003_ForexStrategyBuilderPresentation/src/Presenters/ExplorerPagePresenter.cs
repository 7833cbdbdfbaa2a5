/*
 * Drives the backtest explorer page for one strategy, whose name comes from the page DTO. Each
 * operation looks up the strategy's data set, profile and stats buffer again by that name and
 * pushes them to the page. Navigation scans the stats buffer bar by bar for deals (transactions
 * other than NONE and HOLD) or ambiguous trades. It then jumps through GoToBar, which scrolls the
 * page and refreshes it via SelectedBarChange. SetNavigationAvailability runs the same scans to
 * enable or disable the four navigation buttons. SetView subscribes to rename and backtest events
 * and View_Closing unsubscribes, so the two calls are paired.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// This class represents the Explorer presenter
    /// </summary>
    public class ExplorerPagePresenter : IExplorerPagePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IEventAggregator eventAggregator;
        private readonly IJournalExportService journalExportService;
        private readonly IHelperPresenter helperPresenter;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// The key for every lookup in this presenter. It is replaced when a rename event gives it
        /// as the old name.
        /// </summary>
        private string strategyName;
        private IExplorerPage explorerPage;

        public ExplorerPagePresenter(IHelperPresenter helperPresenter, IDataHolder dataHolder,
            IStrategyHolder strategyHolder, IBacktestManager backtestManager, IProfileManager profileManager, 
            IEventAggregator eventAggregator, IJournalExportService journalExportService)
        {
            // Every dependency is required; a null argument throws ArgumentNullException naming
            // that parameter.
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

            if (journalExportService == null)
                throw new ArgumentNullException("journalExportService");

            this.helperPresenter = helperPresenter;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;
            this.eventAggregator = eventAggregator;
            this.journalExportService = journalExportService;
        }

        /// <summary>
        /// Set the view for the presenter and subscribes to his events
        /// </summary>
        public void SetView(IExplorerPage explorerPage, object pageDto)
        {
            this.explorerPage = explorerPage;
            // pageDto must not be null, since its text becomes the strategy name.
            this.strategyName = pageDto.ToString();
            // Buttons are first set for bar 0. Validating empty text always disables the Go
            // button, because the parse fails whether or not data exists.
            SetNavigationAvailability(0);
            ValidateBarNumber(String.Empty);
            // The journal is filled before the explorer is scrolled to its first position, which
            // also selects that bar and recomputes the button states.
            UpdateTablesForBacktest();
            ScrollExplorerToFirstPosition();

            // Handlers attached here are detached in View_Closing. Calling SetView again without
            // closing would attach them a second time.
            this.eventAggregator.StrategyRenamed += this.OnStrategyRenamed;
            this.backtestManager.StrategyCalculated += this.OnStrategyCalculated;
            this.backtestManager.StrategyNotCalculated += this.OnStrategyNotCalculated;

            // The helper presenter starts managing the same strategy name that this presenter uses
            // for its lookups.
            this.helperPresenter.StartManage(strategyName);
        }

        /// <summary>
        /// This is a handle for the aplication's form Load event.
        /// </summary>
        public void View_Load()
        {
            this.helperPresenter.View_Load();
        }

        /// <summary>
        /// This is a handle for the form Enter event. 
        /// </summary>
        public void View_Enter()
        {
            this.helperPresenter.View_Enter();
        }

        /// <summary>
        /// This is a handle for the form Leave event.
        /// </summary>
        public void View_Leave()
        {
            this.helperPresenter.View_Leave();
        }

        /// <summary>
        /// Exports data to excel file
        /// </summary>
        public void ExportData(JournalExcelDto dto)
        {
            // Any file name already on the DTO is overwritten from the current strategy name, e.g.
            // "Trend" gives "Trend - Journal.xlsx".
            dto.FileName = strategyName + " - Journal.xlsx";
            journalExportService.ExportData(dto);
        }

        /// <summary>
        /// This is a handle for the form Closing event.
        /// </summary>
        public void View_Closing()
        {
            // The helper is notified first, then the three event handlers attached in SetView are
            // removed.
            this.helperPresenter.View_Closing();

            this.eventAggregator.StrategyRenamed -= this.OnStrategyRenamed;
            this.backtestManager.StrategyCalculated -= this.OnStrategyCalculated;
            this.backtestManager.StrategyNotCalculated -= this.OnStrategyNotCalculated;
        }

        /// <summary>
        /// Handles bar changes
        /// </summary>
        public void SelectedBarChange(int selectedBar)
        {
            IDataSet dataSet = null;
            IProfile profile = null;
            IStatsBuffer statsBuffer = null;

            // Data, profile and stats are fetched again on each call, so the explorer always
            // reflects the latest backtest results. Button availability is then recomputed for the
            // new bar.
            dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));
            profile = profileManager.GetProfile(strategyHolder.StrategyProfileName(strategyName));
            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            explorerPage.UpdateExplorer(dataSet, statsBuffer, profile, selectedBar);
            SetNavigationAvailability(selectedBar);
        }

        /// <summary>
        /// Navigates to the prev bar with ambiguous trades
        /// </summary>
        public void GoToPrevAmbiguous(int selectedBar)
        {
            // resultB starts at selectedBar, so if no ambiguous bar is found the current bar is
            // simply selected again.
            int resultB = selectedBar;
            IStatsBuffer statsBuffer = null;
            int i = default;

            IDataSet dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));
            // The first bar is read before the data check; it is the lowest bar the backward scan
            // may reach.
            int firstbar = strategyHolder.StrategyFirstBar(strategyName);

            if (dataSet == null)
                return;

            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Scans downward from the bar just before the selection to firstbar inclusive. E.g.
            // with selectedBar 10, firstbar 5 and an ambiguous trade on bar 7, bar 7 is selected.
            for (i = selectedBar - 1; i >= firstbar; i--)
            {
                if (statsBuffer.BackTestEval(i) == BacktestEval.AMBIGUOUS_TRADE)
                {
                    resultB = i;
                    break;
                }
            }

            GoToBar(resultB);
        }

        /// <summary>
        /// Navigates to the next bar with ambiguous trades
        /// </summary>
        public void GoToNextAmbiguous(int selectedBar)
        {
            IDataSet dataSet = null;
            int resultB = default;
            int barCount = default;
            IStatsBuffer statsBuffer = null;
            int i = default;

            dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));

            if (dataSet == null)
                return;

            resultB = selectedBar;
            barCount = dataSet.Bars;
            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Scans upward from the bar after the selection to the last bar (Bars - 1). Unlike the
            // backward scan, there is no lower bound from firstbar here.
            for (i = selectedBar + 1; i < barCount; i++)
            {
                if (statsBuffer.BackTestEval(i) == BacktestEval.AMBIGUOUS_TRADE)
                {
                    resultB = i;
                    break;
                }
            }

            GoToBar(resultB);
        }

        /// <summary>
        /// Navigates to the prev bar with a deal
        /// </summary>
        public void GoToPrevDeal(int selectedBar)
        {
            int resultB = selectedBar;
            IStatsBuffer statsBuffer = null;
            int i = default;

            IDataSet dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));
            int firstbar = strategyHolder.StrategyFirstBar(strategyName);

            if (dataSet == null)
                return;

            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // A bar counts as a deal when its summary transaction is neither NONE nor HOLD. The
            // search covers the same backward range as GoToPrevAmbiguous.
            for (i = selectedBar - 1; i >= firstbar; i--)
            {
                if ((statsBuffer.SummaryTrans(i) != Transaction.NONE && statsBuffer.SummaryTrans(i) != Transaction.HOLD))
                {
                    resultB = i;
                    break;
                }
            }

            GoToBar(resultB);
        }

        /// <summary>
        /// Navigates to the next bar with a deal
        /// </summary>
        public void GoToNextDeal(int selectedBar)
        {
            IDataSet dataSet = null;
            int resultB = default;
            int barCount = default;
            IStatsBuffer statsBuffer = null;
            int i = default;

            dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));

            if (dataSet == null)
                return;

            resultB = selectedBar;
            barCount = dataSet.Bars;
            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Same deal test as GoToPrevDeal, scanning forward to the last bar. If nothing is
            // found, the current bar is reselected.
            for (i = selectedBar + 1; i < barCount; i++)
            {
                if (statsBuffer.SummaryTrans(i) != Transaction.NONE && statsBuffer.SummaryTrans(i) != Transaction.HOLD)
                {
                    resultB = i;
                    break;
                }
            }

            GoToBar(resultB);
        }

        /// <summary>
        /// Validates the input for bar number
        /// </summary>
        public void ValidateBarNumber(string text)
        {
            int barNumber = default;
            bool isValid = default;
            IDataSet dataSet = null;
            int firstbar = default;

            isValid = int.TryParse(text, out barNumber);
            dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));

            // Without data the Go button is disabled regardless of the text.
            if (dataSet == null)
            {
                explorerPage.ValidateGoButton(false);
                return;
            }

            firstbar = strategyHolder.StrategyFirstBar(strategyName);
            // The number must lie strictly between firstbar and Bars. E.g. with firstbar 20 and
            // 100 bars, 21 to 99 are accepted, while 20 and 100 are rejected.
            isValid = isValid && barNumber > firstbar && barNumber < dataSet.Bars;

            explorerPage.ValidateGoButton(isValid);
        }

        /// <summary>
        /// Navigates to a bar number
        /// </summary>
        public void GoToBar(string text)
        {
            int barNumber;

            // The typed number is one-based: "50" selects bar index 49. Text that does not parse
            // does nothing.
            if (int.TryParse(text, out barNumber))
                GoToBar(barNumber - 1);
        }

        /// <summary>
        /// Handler for strategy renamed
        /// </summary>
        private void OnStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Renames of other strategies are ignored. For this one, the stored name changes and
            // the helper is given the new name.
            if (this.strategyName != e.OldName)
                return;

            this.strategyName = e.NewName;
            this.helperPresenter.ManageStrategyRenamed(strategyName);
        }

        /// <summary>
        /// Handler for strategy calculated
        /// </summary>
        private void OnStrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            // Only results for this strategy are handled. The journal is rebuilt and the page's
            // currently selected bar is reselected, which redraws the explorer and the button
            // states for the new stats.
            if (e.StrategyName != strategyName)
                return;

            UpdateTablesForBacktest();
            GoToBar(explorerPage.SelectedBar);
        }

        /// <summary>
        /// Handler for when backtestManager does not calculate successfully strategy
        /// </summary>
        private void OnStrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            if (e.StrategyName != strategyName)
                return;

            // After a failed calculation the journal is rebuilt and the view is reset to bar 0.
            UpdateTablesForBacktest();
            SetNavigationAvailability(0);
            SelectedBarChange(0);
        }

        /// <summary>
        /// Scrolls explorer to the first position
        /// </summary>
        private void ScrollExplorerToFirstPosition()
        {
            IStatsBuffer statsBuffer = null;
            int bar = default;

            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Without a stats buffer nothing is scrolled or selected.
            if (statsBuffer == null)
                return;

            // With no positions, the buffer's FirstBar is used; otherwise the bar of the first
            // position coordinate. E.g. if the first position opened on bar 42, the explorer
            // starts at 42.
            bar = statsBuffer.PositionsTotal == 0 ? statsBuffer.FirstBar : statsBuffer.PosCoordinates[0].Bar;
            GoToBar(bar);
            SetNavigationAvailability(bar);
        }

        /// <summary>
        /// Navigates to a bar
        /// </summary>
        private void GoToBar(int bar)
        {
            // Scrolling happens before the refresh so the page shows the bar it then describes.
            explorerPage.ScrollToBar(bar);
            SelectedBarChange(bar);
        }

        /// <summary>
        /// Updates the tables for backtest
        /// </summary>
        private void UpdateTablesForBacktest()
        {
            IDataSet dataSet = null;
            string profileName = null;
            IProfile profile = null;
            IStatsBuffer statsBuffer = null;

            dataSet = dataHolder.GetData(strategyHolder.StrategyDataId(strategyName));
            profileName = strategyHolder.StrategyProfileName(strategyName);
            profile = profileManager.GetProfile(profileName);
            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Rebuilds the journal from freshly fetched data, stats buffer and profile.
            explorerPage.UpdateJournal(dataSet, statsBuffer, profile);
        }

        /// <summary>
        /// Enables and disables navigation buttons
        /// </summary>
        private void SetNavigationAvailability(int bar)
        {
            DataId dataSourceId = default;
            IDataSet dataSet = null;
            int firstbar = default;
            IStatsBuffer statsBuffer = null;
            int barCount = default;
            bool setPrevDeal = default;
            bool setNextDeal = default;
            bool setPrevAmbiguous = default;
            bool setNextAmbiguous = default;
            int prevBar = default;
            int nextBar = default;
            int i = default;
            int i1 = default;

            dataSourceId = strategyHolder.StrategyDataId(strategyName);
            dataSet = dataHolder.GetData(dataSourceId);
            firstbar = strategyHolder.StrategyFirstBar(strategyName);
            statsBuffer = backtestManager.GetStatsBuffer(strategyName);

            // Missing data or stats disables all four navigation buttons.
            if (dataSet == null || statsBuffer == null)
            {
                explorerPage.SetPreviousAmbiguousEnable(false);
                explorerPage.SetNextAmbiguousEnable(false);
                explorerPage.SetPreviousDealEnable(false);
                explorerPage.SetNextDealEnable(false);
                return;
            }

            barCount = dataSet.Bars;
            setPrevDeal = false;

            // Backward scans run only when bar is above firstbar, covering bar - 1 down to
            // firstbar. These are the same range and tests as GoToPrevDeal and GoToPrevAmbiguous,
            // so an enabled button means the jump will find a target.
            if (bar > firstbar)
            {
                prevBar = bar - 1;
                for (; prevBar >= firstbar; prevBar--)
                {
                    if (statsBuffer.SummaryTrans(prevBar) != Transaction.NONE &&
                        statsBuffer.SummaryTrans(prevBar) != Transaction.HOLD)
                    {
                        setPrevDeal = true;
                        break;
                    }
                }
            }

            setNextDeal = false;

            // Forward scans cover bar + 1 to barCount - 1. E.g. with 100 bars and bar 99, the loop
            // runs zero times and the Next buttons stay disabled.
            if (bar < barCount)
            {
                nextBar = bar + 1;
                for (; nextBar < barCount; nextBar++)
                {
                    if (statsBuffer.SummaryTrans(nextBar) != Transaction.NONE &&
                        statsBuffer.SummaryTrans(nextBar) != Transaction.HOLD)
                    {
                        setNextDeal = true;
                        break;
                    }
                }
            }

            setPrevAmbiguous = false;

            if (bar > firstbar)
            {
                i = bar - 1;
                for (; i >= firstbar; i--)
                {
                    if (statsBuffer.BackTestEval(i) == BacktestEval.AMBIGUOUS_TRADE)
                    {
                        setPrevAmbiguous = true;
                        break;
                    }
                }
            }

            setNextAmbiguous = false;

            if (bar < barCount)
            {
                i1 = bar + 1;
                for (; i1 < barCount; i1++)
                {
                    if (statsBuffer.BackTestEval(i1) == BacktestEval.AMBIGUOUS_TRADE)
                    {
                        setNextAmbiguous = true;
                        break;
                    }
                }
            }

            // All four states are applied together after every scan has finished.
            explorerPage.SetPreviousAmbiguousEnable(setPrevAmbiguous);
            explorerPage.SetNextAmbiguousEnable(setNextAmbiguous);
            explorerPage.SetPreviousDealEnable(setPrevDeal);
            explorerPage.SetNextDealEnable(setNextDeal);
        }
    }
}
