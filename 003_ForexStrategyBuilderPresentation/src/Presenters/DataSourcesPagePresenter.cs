/*
 * Sits between the data sources page view and the data source, strategy, data and trader services.
 * It fills the page from the data source manager, writes the user's edits back, and imports symbol
 * properties from an XML file, another data source or a trader connection. SetView must run first:
 * it stores the view every other method writes to and subscribes to strategy-usage and
 * trader-connection events, which View_Closing detaches before saving the data sources. Most
 * methods add context to the exception and rethrow it; the three symbol import methods show an
 * error box instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class DataSourcesPagePresenter : IDataSourcesPagePresenter
    {
        #region Private readonly

        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly IEventAggregator eventAggregator;
        private readonly IImportInstrumentXml importInstrumentXml;
        private readonly IIoHelper ioHelper;
        private readonly IStrategyHolder strategyHolder;
        private readonly ITraderManager traderManager;

        #endregion

        #region Private fields

        /// <summary>
        /// The view this presenter drives. Only SetView assigns it, so any other public method
        /// called before SetView fails when it touches the page.
        /// </summary>
        private IDataSourcesPage dataSourcesPage;

        #endregion

        public DataSourcesPagePresenter(IDataSourceManager dataSourceManager, IDirStructure dirStructure,
            IStrategyHolder strategyHolder, IDataHolder dataHolder, IDialogService dialogService,
            IImportInstrumentXml importInstrumentXml, IIoHelper ioHelper, ITraderManager traderManager,
            IEventAggregator eventAggregator)
        {
            // Every dependency is required. A null argument throws ArgumentNullException naming
            // that parameter before any field is assigned.
            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (dataHolder == null) throw new ArgumentNullException("dataHolder");
            if (dialogService == null) throw new ArgumentNullException("dialogService");
            if (importInstrumentXml == null) throw new ArgumentNullException("importInstrumentXml");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (traderManager == null) throw new ArgumentNullException("traderManager");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");

            this.dataSourceManager = dataSourceManager;
            this.dirStructure = dirStructure;
            this.strategyHolder = strategyHolder;
            this.dataHolder = dataHolder;
            this.dialogService = dialogService;
            this.importInstrumentXml = importInstrumentXml;
            this.ioHelper = ioHelper;
            this.traderManager = traderManager;
            this.eventAggregator = eventAggregator;
        }

        #region Public methods

        public void SetView(IDataSourcesPage dataSourcesPage, object pageDto)
        {
            try
            {
                // The null check sits inside the try, so the rethrown exception still carries the
                // presenter, the view and the page DTO in its Data.
                if (dataSourcesPage == null) throw new ArgumentNullException("dataSourcesPage");
                this.dataSourcesPage = dataSourcesPage;

                this.dataSourcesPage.DataSourceNames = this.dataSourceManager.DataSourceNames;
                // A non-null pageDto selects the source named by its ToString, so a string DTO
                // "Broker" selects "Broker". Otherwise the manager's last used source is
                // preselected.
                this.dataSourcesPage.SelectedDataSourceName = (pageDto != null)
                    ? pageDto.ToString()
                    : this.dataSourceManager.LastUsedDataSourceName;

                // Each subscription here is matched by an unsubscription in View_Closing. Every
                // extra SetView call adds another handler instance for each event.
                this.strategyHolder.DataSourcesUsageChanged += this.StrategyHolder_DataSourcesUsageChanged;
                this.eventAggregator.TraderConnectionConnected += this.EventAggregator_TraderConnectionConnected;
                this.eventAggregator.TraderConnectionClosed += this.EventAggregator_TraderConnectionClosed;
            }
            catch (Exception ex)
            {
                // The catch records the presenter and the arguments in ex.Data for diagnostics.
                // The bare throw keeps the original stack trace.
                ex.Data["object"] = this;
                ex.Data["dataSourcesPage"] = dataSourcesPage;
                ex.Data["pageDto"] = pageDto;
                throw;
            }
        }

        public void DataSourcesReordered(string[] dataSourcesNames)
        {
            try
            {
                // The new order comes straight from the view. This method does not call
                // SaveDataSources; saving happens in AddDataSource or View_Closing.
                this.dataSourceManager.ReorderDataSources(dataSourcesNames);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourcesNames"] = dataSourcesNames;
                throw;
            }
        }

        public bool CanAddDataSource(string dataSourceName)
        {
            try
            {
                // The validity rules belong entirely to the manager; the presenter adds no checks
                // of its own.
                return this.dataSourceManager.IsValidNewDataSourceName(dataSourceName);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                throw;
            }
        }

        public void AddDataSource(string dataSourceName, bool isCopy, string sourceName, string directory, bool isCreateDir)
        {
            try
            {
                // With isCreateDir and no directory, the folder is named after the source: name
                // "Broker" with an empty directory creates and registers directory "Broker".
                // Without isCreateDir, the directory is passed on exactly as received, even if
                // empty.
                if (isCreateDir)
                {
                    if (string.IsNullOrEmpty(directory))
                        directory = dataSourceName;

                    this.dataSourceManager.CreateDirIfDoesNotExist(directory);
                }

                // When isCopy is set, sourceName is saved as the new source under the new name and
                // directory. Otherwise sourceName is ignored and the source is added from the name
                // and directory alone.
                if (isCopy)
                    this.dataSourceManager.SaveAsDataSource(sourceName, dataSourceName, directory);
                else
                    this.dataSourceManager.AddDataSource(dataSourceName, directory);

                // The name list is refreshed before the new name is selected, so the view already
                // contains it. The new-directory field is cleared and the sources are saved only
                // after the add succeeded.
                this.dataSourcesPage.DataSourceNames = this.dataSourceManager.DataSourceNames;
                this.dataSourcesPage.SelectedDataSourceName = dataSourceName;
                this.dataSourcesPage.NewDataDirectory = string.Empty;
                this.dataSourceManager.SaveDataSources();            
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                ex.Data["isCopy"] = isCopy;
                ex.Data["sourceName"] = sourceName;
                ex.Data["directory"] = directory;
                ex.Data["isCreateDir"] = isCreateDir;
                throw;
            }
        }

        public void DeleteDataSource(string dataSourceName)
        {
            try
            {
                // Nothing is released or deleted unless the user confirms in the view.
                if (!this.dataSourcesPage.ConfirmDelete(dataSourceName)) return;
                // Cached bar and intrabar data are released before the source is deleted. Only the
                // data whose IDs are in the strategy's UsedDataIdList is kept.
                this.dataHolder.ReleaseLongData();
                this.dataHolder.ReleaseUnusedData(this.strategyHolder.UsedDataIdList);
                this.dataHolder.ReleaseUnusedIntrabarData(this.strategyHolder.UsedDataIdList);
                this.dataSourceManager.DeleteDataSource(dataSourceName);
                // If the deleted source was the last used one, the last-used name falls back to a
                // fixed default source name, so it does not keep naming the removed source.
                if (this.dataSourceManager.LastUsedDataSourceName == dataSourceName)
                    this.dataSourceManager.LastUsedDataSourceName = "FSB Demo data";
                // Only the name list is refreshed; the selection is left to the view.
                this.dataSourcesPage.DataSourceNames = this.dataSourceManager.DataSourceNames;
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                throw;
            }
        }

        public void View_Closing()
        {
            try
            {
                // Detaches the handlers SetView attached, then saves the data sources, so the
                // manager's current state is written when the page closes.
                this.strategyHolder.DataSourcesUsageChanged -= this.StrategyHolder_DataSourcesUsageChanged;
                this.eventAggregator.TraderConnectionConnected -= this.EventAggregator_TraderConnectionConnected;
                this.eventAggregator.TraderConnectionClosed -= this.EventAggregator_TraderConnectionClosed;
                this.dataSourceManager.SaveDataSources();
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                throw;
            }
        }

        public void SelectedDataSourceChanged(string dataSourceName)
        {
            try
            {
                // A source can be deleted only if the manager allows it and the current strategy
                // does not use it. StrategyHolder_DataSourcesUsageChanged applies the same rule
                // when usage changes.
                bool canDelete = this.dataSourceManager.CanDeleteDataSource(dataSourceName)
                    && !this.strategyHolder.IsDataSource(dataSourceName);
                this.dataSourcesPage.SetCanDeleteSelectedDataSource(canDelete);
                // IsReportChanges is cleared before the settings fields are loaded from the stored
                // source and set again once all are filled, bracketing the whole load.
                this.dataSourcesPage.IsReportChanges = false;
                IDataSource dataSource = this.dataSourceManager.GetDataSource(dataSourceName);
                this.dataSourcesPage.SettingsDataDirectory = dataSource.DataDirectory;
                this.dataSourcesPage.SettingsDescription = dataSource.Description;
                this.dataSourcesPage.IsCutOffBadData = dataSource.IsCutOffBadData;
                this.dataSourcesPage.IsCutOffSatSunData = dataSource.IsCutOffSatSunData;
                this.dataSourcesPage.IsCheckDataAtLoad = dataSource.IsCheckDataAtLoad;
                this.dataSourcesPage.IsFillInDataGaps = dataSource.IsFillInDataGaps;
                this.dataSourcesPage.IsCacheDataFiles = dataSource.IsCacheDataFiles;

                // The import candidates are all other sources: sources {A, B, C} with B selected
                // give {A, C}. When the selected source is the only one, the previous import list
                // stays in the view and only the enabled flag turns off.
                string[] importDataSourceNames = this.dataSourceManager.DataSourceNames
                    .Where(str => str != dataSourceName).ToArray();

                if (importDataSourceNames.Length != 0)
                    this.dataSourcesPage.ImportDataSourceNames = importDataSourceNames;

                this.dataSourcesPage.ImportDataSourceEnabled = importDataSourceNames.Length != 0;

                this.dataSourcesPage.IsReportChanges = true;
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                throw;
            }
        }

        public void BrowseFolder()
        {
            string directory = null;
            try
            {
                // A cancelled browse returns null, and this method still writes it to
                // NewDataDirectory, clearing the field. SettingsBrowseFolder instead keeps the old
                // value.
                directory = BrowseDataDir();
                this.dataSourcesPage.NewDataDirectory = directory;
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["directory"] = directory;
                throw;
            }
        }

        public void SettingsBrowseFolder()
        {
            string directory = null;
            try
            {
                directory = BrowseDataDir();
                // A null or empty result, such as a cancelled dialog, leaves the current settings
                // directory unchanged.
                if (!string.IsNullOrEmpty(directory))
                    this.dataSourcesPage.SettingsDataDirectory = directory;
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["directory"] = directory;
                throw;
            }
        }

        public void ApplyChanges(string dataSourceName, string directory, string description)
        {
            IDataSource dataSource = null;
            try
            {
                // The directory and description come from the arguments, while the five flags are
                // read from the page at call time. The edited object is then handed back to the
                // manager under the same name.
                dataSource = this.dataSourceManager.GetDataSource(dataSourceName);
                dataSource.DataDirectory = directory;
                dataSource.Description = description;
                dataSource.IsCutOffBadData = this.dataSourcesPage.IsCutOffBadData;
                dataSource.IsCutOffSatSunData = this.dataSourcesPage.IsCutOffSatSunData;
                dataSource.IsCheckDataAtLoad = this.dataSourcesPage.IsCheckDataAtLoad;
                dataSource.IsFillInDataGaps = this.dataSourcesPage.IsFillInDataGaps;
                dataSource.IsCacheDataFiles = this.dataSourcesPage.IsCacheDataFiles;

                this.dataSourceManager.ChangeDataSource(dataSourceName, dataSource);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                ex.Data["directory"] = directory;
                ex.Data["description"] = description;
                ex.Data["dataSource"] = dataSource;
                throw;
            }
        }

        public void OpenDataDir(string dataSourceName)
        {
            string dir = null;
            try
            {
                // The manager resolves the full directory path from the source name, and the IO
                // helper opens that folder.
                dir = this.dataSourceManager.GetFullDataDirPath(dataSourceName);
                this.ioHelper.OpenFolder(dir);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataSourceName"] = dataSourceName;
                ex.Data["dir"] = dir;
                throw;
            }
        }

        public void ReloadDataFiles()
        {
            // The locals are declared outside the try so the catch can record how far the loop
            // got, including the current DataId and enumerator.
            System.Collections.Generic.List<DataId> busyDataIdList = null;
            System.Collections.Generic.List<DataId>.Enumerator usedDataIdListsEnumerator =
                default(System.Collections.Generic.List<DataId>.Enumerator);
            DataId dataId = null;
            try
            {
                // BusyDataIdList holds the data in use now. Everything else, including long data,
                // is released first, so only those entries stay loaded.
                busyDataIdList = this.strategyHolder.BusyDataIdList;

                this.dataHolder.ReleaseLongData();
                this.dataHolder.ReleaseUnusedData(busyDataIdList);
                this.dataHolder.ReleaseUnusedIntrabarData(busyDataIdList);

                // Each ID the strategy uses that is not busy is fetched again through GetData.
                // Example: with used {A, B} and busy {A}, B is released and then reloaded, while A
                // is left untouched.
                usedDataIdListsEnumerator = this.strategyHolder.UsedDataIdList.GetEnumerator();
                while (usedDataIdListsEnumerator.MoveNext())
                {
                    dataId = usedDataIdListsEnumerator.Current;
                    if (!busyDataIdList.Contains(dataId))
                        this.dataHolder.GetData(dataId);
                }
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["busyDataIdList"] = busyDataIdList;
                ex.Data["usedDataIdListsEnumerator"] = usedDataIdListsEnumerator;
                ex.Data["dataId"] = dataId;
                throw;
            }
        }

        #region Symbols manipulation

        public void ImportInstrumentXml_Clicked()
        {
            string path = null;
            XmlDocument instrumentsDocument = null;
            System.Collections.Generic.Dictionary<string, InstrumentProperties> instrumentPropertiesDictionary = null;
            string symbol = null;
            StringBuilder resultAllInstruments = null;
            string[] allInstruments = null;
            int instrumentEnumerator;
            string instrumentName = null;
            InstrumentProperties instrumentProperty = null;
            try
            {
                // Instruments XML file
                path = System.IO.Path.Combine(this.ioHelper.ProgramFilesFolder, @"Forex Strategy Builder\User Files\System\instruments.xml");
                // The file is looked for under the program files folder first. Only when it is
                // absent is the user asked to pick one, with the default path offered; cancelling
                // ends the import quietly.
                if (!this.ioHelper.FileExists(path))
                {
                    path = this.dialogService.OpenSymbolsDialog(path);
                    if (string.IsNullOrEmpty(path))
                        return;
                }

                instrumentsDocument = this.ioHelper.LoadXmlDocument(path);
                // A null document also ends the import without any message.
                if (instrumentsDocument == null)
                    return;

                instrumentPropertiesDictionary = this.importInstrumentXml.ParseInstruments(instrumentsDocument);

                // All instruments go into the data source selected on the page, held in symbol
                // here. Each is added first if missing, then ChangeSymbol writes the parsed
                // properties, so existing symbols are overwritten too.
                allInstruments = instrumentPropertiesDictionary.Keys.ToArray();
                symbol = this.dataSourcesPage.SelectedDataSourceName;
                resultAllInstruments = new StringBuilder();
                for (instrumentEnumerator = 0; instrumentEnumerator < allInstruments.Length; instrumentEnumerator++)
                {
                    instrumentName = allInstruments[instrumentEnumerator];
                    instrumentProperty = instrumentPropertiesDictionary[instrumentName];

                    if (!this.dataSourceManager.IsSymbol(symbol, instrumentName))
                        this.dataSourceManager.AddSymbol(symbol, instrumentName, instrumentProperty.InstrType);
                    this.dataSourceManager.ChangeSymbol(symbol, instrumentName, instrumentProperty);

                    // AppendLine plus an extra NewLine leaves a blank line between instrument
                    // reports in the info box.
                    resultAllInstruments.AppendLine(this.ReportInstrumentProperty(instrumentProperty) + Environment.NewLine);
                }

                this.dialogService.ShowInfoBox(resultAllInstruments.ToString(), "Symbol Import in " + symbol);
            }
            catch (Exception ex)
            {
                // The import methods do not rethrow. Any failure, including in parsing, shows its
                // message in an error box and stops the import, possibly after some symbols were
                // already written.
                this.dialogService.ShowErrorBox(ex.Message, "Symbol Import");
            }
        }

        public void ImportDataSource_Click(string source)
        {
            string currentSource = null;
            StringBuilder result = null;
            string[] symbols = null;
            int symbolsEnumerator;
            string symbolName = null;
            InstrumentProperties instrumentProperty = null;

            currentSource = this.dataSourcesPage.SelectedDataSourceName;
            // Importing a source into itself is refused before any work is done; this check sits
            // outside the try.
            if (source == currentSource)
            {
                this.dialogService.ShowErrorBox("Wrong Data Sources", "Symbol Import");
                return;
            }

            try
            {
                result = new StringBuilder();
                // Each symbol's stored properties are read from the source and applied to the
                // current source the same way as in the XML import: added if missing, then
                // overwritten.
                symbols = this.dataSourceManager.GetSymbols(source);
                for (symbolsEnumerator = 0; symbolsEnumerator < symbols.Length; symbolsEnumerator++)
                {
                    symbolName = symbols[symbolsEnumerator];
                    instrumentProperty = this.dataSourceManager.GetSymbol(source, symbolName);

                    if (!this.dataSourceManager.IsSymbol(currentSource, symbolName))
                        this.dataSourceManager.AddSymbol(currentSource, symbolName, instrumentProperty.InstrType);
                    this.dataSourceManager.ChangeSymbol(currentSource, symbolName, instrumentProperty);

                    result.AppendLine(this.ReportInstrumentProperty(instrumentProperty) + Environment.NewLine);
                }

                this.dialogService.ShowInfoBox(result.ToString(), "Symbol Import in " + currentSource);
            }
            catch (Exception ex)
            {
                this.dialogService.ShowErrorBox(ex.Message, "Symbol Import");
            }
        }

        public void ImportMT4_Click(int connectionId)
        {
            InstrumentProperties instrumentProperties = null;
            string symbol = null;
            string source = null;
            string result = null;

            // An ID that is not among the trader manager's connections is rejected up front with
            // an error box.
            if (!this.traderManager.Connections.Contains(connectionId))
            {
                this.dialogService.ShowErrorBox("Wrong Connection ID.", "Symbol Import");
                return;
            }

            try
            {
                // The symbol properties come from the connection's data set. The type, price
                // currency and comment are then set from the symbol name before storing.
                instrumentProperties = (InstrumentProperties)this.traderManager
                    .GetTraderActions(connectionId).Data.Set.Properties;
                symbol = instrumentProperties.Symbol;
                // A non-empty validation message means the symbol does not pass as Forex, so
                // it is imported as CFD.
                if (!string.IsNullOrEmpty(this.dataSourceManager.ValidateSymbolName(symbol, InstrumentType.Forex)))
                    instrumentProperties.InstrType = InstrumentType.CFD;
                // For Forex, the price currency is the fourth to sixth characters and the comment
                // pairs the two halves: "EURUSD" gives PriceIn "USD" and comment "EUR vs USD". Any
                // other type gets PriceIn "USD" and a comment like "XAUUSD CFD".
                instrumentProperties.PriceIn = instrumentProperties.InstrType == InstrumentType.Forex
                    ? symbol.Substring(3, 3) : "USD";
                instrumentProperties.Comment = instrumentProperties.InstrType == InstrumentType.Forex
                    ? string.Format("{0} vs {1}", symbol.Substring(0, 3), symbol.Substring(3, 3))
                    : string.Format("{0} {1}", symbol, instrumentProperties.InstrType);

                source = this.dataSourcesPage.SelectedDataSourceName;
                // The single symbol is added to the selected source if missing and then
                // overwritten with these properties.
                if (!this.dataSourceManager.IsSymbol(source, instrumentProperties.Symbol))
                    this.dataSourceManager.AddSymbol(source, instrumentProperties.Symbol, instrumentProperties.InstrType);
                this.dataSourceManager.ChangeSymbol(source, instrumentProperties.Symbol, instrumentProperties);
                
                result = this.ReportInstrumentProperty(instrumentProperties);

                this.dialogService.ShowInfoBox(result, "Symbol Import in " + source);
            }
            catch (Exception ex)
            {
                this.dialogService.ShowErrorBox(ex.Message, "Symbol Import");
            }
        }

        #region Mt4 import

        public void ConnectionIdChanged()
        {
            try
            {
                this.SetImportMt4Enabled ();
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                throw;
            }
        }

        /// <summary>
        /// Builds the one-symbol summary used in import reports. The placeholder indexes are not in
        /// argument order: Comment ({7}) appears on the first line, and Lot size ({6}) comes before
        /// Spread ({3}).
        /// </summary>
        private string ReportInstrumentProperty(InstrumentProperties instrumentProperties)
        {
            try
            {
                return string.Format(
                "Imported: {0}, Type: {1}, Comment: {7},\r\nDigits: {2}, Lot size: {6}, Spread: {3}, Swaps: {4}, {5}, Commission: {8}",
                instrumentProperties.Symbol, instrumentProperties.InstrType, instrumentProperties.Digits,
                instrumentProperties.Spread, instrumentProperties.SwapLong, instrumentProperties.SwapShort, 
                instrumentProperties.LotSize, instrumentProperties.Comment, instrumentProperties.Commission);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["instrumentProperties"] = instrumentProperties;
                throw;
            }
        }

        /// <summary>
        /// Both connection events just recompute the MT4 import enabled state, since the set of
        /// open connections changed.
        /// </summary>
        private void EventAggregator_TraderConnectionClosed(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                this.SetImportMt4Enabled ();
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["sender"] = sender;
                ex.Data["e"] = e;
                throw;
            }
        }

        private void EventAggregator_TraderConnectionConnected(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                this.SetImportMt4Enabled ();
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["sender"] = sender;
                ex.Data["e"] = e;
                throw;
            }
        }

        /// <summary>
        /// The MT4 import action is enabled only while the connection ID chosen on the page is
        /// among the trader manager's current connections. Connection events and
        /// ConnectionIdChanged all land here.
        /// </summary>
        private void SetImportMt4Enabled()
        {
            try
            {
                this.dataSourcesPage.SetImportFromMT4Enabled(
                    this.traderManager.Connections.Contains(this.dataSourcesPage.Mt4ImportConnectionId));
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                throw;
            }
        }

        #endregion // Mt4 import

        #endregion // Symbols manipulation

        #endregion

        #region Private methods

        /// <summary>
        /// Opens the folder dialog at the data root and strips the root prefix from the choice.
        /// With PathData "C:\Data" and a choice of "C:\Data\Broker", the result is "Broker". A
        /// folder outside the root keeps its full path, and a cancelled dialog (null) returns null.
        /// </summary>
        private string BrowseDataDir()
        {
            string dataPath = null, result = null;

            try
            {
                dataPath = this.dirStructure.PathData;
                result = this.dataSourcesPage.BrowseDataFolder(dataPath);
                if (result == null)
                    return null;

                result = result.Replace(dataPath + "\\", "");
                return result;
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["dataPath"] = dataPath;
                ex.Data["result"] = result;
                throw;
            }
        }

        /// <summary>
        /// Re-evaluates only the delete permission of the currently selected source when the
        /// strategy's use of data sources changes; the other settings fields are not reloaded.
        /// </summary>
        private void StrategyHolder_DataSourcesUsageChanged(object sender, EventArgs e)
        {
            string selectedDataSourceName = null;
            bool canDelete = false;
            try
            {
                selectedDataSourceName = this.dataSourcesPage.SelectedDataSourceName;
                canDelete = this.dataSourceManager.CanDeleteDataSource(selectedDataSourceName)
                    && !this.strategyHolder.IsDataSource(selectedDataSourceName);
                this.dataSourcesPage.SetCanDeleteSelectedDataSource(canDelete);
            }
            catch (Exception ex)
            {
                ex.Data["object"] = this;
                ex.Data["sender"] = sender;
                ex.Data["e"] = e;
                ex.Data["selectedDataSourceName"] = selectedDataSourceName;
                ex.Data["canDelete"] = canDelete;
                throw;
            }
        }

        #endregion
    }
}
