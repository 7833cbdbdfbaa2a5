/*
 * Fills a statistics panel for the data sets of one strategy's trader connection. SetView resets
 * the panel to a single "Chart" entry and subscribes to connection events; CloseControl removes
 * those handlers and drops the panel. The handlers match events only against the name stored by
 * SetStrategyName. When a connection is connected or becomes active, SetConnection lists that
 * connection's data ids, selects the first one and shows its statistics. Selecting an id or
 * exporting reads the matching data set from the active connection.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class MarketDataStatsPresenter : IMarketDataStatsPresenter
    {
        private readonly IDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private readonly ITranslationManager translationManager;
        private readonly ITraderManager traderManager;

        /// <summary>
        /// -1 means no connection; ResetPanel sets it, and SetConnection replaces it.
        /// </summary>
        private int activeConnectionId;
        private string strategyName;
        private IMarketDataStatsPanel statsPanel;

        public MarketDataStatsPresenter(ITraderManager traderManager, IEventAggregator eventAggregator, IDialogService dialogService,
                                        IIoHelper ioHelper, ILogger logger, ITranslationManager translationManager)
        {
            if (traderManager == null) throw new ArgumentNullException("traderManager");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (dialogService == null) throw new ArgumentNullException("dialogService");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (logger == null) throw new ArgumentNullException("logger");
            if (translationManager == null) throw new ArgumentNullException("translationManager");

            this.traderManager = traderManager;
            this.eventAggregator = eventAggregator;
            this.dialogService = dialogService;
            this.ioHelper = ioHelper;
            this.logger = logger;
            this.translationManager = translationManager;
        }

        public void SetView(IMarketDataStatsPanel statsPanel)
        {
            try
            {
                // The panel is stored before ResetPanel, which writes to it.
                this.statsPanel = statsPanel;
                ResetPanel();

                eventAggregator.TraderConnectionConnected += EventAggregator_TraderConnectionConnected;
                eventAggregator.ActiveConnectionChanged   += EventAggregator_ActiveConnectionChanged;
                eventAggregator.TraderConnectionClosing   += EventAggregator_TraderConnectionClosing;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, statsPanel);
                throw;
            }
        }

        public void SetStrategyName(string name)
        {
            try
            {
                strategyName = name;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, name);
                throw;
            }
        }

        public void SelectedIdChanged(DataId dataId)
        {
            IDataSet dataSetLtf = null;
            try
            {
                // The stored connection may have been removed from the trader manager since it was
                // chosen, so both the -1 marker and registration are checked.
                if (activeConnectionId == -1) return;
                if (!traderManager.ContainsId(activeConnectionId)) return;

                dataSetLtf = traderManager.GetTraderActions(activeConnectionId).Data.GetLtfData(dataId);
                // A missing or empty data set clears the info panel by passing null.
                if (dataSetLtf != null && dataSetLtf.Bars != 0)
                {
                    statsPanel.UpdateInfoPanel(dataSetLtf.CalculateStats().GetInfoRecords(translationManager));
                    return;
                }

                statsPanel.UpdateInfoPanel(null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, dataSetLtf);
                throw;
            }
        }

        public void ExportDataClicked(DataId dataId)
        {
            IDataSet dataSetLtf = null;
            string fileName = null;
            string csvFileName = null;
            string path = null;
            Exception exception = null;
            try
            {
                if (!traderManager.ContainsId(activeConnectionId)) return;

                dataSetLtf = traderManager.GetTraderActions(activeConnectionId).Data.GetLtfData(dataId);
                if (dataSetLtf != null && dataSetLtf.Bars != 0)
                {
                    string str1 = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // The proposed file is on the desktop, named from the symbol and the integer
                    // value of the period; for example, symbol EURUSD with a period value of 60
                    // gives EURUSD60.csv.
                    fileName = string.Format("{0}{1}.csv", dataId.Symbol, (int)dataId.Period);

                    csvFileName = Path.Combine(str1, fileName);
                    path = dialogService.ExportDataDialog(csvFileName);
                    // A null or empty path from the dialog means nothing is written.
                    if (string.IsNullOrEmpty(path)) return;

                    // Write failures are logged together with the file name and kept in the
                    // exception variable, but they are not rethrown, so the export returns
                    // normally.
                    try
                    {
                        ioHelper.WriteTextFile(path, dataSetLtf.ToCsvString());
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        logger.LogError("Cannot write file: {0}, {1}", new object[] {fileName, exception.Message});
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataId, dataSetLtf, fileName, csvFileName, path, exception);
                throw;
            }
        }

        public void CloseControl()
        {
            try
            {
                eventAggregator.TraderConnectionConnected -= EventAggregator_TraderConnectionConnected;
                eventAggregator.ActiveConnectionChanged   -= EventAggregator_ActiveConnectionChanged;
                eventAggregator.TraderConnectionClosing   -= EventAggregator_TraderConnectionClosing;
                // The handlers are removed first, so no event can reach the panel after the
                // reference is dropped.
                statsPanel = null;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        private void EventAggregator_TraderConnectionClosing(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                if (e.StrategyName != strategyName) return;
                // Events carrying the -1 connection id are ignored.
                if (e.ConnectionId == -1) return;

                ResetPanel();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void EventAggregator_TraderConnectionConnected(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                if (e.StrategyName != strategyName) return;
                if (e.ConnectionId == -1) return;

                // Resetting first means that if SetConnection returns early, the panel shows only
                // "Chart". The active-change handler skips the reset, so an early return there
                // leaves the previous list visible.
                ResetPanel();
                SetConnection(e.ConnectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void EventAggregator_ActiveConnectionChanged(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                if (e.StrategyName != strategyName) return;
                if (e.ConnectionId == -1) return;

                SetConnection(e.ConnectionId);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void ResetPanel()
        {
            try
            {
                activeConnectionId = -1;
                statsPanel.SetDataIdList(new[] {"Chart"});
                statsPanel.SelectedDataId = "Chart";
                statsPanel.UpdateInfoPanel(null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        private void SetConnection(int connectionId)
        {
            ITraderActions traderActions = null;
            List<DataId> dataIdCollection = null;
            string[] strArray = null;
            try
            {
                // The id is stored before the checks, so later selections and exports use it even
                // when this method returns early.
                activeConnectionId = connectionId;
                if (!traderManager.ContainsId(activeConnectionId)) return;

                traderActions = traderManager.GetTraderActions(activeConnectionId);
                if (!traderActions.Data.IsConnected) return;

                // The main data id comes first, followed by the loaded lower-timeframe ids in
                // their original order with duplicates dropped; for example, main A with loaded
                // [B, A, C] gives [A, B, C].
                dataIdCollection = new List<DataId> {traderActions.Data.DataId};
                foreach (DataId dataId in traderActions.Data.LoadedLtfDataIdList)
                {
                    if (!dataIdCollection.Contains(dataId)) dataIdCollection.Add(dataId);
                }

                strArray = dataIdCollection.Select(id => id.ToString()).ToArray();
                statsPanel.SetDataIdList(strArray);
                // The first entry is selected, and its statistics are shown directly through
                // SelectedIdChanged.
                statsPanel.SelectedDataId = dataIdCollection[0].ToString();

                SelectedIdChanged(dataIdCollection[0]);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, connectionId, traderActions, dataIdCollection, strArray);
                throw;
            }
        }
    }
}
