#region

using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

#endregion

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Presenter for the download screen: it keeps the downloader's settings in sync with the page,
    /// adds missing symbols to the chosen source, and reloads the data in use once an import
    /// finishes.
    /// </summary>
    public class DataFeedPresenter : IDataFeedPresenter
    {
        private readonly IDataDownloadManager dataDownloadManager;
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        private IDataFeedPage dataFeedPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFeedPresenter"/> class.
        /// </summary>
        /// <param name="dataDownloadManager">The i data download manager.</param>
        /// <param name="dataSourceManager">The i data source manager.</param>
        /// <param name="dataHolder">The i data holder.</param>
        /// <param name="strategyHolder">The i strategy holder.</param>
        /// <param name="settings">The i settings.</param>
        /// <param name="tm">The translation manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// dataDownloadManager
        /// or
        /// dataSourceManager
        /// or
        /// dataHolder
        /// or
        /// strategyHolder
        /// or
        /// settings
        /// or
        /// tm
        /// </exception>
        public DataFeedPresenter(IDataDownloadManager dataDownloadManager, IDataSourceManager dataSourceManager,
            IDataHolder dataHolder, IStrategyHolder strategyHolder, ISettings settings,
            ITranslationManager tm)
        {
            if (dataDownloadManager == null) throw new ArgumentNullException("dataDownloadManager");
            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
            if (dataHolder == null) throw new ArgumentNullException("dataHolder");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (settings == null) throw new ArgumentNullException("settings");
            if (tm == null) throw new ArgumentNullException("tm");

            this.dataDownloadManager = dataDownloadManager;
            this.dataSourceManager = dataSourceManager;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.settings = settings;
            this.translationManager = tm;
        }

        /// <summary>
        /// Sets the view.
        /// </summary>
        /// <param name="dataFeedPage">The data feed page.</param>
        /// <param name="pageDto">The page data transfer object.</param>
        public void SetView(IDataFeedPage dataFeedPage, object pageDto)
        {
            this.dataFeedPage = dataFeedPage;
            // Reporting stays off while the page is filled, so the page raises no change events
            // for values the presenter sets itself; it is turned back on only after every field is
            // set.
            this.dataFeedPage.IsReportChanges = false;
            this.SetFields();
            this.dataFeedPage.SetSymbols(this.dataDownloadManager.Settings.AvailableSymbols,
                this.dataDownloadManager.Settings.CheckedSymbols);
            this.SetTimeZoneComboBox();
            this.dataFeedPage.SetBusyStatus(this.dataDownloadManager.IsRunning);
            this.dataFeedPage.IsReportChanges = true;
            // The handlers are attached on every SetView call and detached in View_Closing, so
            // each SetView needs a matching close or the page gets every event more than once.
            this.dataDownloadManager.ProgressChanged += this.DataDownloadManager_ProgressChanged;
            this.dataDownloadManager.MessageShown += this.DataDownloadManager_MessageShown;
            this.dataDownloadManager.ImportFinished += this.DataDownloadManager_ImportFinished;
            this.dataSourceManager.DataSourcesListChanged += this.DataSourceManager_DataSourcesListChanged;
        }

        /// <summary>
        /// Sets the time zone combo box.
        /// </summary>
        private void SetTimeZoneComboBox()
        {
            List<TimeZoneInfo> list = null;
            string value = null;
            this.dataFeedPage.SetIsChangeTimeZone(this.dataDownloadManager.Settings.IsChangeTimeZone);
            // Only whole-hour offsets strictly between -12 and +12 are offered. A zone at +5:30 is
            // left out because its Minutes part is 30, and a zone at +12:00 is left out by the
            // second filter.
            list =
                TimeZoneInfo.GetSystemTimeZones().Where(timeZone => timeZone.BaseUtcOffset.Minutes == 0)
                    .Where(timeZone => timeZone.BaseUtcOffset.Hours < 12).Where(
                        timeZone => timeZone.BaseUtcOffset.Hours > -12)
                    .ToList();

            this.dataFeedPage.SetTimeZones(
                list.Select(timeZone => timeZone.DisplayName)
                    .ToArray());

            // If no zone is stored, or the stored zone is not in the filtered list, it falls back
            // to UTC when that id is listed, otherwise to the machine's local zone when that is
            // listed, and otherwise to the first listed zone.
            if (string.IsNullOrEmpty(this.dataDownloadManager.Settings.TimeZoneId) ||
                list.All(this.IsNotSelectedTimeZone))
            {
                this.dataDownloadManager.Settings.TimeZoneId = list.Any(timeZone => timeZone.Id == "UTC")
                                                                  ? "UTC"
                                                                  : list.Any(timeZone => timeZone.Id == TimeZoneInfo.Local.Id)
                                                                        ? TimeZoneInfo.Local.Id
                                                                        : list.First().Id;
            }

            // The fallback above always picks a zone from the list, so First finds a match.
            value = list.First(IsSelectedTimeZone).DisplayName;
            this.dataFeedPage.SetTimeZone(value);
        }

        /// <summary>
        /// Handles the Load event of the View control.
        /// </summary>
        public void View_Load()
        {
            this.settings.IsFirstDataImport = false;
        }

        /// <summary>
        /// Handles the Closing event of the View control.
        /// </summary>
        public void View_Closing()
        {
            this.dataDownloadManager.ProgressChanged -= this.DataDownloadManager_ProgressChanged;
            this.dataDownloadManager.MessageShown -= this.DataDownloadManager_MessageShown;
            this.dataDownloadManager.ImportFinished -= this.DataDownloadManager_ImportFinished;
            this.dataSourceManager.DataSourcesListChanged -= this.DataSourceManager_DataSourcesListChanged;

            // Settings are read back from the page only on closing and then saved, so symbols
            // checked while the page is open are kept only by closing it.
            this.dataDownloadManager.Settings.SelectedDataSource = this.dataFeedPage.GetSelectedDataSourceName();
            this.dataDownloadManager.Settings.CheckedSymbols = this.dataFeedPage.SelectedSymbols;
            this.dataDownloadManager.SaveSettings();
        }

        /// <summary>
        /// Handles the Enter event of the View control.
        /// </summary>
        public void View_Enter()
        {
            this.dataFeedPage.SetBusyStatus(this.dataDownloadManager.IsRunning);
            this.dataFeedPage.SetProgress(this.dataDownloadManager.Progress);
            this.dataFeedPage.AppendLogMessage(this.dataDownloadManager.OutputLog);
        }

        /// <summary>
        /// Handles the Leave event of the View control.
        /// </summary>
        public void View_Leave()
        {
        }

        /// <summary>
        /// Handles the Click event of the Download button.
        /// </summary>
        public void Download_Click()
        {
            string[] checkedSymbols = this.dataFeedPage.SelectedSymbols;
            string text = this.dataFeedPage.GetSelectedDataSourceName();
            // A second click while a download is running, or a click with no symbols checked, does
            // nothing. SetBusyStatus(true) is reached only when a download really starts.
            if (this.dataDownloadManager.IsRunning) return;

            if (checkedSymbols.Length == 0)
                return;

            this.dataFeedPage.SetBusyStatus(true);
            // Checked symbols that the chosen source does not know yet are registered before the
            // download, as InstrumentType.Forex when the name passes as a Forex symbol, else as
            // InstrumentType.Unknown, and each addition is written to the log.
            checkedSymbols.ToList().ForEach(symbol =>
            {
                if (this.dataSourceManager.IsSymbol(text, symbol))
                    return;
                bool isForex = string.IsNullOrEmpty(this.dataSourceManager.ValidateSymbolName(symbol, InstrumentType.Forex));
                this.dataSourceManager.AddSymbol(text, symbol, isForex ? InstrumentType.Forex : InstrumentType.Unknown);
                this.dataFeedPage.AppendLogMessage(
                    string.Format(this.translationManager.T("General", "The symbol {0} was added to data source {1}."), symbol,
                        text));
            });
            // Held data is freed before the download starts, and data still busy with the strategy
            // is kept. ImportFinished then reloads the used data from the new files.
            this.ReleaseUnusedData();
            IDataSource dataSource = this.dataSourceManager.GetDataSource(text);
            string dataDirPath = this.dataSourceManager.GetFullDataDirPath(text);
            this.dataDownloadManager.DownloadDataSets(checkedSymbols, dataSource, dataDirPath);
        }

        /// <summary>
        /// Occurs when the selected extrenal data source has changed.
        /// </summary>
        /// <param name="selectedDataSourceName">Name of the selected data source.</param>
        public void SelectedDataSourceChanged(string selectedDataSourceName)
        {
            this.dataDownloadManager.Settings.SelectedDataSource = selectedDataSourceName;
        }

        /// <summary>
        /// Handles the TimeZoneChanged event of the View control.
        /// </summary>
        /// <param name="timeZoneName">The time zone name.</param>
        public void TimeZoneChanged(string timeZoneName)
        {
            // The page lists display names, so the id is found again by display name. First throws
            // if no system zone has exactly this name.
            this.dataDownloadManager.Settings.TimeZoneId = TimeZoneInfo.GetSystemTimeZones()
                                                                  .First(timeZone => timeZone.DisplayName == timeZoneName).Id;
        }

        /// <summary>
        /// Handles the IsChangeTimeZone_Changed event of the View control.
        /// </summary>
        public void IsChangeTimeZone_Changed()
        {
            this.dataDownloadManager.Settings.IsChangeTimeZone = this.dataFeedPage.GetIsChangeTimeZone();
        }

        /// <summary>
        /// Releases the unused data.
        /// </summary>
        private void ReleaseUnusedData()
        {
            List<DataId> busyDataIdList = this.strategyHolder.BusyDataIdList;
            this.dataHolder.ReleaseLongData();
            this.dataHolder.ReleaseUnusedData(busyDataIdList);
            this.dataHolder.ReleaseUnusedIntrabarData(busyDataIdList);
        }

        /// <summary>
        /// Sets the fields.
        /// </summary>
        private void SetFields()
        {
            this.dataFeedPage.DataSourceNames = this.dataSourceManager.DataSourceNames;
            // A saved source that no longer exists is replaced by the last used source, so the
            // page never selects a missing name.
            this.dataFeedPage.SetSelectedDataSourceName(
                this.dataSourceManager.DataSourceNames.Contains(this.dataDownloadManager.Settings.SelectedDataSource)
                    ? this.dataDownloadManager.Settings.SelectedDataSource
                    : this.dataSourceManager.LastUsedDataSourceName);
        }

        /// <summary>
        /// Reloads only the used data of the given source that is not already busy. Busy entries
        /// are still in memory because ReleaseUnusedData keeps them.
        /// </summary>
        private void LoadUsedData(string dataSourceName)
        {
            List<DataId> busyIds = this.strategyHolder.BusyDataIdList;
            this.strategyHolder.UsedDataIdList.Where(dataId =>
            {
                if (dataId.Source == dataSourceName)
                    return !busyIds.Contains(dataId);
                return false;
            }).ToList().ForEach(LoadData);
        }

        /// <summary>
        /// Handles the ImportFinished event of the IDataDownloadManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void DataDownloadManager_ImportFinished(object sender, EventArgs e)
        {
            // The source is read from the page when the import finishes, not when it starts, so
            // changing the selection mid-download reloads a different source.
            this.LoadUsedData(this.dataFeedPage.GetSelectedDataSourceName());
            this.dataFeedPage.SetBusyStatus(false);
        }

        /// <summary>
        /// Handles the MessageShown event of the IDataDownloadManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextMessageEventArgs" /> instance containing the event data.</param>
        private void DataDownloadManager_MessageShown(object sender, TextMessageEventArgs e)
        {
            this.dataFeedPage.AppendLogMessage(e.Message);
        }

        /// <summary>
        /// Handles the ProgressChanged event of the IDataDownloadManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ProgressNumberEventArgs" /> instance containing the event data.</param>
        private void DataDownloadManager_ProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            this.dataFeedPage.SetProgress(e.Progress);
        }

        /// <summary>
        /// Handles the DataSourcesListChanged event of the IDataSourceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void DataSourceManager_DataSourcesListChanged(object sender, EventArgs e)
        {
            this.SetFields();
        }

        private bool IsNotSelectedTimeZone(TimeZoneInfo timeZone)
        {
            return timeZone.Id != this.dataDownloadManager.Settings.TimeZoneId;
        }

        private bool IsSelectedTimeZone(TimeZoneInfo timeZone)
        {
            return timeZone.Id == this.dataDownloadManager.Settings.TimeZoneId;
        }

        private void LoadData(DataId dataId)
        {
            this.dataHolder.GetData(dataId);
        }
    }
}
