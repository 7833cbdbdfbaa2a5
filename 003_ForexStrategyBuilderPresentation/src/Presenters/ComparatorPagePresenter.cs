/*
 * Presents a comparator page for one strategy: it loads the saved comparator options into the
 * page, checks them against data availability and backtest state, and draws a balance chart from
 * the strategy's last backtest. SetView must run first, because it stores the page and subscribes
 * to rename, backtest and comparator-service events; View_Closing removes those same
 * subscriptions. Start and stop clicks go to the comparator service, whose progress and ready
 * events update the page and then restore its controls. The strategyName field is the shared key:
 * every handler filters events by it, and rename events replace it. Each method publishes any
 * exception through ExceptionManager and rethrows it.
 */
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class ComparatorPagePresenter : IComparatorPagePresenter
    {
        #region Private Variables

        private readonly IComparatorService comparatorService;
        private readonly IHelperPresenter helperPresenter;
        private readonly IDataHolder dataHolder;
        private readonly IStrategyHolder strategyHolder;
        private readonly IBacktestManager backtestManager;
        private readonly IProfileManager profileManager;
        private readonly IEventAggregator eventAggregator;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;

        /// <summary>
        /// Set to true in StartComparator and back to false in the ComparatorReady handler;
        /// View_Closing reads it to decide whether a run must be stopped.
        /// </summary>
        private bool isComparatorRunning;
        /// <summary>
        /// Holds the last progress value forwarded to the page, so repeated equal values from the
        /// service do not cause redundant page updates.
        /// </summary>
        private int lastProgress;
        /// <summary>
        /// Comes from pageDto.ToString() in SetView and is replaced on rename; it is the key for
        /// every strategy holder, backtest manager and helper presenter lookup in this class.
        /// </summary>
        private string strategyName;
        private IComparatorPage comparatorPage;
        #endregion Private Variables


        #region ComparatorPagePresenter constructor
        /// <summary>
        /// Rejects each of the nine dependencies with an ArgumentNullException naming the
        /// parameter; no events are subscribed until SetView.
        /// </summary>
        public ComparatorPagePresenter(IComparatorService comparatorService, IHelperPresenter helperPresenter, IDataHolder dataHolder, IStrategyHolder strategyHolder, IBacktestManager backtestManager, IProfileManager profileManager, IEventAggregator eventAggregator, ISettings settings, ITranslationManager tm)
        {
            if (comparatorService == null)
            {
                throw new ArgumentNullException("comparatorService");
            }
            if (helperPresenter == null)
            {
                throw new ArgumentNullException("helperPresenter");
            }
            if (dataHolder == null)
            {
                throw new ArgumentNullException("dataHolder");
            }
            if (strategyHolder == null)
            {
                throw new ArgumentNullException("strategyHolder");
            }
            if (backtestManager == null)
            {
                throw new ArgumentNullException("backtestManager");
            }
            if (profileManager == null)
            {
                throw new ArgumentNullException("profileManager");
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (tm == null)
            {
                throw new ArgumentNullException("tm");
            }
            this.comparatorService = comparatorService;
            this.helperPresenter = helperPresenter;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;
            this.eventAggregator = eventAggregator;
            this.settings = settings;
            translationManager = tm;
        }
        #endregion ComparatorPagePresenter constructor


        #region ComparatorPagePresenter members
        /// <summary>
        /// Sets the Presentation View
        /// </summary>
        /// <param name="comparatorPage"></param>
        /// <param name="pageDto"></param>
        public void SetView(IComparatorPage comparatorPage, object pageDto)
        {
            ComparatorOptions fsbOptions = null;
            try
            {
                this.comparatorPage = comparatorPage;

                // The page receives the result of GetClone; the settings themselves are only
                // written back in OptionChanged.
                fsbOptions = this.settings.ComparatorOptions.GetClone();

                // The options are assigned while IsReportChanges is false, and it is set back to
                // true afterwards, so only later edits happen with reporting on.
                this.comparatorPage.IsReportChanges = false;
                this.comparatorPage.Options = fsbOptions;
                this.comparatorPage.IsReportChanges = true;

                // pageDto must not be null: its ToString result becomes the strategy name, and a
                // null would throw here, be published, and be rethrown.
                this.strategyName = pageDto.ToString();

                // Draw chart
                this.UpdateChart();

                // Validation
                this.ValidateOptions(fsbOptions);

                // Strategy name tracking
                this.eventAggregator.StrategyRenamed += this.EventAggregator_StrategyRenamed;

                // Recalculation.
                this.backtestManager.StrategyCalculated += this.BacktestManager_StrategyCalculated;
                this.backtestManager.StrategyNotCalculated += this.BacktestManager_StrategyNotCalculated;

                // Each subscription in this block has a matching removal in View_Closing; calling
                // SetView a second time without closing would attach every handler twice.
                this.comparatorService.ComparatorReady += this.ComparatorService_ComparatorReady;
                this.comparatorService.CalculationsChanged += this.ComparatorService_CalculationsChanged;

                // Strategy busy tracking
                this.helperPresenter.StartManage(this.strategyName);
            }
            catch (Exception fsbException)
            {
                // Passes the page, DTO and options to the exception publisher as context, and then
                // the bare throw rethrows the exception with its original stack trace.
                ExceptionManager.Publish(fsbException, this, comparatorPage, pageDto, fsbOptions);
                throw;
            }
        }

        /// <summary>
        /// This method must be called by the View on the Load event.
        /// </summary>
        public void View_Load()
        {
            try
            {
                this.helperPresenter.View_Load();
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this);
                throw;
            }
        }

        /// <summary>
        /// This method must be called by the View on the Closing event.
        /// </summary>
        public void View_Closing()
        {
            try
            {
                // The stop and the reset to Ready happen before the handlers are removed, because
                // once ComparatorReady is unsubscribed, that handler can no longer reset the busy
                // status.
                if (this.isComparatorRunning)
                {
                    this.comparatorService.Stop();
                    this.helperPresenter.SetStrategyBusyStatus(BusyStatus.Ready);
                }
                this.eventAggregator.StrategyRenamed -= this.EventAggregator_StrategyRenamed;

                this.backtestManager.StrategyCalculated -= this.BacktestManager_StrategyCalculated;
                this.backtestManager.StrategyNotCalculated -= this.BacktestManager_StrategyNotCalculated;

                this.comparatorService.ComparatorReady -= this.ComparatorService_ComparatorReady;
                this.comparatorService.CalculationsChanged -= this.ComparatorService_CalculationsChanged;

                this.helperPresenter.View_Closing();
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this);
                throw;
            }
        }

        /// <summary>
        /// This method must be called by the View on the Enter event.
        /// </summary>
        public void View_Enter()
        {
            try
            {
                this.helperPresenter.View_Enter();
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this);
                throw;
            }
        }

        /// <summary>
        /// This method must be called by the View on the Leave event.
        /// </summary>
        public void View_Leave()
        {
            try
            {
                this.helperPresenter.View_Leave();
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the StartStop button is pressed.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="options"></param>
        public void ControlStrip_StartStopClick(StartStopStatus status, ComparatorOptions options)
        {
            try
            {
                // On Stop, only the button is disabled here; the ComparatorReady handler is the
                // code that re-enables it and unlocks the options and side bar.
                if (status == StartStopStatus.Start)
                {
                    this.StartComparator(options);
                }
                else
                {
                    this.comparatorPage.SetStartStopButtonEnable(false);
                    this.comparatorService.Stop();
                }
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, status, options);
                throw;
            }
        }

        /// <summary>
        /// Notifies the presenter the comparator options are changed.
        /// </summary>
        /// <param name="options"></param>
        public void OptionChanged(ComparatorOptions options)
        {
            try
            {
                // Settings store a clone, while validation runs on the instance passed in by the
                // page.
                this.settings.ComparatorOptions = options.GetClone();
                this.ValidateOptions(options);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, options);
                throw;
            }
        }
        #endregion ComparatorPagePresenter members


        #region Helpers
        /// <summary>
        /// Starts the comparator calculation of the strategy.
        /// </summary>
        /// <param name="options"></param>
        private void StartComparator(ComparatorOptions options)
        {
            // Prepare strategy
            IStrategy iStrategy = null;

            // Prepare profile
            IProfile iProfile = null;

            try
            {
                // The running flag is set and the page is locked before the strategy and profile
                // are fetched, so the whole run is marked busy from its first step.
                this.isComparatorRunning = true;

                this.comparatorPage.OptionsEnable = false;
                this.comparatorPage.UpdateProgress(0);
                this.comparatorPage.DisableSideBar(BusyStatus.ComparatorRunning);
                this.helperPresenter.SetStrategyBusyStatus(BusyStatus.ComparatorRunning);

                // The run uses a shallow copy of the strategy looked up by name, plus the profile
                // named by that strategy's ProfileName.
                iStrategy = this.strategyHolder.GetStrategyShallowCopy(this.strategyName);
                iProfile = this.profileManager.GetProfile(iStrategy.ProfileName);

                this.comparatorService.Start(options, iProfile, iStrategy);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, options, iStrategy, iProfile);
                throw;
            }
        }

        private void ValidateOptions(ComparatorOptions options)
        {
            string validationMessage = null;

            try
            {
                // Missing data is checked first and ends validation early: Any stops at the first
                // DataId the data holder lacks, and the return skips the method and calculation
                // checks.
                if (strategyHolder.StrategyUsedDataId(strategyName).Any(IsDataMissing))
                {
                    comparatorPage.SetValidationErrorMessage(translationManager.T("Interface", "Data files wanted. Change market or provide files."));
                    return;
                }
                // Example: IsMethodCheck {false, false} gives the no-methods message; {false,
                // true} gives an empty string and moves on to the calculation check.
                validationMessage = (options.IsMethodCheck.Any(isChecked => isChecked)) ? string.Empty : translationManager.T("Interface", "No methods selected. Check at least one method.");
                // The not-calculated message is used only when no earlier message was set, so the
                // no-methods message takes precedence; when every check passes, an empty string
                // reaches the page.
                if ((backtestManager.GetBacktestObject(this.strategyName) == null) && String.IsNullOrEmpty(validationMessage))
                {
                    validationMessage = translationManager.T("Interface", "The strategy is not calculated.");
                }

                this.comparatorPage.SetValidationErrorMessage(validationMessage);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, options, validationMessage);
                throw;
            }
        }

        /// <summary>
        /// Reports the progress number
        /// </summary>
        private void ComparatorService_CalculationsChanged(object sender, ProgressNumberEventArgs e)
        {
            int tickCalculations = 0;
            int tickProgress = 0;
            try
            {
                // Progress is passed to the page as the calculation count on every event, and
                // Progress1 is used as the progress value.
                tickCalculations = e.Progress;
                tickProgress = e.Progress1;

                this.comparatorPage.UpdateCalculations(tickCalculations);
                // Example: if lastProgress is 4 and events arrive with Progress1 values 5, 5 and
                // 6, UpdateProgress is called only for 5 and 6.
                if (this.lastProgress != tickProgress)
                {
                    this.lastProgress = tickProgress;
                    this.comparatorPage.UpdateProgress(tickProgress);
                }
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, sender, e, tickCalculations, tickProgress);
                throw;
            }
        }

        /// <summary>
        /// The calculation is completed.
        /// </summary>
        private void ComparatorService_ComparatorReady(object sender, ComparatorDtoEventArgs e)
        {
            IDataSet dataSet = null;
            try
            {
                // The chart is drawn only when the data set for the strategy's DataId is
                // available, but the controls below are restored either way.
                dataSet = this.dataHolder.GetData(this.strategyHolder.StrategyDataId(this.strategyName));

                if (dataSet != null)
                {
                    this.comparatorPage.UpdateComparatorChart(dataSet, e.ComparatorDto);
                }

                // Clearing the flag means View_Closing will no longer call Stop for this run.
                this.isComparatorRunning = false;

                this.helperPresenter.SetStrategyBusyStatus(BusyStatus.Ready);

                this.comparatorPage.OptionsEnable = true;
                this.comparatorPage.EnableSideBar();
                // The button is set to StartStopStatus.Stop and re-enabled, which undoes the
                // disable done on the stop path of ControlStrip_StartStopClick.
                this.comparatorPage.SetStartStopButton(StartStopStatus.Stop);
                this.comparatorPage.SetStartStopButtonEnable(true);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, sender, e, dataSet);
                throw;
            }
        }

        /// <summary>
        /// Renames the strategy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            try
            {
                // Renames of other strategies are ignored; after the update, all later lookups and
                // event filters use the new name.
                if (this.strategyName != e.OldName)
                {
                    return;
                }

                this.strategyName = e.NewName;
                this.helperPresenter.ManageStrategyRenamed(this.strategyName);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// A strategy is calculated.
        /// </summary>
        private void BacktestManager_StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            try
            {
                // Events for other strategies are ignored. Validation is rerun with the page's
                // current options, because the not-calculated message depends on whether a
                // backtest object now exists.
                if (e.StrategyName != this.strategyName)
                {
                    return;
                }

                this.ValidateOptions(this.comparatorPage.Options);
                this.UpdateChart();
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// The starategy is not calculated.
        /// </summary>
        private void BacktestManager_StrategyNotCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            try
            {
                if (e.StrategyName != this.strategyName)
                {
                    return;
                }

                this.ValidateOptions(this.comparatorPage.Options);
                // With no calculation available, the chart is cleared by passing null for both the
                // data set and the DTO.
                this.comparatorPage.UpdateComparatorChart(null, null);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Builds the chart from the strategy's last backtest. It draws only when the data for the
        /// strategy's DataId is loaded and both the balance chart DTO and the stats buffer exist;
        /// otherwise the chart is cleared with nulls.
        /// </summary>
        private void UpdateChart()
        {
            DataId dataId = null;
            BalanceChartDto balanceChartDto = null;
            IStatsBuffer statsBuffer = null;
            IDataSet dataSet = null;
            double[] balance = null;
            ComparatorDto comparatorDto = null;
            try
            {
                dataId = this.strategyHolder.StrategyDataId(this.strategyName);
                balanceChartDto = this.backtestManager.GetBalanceChartDto(this.strategyName);
                statsBuffer = this.backtestManager.GetStatsBuffer(this.strategyName);
                if (this.dataHolder.IsData(dataId) && (balanceChartDto != null) && (statsBuffer != null))
                {
                    dataSet = this.dataHolder.GetData(dataId);
                    balance = balanceChartDto.Balance;
                    comparatorDto = new ComparatorDto()
                    {
                        FirstBar = balanceChartDto.FirstBar,
                        IsScanPerformed = statsBuffer.IsScanPerformed,
                        IntrabarPeriods = this.dataHolder.IntraBarsPeriods(dataId),
                        TickStats = this.dataHolder.TickStats(dataId)
                    };
                    // MethodResult gets a single entry here, mapping the strategy's own
                    // interpolation method to its balance array; the full comparator results
                    // arrive later through ComparatorReady.
                    comparatorDto.MethodResult.Add(statsBuffer.Strategy.InterpolationMethod, balance);
                    this.comparatorPage.UpdateComparatorChart(dataSet, comparatorDto);
                }
                else
                {
                    this.comparatorPage.UpdateComparatorChart(null, null);
                }
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, dataId, balanceChartDto, statsBuffer, dataSet, balance, comparatorDto);
                throw;
            }
        }
        #endregion Helpers


        #region Predicates
        /// <summary>
        /// Predicate used by ValidateOptions through Any; it returns true when the data holder
        /// reports no data for the given DataId.
        /// </summary>
        private bool IsDataMissing(DataId dataId)
        {
            try
            {
                return !this.dataHolder.IsData(dataId);
            }
            catch (Exception fsbException)
            {
                ExceptionManager.Publish(fsbException, this, dataId);
                throw;
            }
        }
        #endregion Predicates
    }
}
