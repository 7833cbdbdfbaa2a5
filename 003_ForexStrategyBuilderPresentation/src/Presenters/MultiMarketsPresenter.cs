/*
 * Runs one strategy's backtest across a user-edited list of markets, each a DataId shown as a
 * tagged option on the page. SetView stores the page and takes the strategy name from pageDto. It
 * then restores the saved markets, validates them and subscribes to events from the event
 * aggregator, the data source manager, the multi-markets service and the backtest manager, and
 * shows any backtest already calculated. Start and stop clicks drive the multi-markets service,
 * whose progress and result events update the page, and ServiceReady re-enables the controls.
 * strategyName is the shared key: it filters backtest events, keys the market holder and follows
 * renames. View_Closing removes the same handlers, stops a running calculation and saves the
 * markets back to the holder.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class MultiMarketsPresenter : IMultiMarketsPresenter
    {
        #region Helping fields

        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IMultiMarketsService multiMarketsService;
        private readonly IMultiMarketsHolder multiMarketsHolder;
        private readonly IHelperPresenter helperPresenter;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Set in SetView and used by almost every other member, so SetView must come first.
        /// </summary>
        private IMultiMarketsPage multiMarketsPage;
        /// <summary>
        /// Taken from pageDto in SetView and replaced when that strategy is renamed; events for
        /// other strategy names are ignored by comparing against it.
        /// </summary>
        private string strategyName;

        #endregion Helping fields

        #region Interface Members

        /// <summary>
        /// Markets are loaded and validated before the event handlers are attached, so no
        /// data-source or backtest event reaches a half-filled page.
        /// </summary>
        public void SetView(IMultiMarketsPage multiMarketsPage, object pageDto)
        {
            BacktestObject backtestObject = default(BacktestObject);
            try
            {
                // Dependencies
                this.multiMarketsPage = multiMarketsPage;
                // A null pageDto throws here; the exception is published and rethrown before
                // anything is loaded or subscribed.
                strategyName = pageDto.ToString();

                // LoadMarkets must run before ValidateOptions, because validation reports an error
                // when the page holds no markets.
                LoadMarkets();
                ValidateOptions();

                // Event handlers
                eventAggregator.StrategyRenamed += EventAggregator_StrategyRenamed;

                dataSourceManager.DataSourcesListChanged += DataSourceManager_DataSourcesListChanged;
                dataSourceManager.SymbolsListChanged += DataSourceManager_SymbolsListChanged;

                multiMarketsService.BacktestReady += MultiMarketsService_BacktestReady;
                multiMarketsService.ProgressChanged += MultiMarketsService_ProgressChanged;
                multiMarketsService.ServiceReady += MultiMarketsService_ServiceReady;

                backtestManager.StrategyCalculated += BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated += BacktestManager_StrategyNotCalculated;

                // Show the backtest if it is calculated
                backtestObject = backtestManager.GetBacktestObject(strategyName);
                // A strategy that already has a backtest object shows its chart and statistics at
                // once instead of waiting for a new calculation.
                if (backtestObject != null)
                {
                    ShowBalanceChart(backtestObject);
                    ShowAccountStats(backtestObject);
                }

                // The helper is started last, with the current strategy name.
                helperPresenter.StartManage(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, multiMarketsPage, pageDto, backtestObject);
                throw;
            }
        }

        public void View_Load()
        {
            try
            {
                helperPresenter.View_Load();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Handlers are removed first, so nothing updates the page during shutdown. The page's
        /// current markets are then saved to the holder under the strategy's DataId, which is where
        /// LoadMarkets reads them the next time SetView runs.
        /// </summary>
        public void View_Closing()
        {
            StrategyBusyEventArgs data = default(StrategyBusyEventArgs);
            try
            {
                // Unregister event handlers
                eventAggregator.StrategyRenamed -= EventAggregator_StrategyRenamed;
                dataSourceManager.DataSourcesListChanged -= DataSourceManager_DataSourcesListChanged;
                dataSourceManager.SymbolsListChanged -= DataSourceManager_SymbolsListChanged;
                multiMarketsService.BacktestReady -= MultiMarketsService_BacktestReady;
                multiMarketsService.ProgressChanged -= MultiMarketsService_ProgressChanged;
                multiMarketsService.ServiceReady -= MultiMarketsService_ServiceReady;
                backtestManager.StrategyCalculated -= BacktestManager_StrategyCalculated;
                backtestManager.StrategyNotCalculated -= BacktestManager_StrategyNotCalculated;

                // Stop the calculation if it is running.
                if (multiMarketsService.IsWorking)
                {
                    // ServiceReady is already unsubscribed above, so its switch back to Ready
                    // cannot run here; the Ready status is broadcast directly through the
                    // aggregator instead.
                    multiMarketsService.Stop();

                    data = new StrategyBusyEventArgs(
                        strategyName,
                        BusyStatus.Ready);
                    eventAggregator.OnStrategyBusyChanged(data);
                }

                // Update the UI
                multiMarketsPage.SetStartStopButton(StartStopStatus.Stop);

                // Save the objects to the holder
                multiMarketsHolder.SetMarkets(strategyHolder.StrategyDataId(strategyName),
                                                    multiMarketsPage.GetMarkets());

                // Clear chart && account statistics
                multiMarketsPage.ClearChart();
                multiMarketsPage.ClearStats();

                // Closing is passed on to the helper presenter only after the page has been
                // cleared.
                helperPresenter.View_Closing();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, data);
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

        public void ControlStrip_StartStopClick(StartStopStatus status)
        {
            try
            {
                // The status passed in is the one the click has just switched the button to.
                // Start means nothing was running, so a click starts a run.
                if (status == StartStopStatus.Start)
                {
                    // Start & Busy
                    StartCalculation();
                }
                else
                {
                    // Stop & Available
                    multiMarketsPage.SetStartStopButtonEnable(false);
                    // The button stays disabled after Stop; only the ServiceReady handler enables
                    // it again and restores the options.
                    multiMarketsService.Stop();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, status);
                throw;
            }
        }

        public void Option_Changed()
        {
            try
            {
                ValidateOptions();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A new market starts as the strategy's own DataId. It is added while change reporting is
        /// off, and validation runs only after reporting is back on.
        /// </summary>
        public void AddMarket_Clicked()
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;

                DataId dataId = strategyHolder.StrategyDataId(strategyName);
                // Goes through the same AddMarket routine as LoadMarkets, so the new option gets a
                // fresh tag from the service.
                this.AddMarket(dataId);

                multiMarketsPage.IsReportChanges = true;

                ValidateOptions();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// optionTag picks which market option gets the symbol list of its newly chosen source;
        /// reporting is off meanwhile, so filling the list raises no change.
        /// </summary>
        public void Option_DataSourceChanged(int optionTag, DataId dataId)
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;

                // Update the data source
                multiMarketsPage.SetSymbols(optionTag, dataSourceManager.GetSymbols(dataId.Source));

                multiMarketsPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, optionTag, dataId);
                throw;
            }
        }

        public void Option_OptionClosing(int optionTag)
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;

                // Remove the Market
                multiMarketsPage.RemoveMarket(optionTag);
                // Validation runs right after removal, so removing the last market brings up the
                // no-markets message.
                ValidateOptions();

                multiMarketsPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, optionTag);
                throw;
            }
        }

        #endregion Interface Members

        #region Constructor

        /// <summary>
        /// All ten dependencies are required; the first null one found throws ArgumentNullException
        /// named after its parameter, and tm is kept as translationManager.
        /// </summary>
        public MultiMarketsPresenter(
            IMultiMarketsService multiMarketsService, IMultiMarketsHolder multiMarketsHolder, IHelperPresenter helperPresenter,
            IDataHolder dataHolder, IStrategyHolder strategyHolder, IBacktestManager backtestManager, IEventAggregator eventAggregator,
            IDataSourceManager dataSourceManager, ISettings settings, ITranslationManager tm)
        {
            // Dependencies validations
            if (multiMarketsService == null)
            {
                throw new ArgumentNullException("multiMarketsService");
            }

            if (multiMarketsHolder == null)
            {
                throw new ArgumentNullException("multiMarketsHolder");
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

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (dataSourceManager == null)
            {
                throw new ArgumentNullException("dataSourceManager");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (tm == null)
            {
                throw new ArgumentNullException("tm");
            }

            // Dependencies assignment
            this.multiMarketsService = multiMarketsService;
            this.multiMarketsHolder = multiMarketsHolder;
            this.helperPresenter = helperPresenter;

            // Dependencies assignment
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.eventAggregator = eventAggregator;
            this.dataSourceManager = dataSourceManager;
            this.settings = settings;
            translationManager = tm;
        }

        #endregion Constructor

        /// <summary>
        /// Shows at most one message, in priority order: missing data files, then no markets, then
        /// no calculated backtest; an empty string clears the message. For example, with no markets
        /// and no backtest only the no-markets text appears, because the not-calculated check runs
        /// only when no message is set yet.
        /// </summary>
        private void ValidateOptions()
        {
            string validationErrorMessage = string.Empty;
            try
            {
                IEnumerable<DataId> userUsedDataSets = strategyHolder.StrategyUsedDataId(strategyName);
                // The data sets checked are the ones the strategy uses, not the market list; Any
                // stops at the first DataId whose data is missing.
                if (userUsedDataSets.Any(IsDataMissing))
                {
                    multiMarketsPage.SetValidationErrorMessage(translationManager.T("Interface", "Data files wanted. Change market or provide files."));
                    return;
                }

                validationErrorMessage = multiMarketsPage.GetMarkets().Any() ? string.Empty : translationManager.T("Interface", "There are no markets. Add at least one market.");
                if (backtestManager.GetBacktestObject(strategyName) == null && string.IsNullOrEmpty(validationErrorMessage))
                {
                    validationErrorMessage = translationManager.T("Interface", "The strategy is not calculated.");
                }

                multiMarketsPage.SetValidationErrorMessage(validationErrorMessage);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, validationErrorMessage);
                throw;
            }
        }

        /// <summary>
        /// Each DataId saved for the strategy's DataId becomes an option through AddMarket, all
        /// with change reporting off.
        /// </summary>
        private void LoadMarkets()
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;
                multiMarketsHolder.GetMarkets(strategyHolder.StrategyDataId(strategyName)).ToList().ForEach(this.AddMarket);
                multiMarketsPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The page gets every source name, the symbols of this market's own source and a tag from
        /// the service, which later identifies the option in Option_DataSourceChanged and
        /// Option_OptionClosing.
        /// </summary>
        private void AddMarket(DataId dataId)
        {
            string[] allSourceNames = default(string[]);
            string[] symbols = default(string[]);
            int nextTag = default(int);
            try
            {
                allSourceNames = dataSourceManager.DataSourceNames;
                symbols = dataSourceManager.GetSymbols(dataId.Source);
                nextTag = multiMarketsService.GetNextTag();
                multiMarketsPage.AddMarket(allSourceNames, symbols, dataId, nextTag);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, allSourceNames, symbols, nextTag);
                throw;
            }
        }

        /// <summary>
        /// Only a rename of this page's strategy is taken up; the new name then keys all later
        /// lookups and is passed on to the helper presenter.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            try
            {
                if (strategyName != e.OldName)
                {
                    return;
                }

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
        /// Starts the multitest & busy status
        /// </summary>
        private void StartCalculation()
        {
            // The markets are collected inside the try so that the exception log can show which
            // ones were sent.
            DataId[] dataIdArray = null;
            try
            {
                {
                    // The strategy is marked Busy and the page locked before the service starts;
                    // ServiceReady reverses all of these steps.
                    helperPresenter.SetStrategyBusyStatus(BusyStatus.Busy);

                    multiMarketsPage.SetOptionsEnabled(false);
                    multiMarketsPage.DisableSideBar(BusyStatus.Busy);
                    multiMarketsPage.UpdateProgress(0);
                    multiMarketsPage.UpdateCalculations(0);

                    // Clear chart & account statistics
                    multiMarketsPage.ClearChart();
                    // Previous results are cleared and both progress numbers reset to 0 before the
                    // run starts.
                    multiMarketsPage.ClearStats();

                    // Start the calculation
                    dataIdArray = multiMarketsPage.GetMarkets().Distinct().ToArray();
                    // Distinct drops markets that are equal by DataId equality, so a market
                    // entered twice is sent once.
                    multiMarketsService.Start(strategyName, dataIdArray);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataIdArray);
                throw;
            }
        }

        /// <summary>
        /// Builds one line from the stats buffer's first bar to the last bar, pairing each bar time
        /// with the balance at the same index. With FirstBar 20 and 100 bars it has 80 points, and
        /// it is empty if FirstBar is at or past Bars. The line is labelled with the data set's
        /// normalised DataId string.
        /// </summary>
        private void ShowBalanceChart(BacktestObject backtestObject)
        {
            BalanceChartDto balanceChartDto = default(BalanceChartDto);
            IDataSet dataSet = default(IDataSet);
            string text = default(string);
            LineChartDto lineChartDto = default(LineChartDto);
            DataId dataId = default(DataId);
            int i = default(int);
            try
            {
                balanceChartDto = backtestObject.BalanceChartDto;
                dataSet = backtestObject.Backtester.DataSet;
                int firstBar = backtestObject.StatsBuffer.FirstBar;
                dataId = dataSet.DataId;
                text = dataId.ToNormalizedString();
                lineChartDto = new LineChartDto
                {
                    Text = text
                };
                
                for (i = firstBar; i < dataSet.Bars; i++)
                {
                    // Balance is indexed by bar number, so it must have at least as many entries
                    // as the data set has bars.
                    lineChartDto.Line.Add(dataSet.Time[i], balanceChartDto.Balance[i]);
                }

                multiMarketsPage.UpdateChart(lineChartDto);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, backtestObject, balanceChartDto, dataSet, text, lineChartDto, dataId, i);
                throw;
            }
        }

        /// <summary>
        /// Prepends the data source and the chart name to the backtest's account statistics,
        /// translates the records and sends them to the page together with the balance data, data
        /// set and profile.
        /// </summary>
        private void ShowAccountStats(BacktestObject backtestObject)
        {
            BalanceChartDto balanceChartDto = default(BalanceChartDto);
            IDataSet dataSet = default(IDataSet);
            string dataSetName = default(string);
            List<InfoRecord> accountInfoRecords = default(List<InfoRecord>);
            IProfile profile = default(IProfile);
            DataId dataId = default(DataId);
            InfoRecord value = default(InfoRecord);
            try
            {
                balanceChartDto = backtestObject.BalanceChartDto;
                dataSet = backtestObject.Backtester.DataSet;
                dataId = dataSet.DataId;
                dataSetName = dataId.ToShortString();

                // Account Statistics
                accountInfoRecords = backtestObject.AccountStatsInfoRecords.ToList();
                // ToList made a new list, so these inserts at positions 0 and 1 leave the backtest
                // object's own records unchanged.
                value = new InfoRecord
                {
                    Name = translationManager.T("Interface", "Data source"),
                    Value = dataSet.DataId.Source
                };
                accountInfoRecords.Insert(0, value);

                value = new InfoRecord
                {
                    Name = translationManager.T("Statistics", "Chart"),
                    Value = dataSetName
                };
                accountInfoRecords.Insert(1, value);

                profile = backtestObject.Backtester.Profile;
                multiMarketsPage.UpdateStats(translationManager.TranslateInfoRecords(accountInfoRecords.ToArray()),
                                                balanceChartDto,
                                                dataSet,
                                                profile);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, backtestObject, balanceChartDto, dataSet, dataSetName, accountInfoRecords, profile, dataId, value);
                throw;
            }
        }

        private void MultiMarketsService_BacktestReady(object sender, StrategyBacktestEventArgs e)
        {
            try
            {
                // Each ready result goes through the same chart and statistics routines that
                // SetView uses.
                ShowBalanceChart(e.BacktestObject);
                ShowAccountStats(e.BacktestObject);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MultiMarketsService_ProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // Progress feeds the progress indicator and Progress1 the calculations counter.
                multiMarketsPage.UpdateProgress(e.Progress);
                multiMarketsPage.UpdateCalculations(e.Progress1);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MultiMarketsService_ServiceReady(object sender, EventArgs e)
        {
            try
            {
                // Reverses StartCalculation and the stop click: the options, side bar and button
                // are enabled again and the strategy goes back to Ready.
                multiMarketsPage.SetOptionsEnabled(true);
                multiMarketsPage.EnableSideBar();
                multiMarketsPage.SetStartStopButton(StartStopStatus.Stop);
                multiMarketsPage.SetStartStopButtonEnable(true);
                helperPresenter.SetStrategyBusyStatus(BusyStatus.Ready);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void DataSourceManager_SymbolsListChanged(object sender, DataSourceChangedEventArgs e)
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;
                // Only the named source's symbol lists are refreshed, with change reporting off
                // during the update.
                multiMarketsPage.UpdateSymbols(e.DataSourceName, dataSourceManager.GetSymbols(e.DataSourceName));
                multiMarketsPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void DataSourceManager_DataSourcesListChanged(object sender, EventArgs e)
        {
            try
            {
                multiMarketsPage.IsReportChanges = false;
                // The source choices of every option are replaced with the current names, with
                // change reporting off.
                multiMarketsPage.UpdateDataSources(dataSourceManager.DataSourceNames);
                multiMarketsPage.IsReportChanges = true;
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
                // Ignores other strategies, and also ignores this one while a multi-market run is
                // active, so its results are not cleared mid-run.
                if (e.StrategyName != strategyName)
                {
                    return;
                }

                if (multiMarketsService.IsWorking)
                {
                    return;
                }

                // Revalidates, so the not-calculated message shows, then clears the chart and
                // statistics of the old backtest.
                ValidateOptions();

                multiMarketsPage.ClearChart();
                multiMarketsPage.ClearStats();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void BacktestManager_StrategyCalculated(object sender, StrategyCalculatedEventArgs e)
        {
            BacktestObject backtestObject = default(BacktestObject);
            try
            {
                // The same two guards apply as for StrategyNotCalculated, and a missing backtest
                // object ends the handler as well.
                if (e.StrategyName != strategyName)
                {
                    return;
                }

                if (multiMarketsService.IsWorking)
                {
                    return;
                }

                backtestObject = backtestManager.GetBacktestObject(strategyName);
                if (backtestObject == null)
                {
                    return;
                }

                ValidateOptions();

                ShowBalanceChart(backtestObject);
                ShowAccountStats(backtestObject);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, backtestObject);
                throw;
            }
        }

        private bool IsDataMissing(DataId dataId)
        {
            try
            {
                // A DataId counts as missing when the data holder reports no data for it.
                return !dataHolder.IsData(dataId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId);
                throw;
            }
        }
    }
}
