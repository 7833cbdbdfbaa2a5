/*
 * Drives a journal view for one strategy, whose name is taken from the page DTO in SetView.
 * SetView stores the view, fills it once through UpdateJournal, then subscribes to rename and
 * backtest events. View_Closing removes the same three handlers, so the two calls belong together.
 * UpdateJournal resolves the strategy's profile, its data set and its backtest stats buffer by
 * name and hands all three to the view. Each method other than the constructor publishes any
 * exception with its context and then rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class JournalPagePresenter : IJournalPagePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IEventAggregator eventAggregator;
        private readonly IHelperPresenter helperPresenter;
        private readonly IJournalExportService journalExportService;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Key for every lookup, event filter and export file name; it changes only when a rename
        /// event names the current value.
        /// </summary>
        private string strategyName;
        private IJournalPage journalPage;

        /// <summary>
        /// Null dependencies are rejected at construction, so a missing service fails here rather
        /// than on the first event.
        /// </summary>
        public JournalPagePresenter(IHelperPresenter helperPresenter, IDataHolder dataHolder,
                                    IStrategyHolder strategyHolder, IBacktestManager backtestManager,
                                    IProfileManager profileManager, IEventAggregator eventAggregator,
                                    IJournalExportService journalExportService)
        {
            if (helperPresenter == null) throw new ArgumentNullException("helperPresenter");
            if (dataHolder == null) throw new ArgumentNullException("dataHolder");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (backtestManager == null) throw new ArgumentNullException("backtestManager");
            if (profileManager == null) throw new ArgumentNullException("profileManager");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (journalExportService == null) throw new ArgumentNullException("journalExportService");

            this.helperPresenter      = helperPresenter;
            this.dataHolder           = dataHolder;
            this.strategyHolder       = strategyHolder;
            this.backtestManager      = backtestManager;
            this.profileManager       = profileManager;
            this.eventAggregator      = eventAggregator;
            this.journalExportService = journalExportService;
        }

        public void SetView(IJournalPage journalPage, object pageDto)
        {
            try
            {
                // The check sits inside the try so that this error is also published together with
                // the DTO before it propagates.
                if (journalPage == null) throw new ArgumentNullException("journalPage");

                this.journalPage = journalPage;
                // Whatever the DTO's ToString returns becomes the strategy name; a null DTO fails
                // here and is published and rethrown.
                strategyName = pageDto.ToString();

                // The view must be stored first because UpdateJournal writes to it, and the
                // journal is filled once before any backtest event can arrive.
                UpdateJournal();

                eventAggregator.StrategyRenamed          += EventAggregator_StrategyRenamed;
                backtestManager.StrategyCalculated       += BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated    += BacktestManager_StrategyNotCalculated;

                helperPresenter.StartManage(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, journalPage, pageDto);
                throw;
            }
        }

        public void ExportData(JournalExcelDto dto)
        {
            try
            {
                // Any file name already in the DTO is overwritten; for a strategy named "Trend"
                // this gives "Trend - Journal.xlsx", and after a rename the new name is used.
                dto.FileName = strategyName + " - Journal.xlsx";
                journalExportService.ExportData(dto);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dto);
                throw;
            }
        }

        public void View_Load()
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

        public void View_Closing()
        {
            try
            {
                helperPresenter.View_Closing();

                // Removing the handlers stops rename and backtest events from reaching a closed
                // page and drops the references that the event sources hold to this presenter.
                eventAggregator.StrategyRenamed       -= EventAggregator_StrategyRenamed;
                backtestManager.StrategyCalculated    -= BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated -= BacktestManager_StrategyNotCalculated;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #region Helpers

        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            try
            {
                // Renames of other strategies are ignored; once the name is replaced, every later
                // event filter and export uses the new name.
                if (strategyName != e.OldName) return;

                strategyName = e.NewName;
                // The helper presenter is handed the new name so it tracks the same strategy as
                // this page.
                helperPresenter.ManageStrategyRenamed(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void BacktestManager_StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            try
            {
                // Only backtests of this page's strategy trigger a redraw.
                if (e.StrategyName != strategyName) return;
                UpdateJournal();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void BacktestManager_StrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            try
            {
                // A failed calculation also redraws the page, with whatever stats buffer the
                // backtest manager returns for the strategy at that point.
                if (e.StrategyName != strategyName) return;
                UpdateJournal();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void UpdateJournal()
        {
            // Locals are declared before the try and start as null, so the catch can publish
            // whichever values were fetched before a failure.
            string    profileName = null;
            DataId    dataId      = null;
            IDataSet  dataSetLtf  = null;
            IProfile  profile     = null;
            IStatsBuffer statsBuffer = null;
            try
            {
                // The profile name and data id come from the strategy holder and are then resolved
                // to objects, so this order cannot be swapped.
                profileName = strategyHolder.StrategyProfileName(strategyName);
                dataId      = strategyHolder.StrategyDataId(strategyName);
                dataSetLtf  = dataHolder.GetData(dataId);
                profile     = profileManager.GetProfile(profileName);
                statsBuffer = backtestManager.GetStatsBuffer(strategyName);

                journalPage.UpdateJournal(dataSetLtf, statsBuffer, profile);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profileName, dataId, dataSetLtf, profile, statsBuffer);
                throw;
            }
        }

        #endregion
    }
}
