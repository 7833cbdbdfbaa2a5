/*
 * Keeps an in-memory registry of data source configurations, each mapping symbol names to
 * instrument properties, and manages loading, saving, creating, copying, reordering and deleting
 * them through the settings file layer. LoadDataSources fills the registry from the names listed
 * in settings.DataSources and then from DataSource_*.json files in the system directory.
 * SaveDataSources writes each entry back and rebuilds that same list, so settings.DataSources
 * serves as the persisted index shared by both. Symbol methods edit the instrument dictionaries of
 * registered sources, filling exchange rates for new symbols from downloaded forex rates, and the
 * Validate methods return a translated message or an empty string. Changes are announced through
 * DataSourcesListChanged, DataSourceChanged and SymbolsListChanged.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Core.Interfaces;
using System.IO;
using System.Text.RegularExpressions;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// It is a class for maintaining data sources
    /// It does not contain any logic for work with flat data files
    /// </summary>
    /// <remarks>
    /// Dies ist eine Klasse für die Verwaltung von Datenquellen.
    /// Es enthält keine Logik für die Arbeit mit Daten-Dateien.
    /// </remarks>
    public class DataSourceManager : IDataSourceManager
    {
        #region Private fields
        /// <summary>
        /// Supplies PathData, the root for data directories given without a backslash, and
        /// PathSystem, where the DataSource_*.json files are searched and deleted.
        /// </summary>
        private readonly IDirStructure dirStructure;
        private readonly ISettings settings;
        private readonly ILogger logger;
        /// <summary>
        /// Performs the actual file loading, saving, deleting and directory creation; this class
        /// only builds the names and paths it passes in.
        /// </summary>
        private readonly ISettingsFileIo settingsFileIo;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Used to reject names with bad characters and to list the data source files on disk.
        /// </summary>
        private readonly IIoHelper ioHelper;
        /// <summary>
        /// Downloads forex rates and gives currency descriptions when a new symbol is added.
        /// </summary>
        private readonly ICurrencyHelper currencyHelper;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Registry keyed by data source name with the default case-sensitive string comparer.
        /// DataSourceNames and SaveDataSources read its key order, and ReorderDataSources replaces
        /// the whole dictionary to set that order.
        /// </summary>
        private Dictionary<string, IDataSource> dataSources = new Dictionary<string, IDataSource>();
        /// <summary>
        /// Held only in memory, unlike the data source name, which lives in settings; the
        /// LastUsedSymbol getter checks it against the current source on each read.
        /// </summary>
        private string lastUsedSymbol = "EURUSD";
        /// <summary>
        /// Held only in memory and returned without any check.
        /// </summary>
        private DataPeriod lastUsedPeriod = DataPeriod.D1;
        #endregion Private fields

        #region Events
        /// <summary>
        /// Raised only by ChangeDataSource, carrying the name of the replaced source.
        /// </summary>
        public event EventHandler<DataSourceChangedEventArgs> DataSourceChanged;
        /// <summary>
        /// Raised after the registry's set or order of sources changes: load, add, reorder and
        /// delete.
        /// </summary>
        public event EventHandler<EventArgs> DataSourcesListChanged;
        /// <summary>
        /// Raised after symbols of one source are added, deleted or reordered, carrying that
        /// source's name.
        /// </summary>
        public event EventHandler<DataSourceChangedEventArgs> SymbolsListChanged;
        #endregion Events

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DataSourceManager(
            IDirStructure dirStructure, 
            ISettings settings, 
            ILogger logger, 
            ISettingsFileIo settingsFileIo, 
            IStrategyHolder strategyHolder, 
            IIoHelper ioHelper, 
            ICurrencyHelper currencyHelper,
            ITranslationManager translationManager)
        {
            // Each missing dependency throws ArgumentNullException with the parameter name before
            // any field is assigned, so a constructed instance always has all eight dependencies.
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (settings == null) throw new ArgumentNullException("settings");
            if (logger == null) throw new ArgumentNullException("logger");
            if (settingsFileIo == null) throw new ArgumentNullException("settingsFileIo");
            if (strategyHolder == null) throw new ArgumentNullException("strategyHolder");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (currencyHelper == null) throw new ArgumentNullException("currencyHelper");
            if (translationManager == null) throw new ArgumentNullException("translationManager");
            this.dirStructure = dirStructure;
            this.settings = settings;
            this.logger = logger;
            this.settingsFileIo = settingsFileIo;
            this.strategyHolder = strategyHolder;
            this.ioHelper = ioHelper;
            this.currencyHelper = currencyHelper;
            this.translationManager = translationManager;
        }
        #endregion Constructor

        #region IDataSourceManager Members
        #region Data sources
        /// <summary>
        /// Gets the data source names
        /// </summary>
        public string[] DataSourceNames
        {
            get
            {
                try
                {
                    // ToArray makes a new array, so callers can iterate it while the registry
                    // changes.
                    return dataSources.Keys.ToArray();
                }
                catch (Exception ex)
                {
                    // Each catch block in this class passes the exception and the member's inputs
                    // and locals to ExceptionManager.Publish, then uses a bare throw so the caller
                    // gets the original exception and stack trace.
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets and sets the last used data source name
        /// </summary>
        public string LastUsedDataSourceName
        {
            get
            {
                try
                {
                    // Reading has a side effect: if the stored name has no registry entry, for
                    // example after a failed load, the setting is rewritten to "FSB Demo data"
                    // before it is returned.
                    if (!dataSources.ContainsKey(settings.LastUsedDataSourceName))
                        settings.LastUsedDataSourceName = "FSB Demo data";

                    return settings.LastUsedDataSourceName;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // No existence check on set; an unknown name is replaced by the getter on the
                    // next read.
                    settings.LastUsedDataSourceName = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets and sets the last used symbol
        /// </summary>
        public string LastUsedSymbol
        {
            get
            {
                string[] symbols = default;
                try
                {
                    // Goes through LastUsedDataSourceName, so this read can also reset that
                    // setting.
                    symbols = GetSymbols(LastUsedDataSourceName);
                    // Falls back to the first symbol without storing it: with lastUsedSymbol
                    // "GBPUSD" and symbols [EURUSD, USDJPY] it returns EURUSD while the field
                    // stays GBPUSD. An empty symbol list makes symbols[0] throw
                    // IndexOutOfRangeException, which is published with the array.
                    if (!symbols.Contains(lastUsedSymbol))
                        return symbols[0];

                    return lastUsedSymbol;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, symbols);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Stored as given; validation happens only when the getter runs.
                    lastUsedSymbol = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets and sets the last used data period
        /// </summary>
        public DataPeriod LastUsedPeriod
        {
            get
            {
                try
                {
                    // Returned as stored, D1 until something sets it.
                    return lastUsedPeriod;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    lastUsedPeriod = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Get existing data source
        /// </summary>
        public IDataSource GetDataSource(string dataSourceName)
        {
            try
            {
                // An unknown name throws KeyNotFoundException. The result is what GetClone gives
                // for the stored entry; SaveAsDataSource and ReorderSymbols change that object and
                // then register it themselves.
                return dataSources[dataSourceName].GetClone();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Adds new data source
        /// Each data source has one instrument (EURUSD) at the beginning
        /// </summary>
        public void AddDataSource(string dataSourceName, string directory)
        {
            InstrumentProperties instrumentProperties = default;
            DataSource dataSource = default;
            try
            {
                // An invalid or already used name returns silently, with no event and no
                // exception, so callers see the rejection only by checking
                // IsValidNewDataSourceName themselves.
                if (!IsValidNewDataSourceName(dataSourceName))
                    return;

                // Every new source starts with a single EURUSD forex instrument with five digits;
                // SetPrecision runs after Digits has been assigned.
                instrumentProperties = new InstrumentProperties("EURUSD", InstrumentType.Forex) {Digits = 5};
                instrumentProperties.SetPrecision();
                // The directory is stored as given; GetFullDataDirPath later resolves names
                // without a backslash against PathData.
                dataSource = new DataSource()
                {
                    DataSourceName = dataSourceName,
                    DataDirectory = directory,
                    InstrumentProperties = new Dictionary<string, InstrumentProperties>(1)
                                        { { instrumentProperties.Symbol, instrumentProperties } }
                };

                // Registers the source in memory and in the settings name list and raises
                // DataSourcesListChanged; nothing reaches disk until SaveDataSources runs.
                AddNewDataSource(dataSource);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, directory, instrumentProperties, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Saves data source as a new one
        /// </summary>
        public void SaveAsDataSource(string sourceDataSourceName, string dataSourceName, string directory)
        {
            IDataSource dataSource = default;
            try
            {
                // The new name is checked before the source is looked up, so an invalid new name
                // returns silently even when sourceDataSourceName is unknown.
                if (!IsValidNewDataSourceName(dataSourceName))
                    return;

                // An unknown source name throws KeyNotFoundException, published here and in
                // GetDataSource.
                dataSource = GetDataSource(sourceDataSourceName);

                // Gives the object returned by GetDataSource a new name and directory and blanks
                // its description; its symbols and other settings stay as they were in the source.
                dataSource.DataSourceName = dataSourceName;
                dataSource.DataDirectory = directory;
                dataSource.Description = string.Empty;

                AddNewDataSource(dataSource);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sourceDataSourceName, dataSourceName, directory, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Asserts whether the data source name is correct
        /// </summary>
        public bool IsValidNewDataSourceName(string dataSourceName)
        {
            try
            {
                // Null and whitespace-only names are rejected first, so the later checks never see
                // null.
                if (string.IsNullOrWhiteSpace(dataSourceName))
                    return false;

                if (dataSourceName.Length < 1)
                    return false;

                // The duplicate check is case-sensitive: with "My Data" registered, "my data" is
                // accepted.
                if (dataSources.ContainsKey(dataSourceName))
                    return false;

                // ioHelper decides which characters are bad; the name becomes part of the file
                // name DataSource_<name>.json.
                if (ioHelper.IsContainsBadChar(dataSourceName))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Create the new directory if it doesn't exist
        /// </summary>
        public void CreateDirIfDoesNotExist(string newDirName)
        {
            string dirPath = default;
            try
            {
                dirPath = newDirName;
                // A name containing a backslash is used as it is, as a full path; any other name,
                // e.g. "MyData", becomes Path.Combine(PathData, "MyData"). A null name throws
                // NullReferenceException here, which is published.
                if (!newDirName.Contains("\\"))
                    dirPath = Path.Combine(dirStructure.PathData, newDirName);

                settingsFileIo.CreateDirIfDoesNotExist(dirPath);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, newDirName, dirPath);
                throw;
            }
        }

        /// <summary>
        /// Replaces existing data source
        /// </summary>
        public void ChangeDataSource(string dataSourceName, IDataSource dataSource)
        {
            try
            {
                // The indexer replaces the entry or adds one if the name is new, with no name
                // check and no settings list entry; SaveDataSources later rebuilds the list from
                // the registry.
                dataSources[dataSourceName] = dataSource;
                // Raises DataSourceChanged, not DataSourcesListChanged, even when the indexer
                // added a new name.
                OnDataSourceChanged(new DataSourceChangedEventArgs(dataSourceName));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Loads the names of the data sources and creates the data source objects
        /// </summary>
        public void LoadDataSources()
        {
            List<string>.Enumerator enumerator = default;
            string name = default;
            string[] files = default;
            int i = default;
            string file = default, fileSourceName = default;

            try
            {
                // Load from settings
                enumerator = settings.DataSources.GetEnumerator();
                // Explicit enumerator with Dispose in finally, the same as a foreach over
                // settings.DataSources.
                try
                {
                    while (enumerator.MoveNext())
                    {
                        name = enumerator.Current;
                        // Names already registered are skipped, so calling this again only adds
                        // missing sources and never reloads existing ones from disk.
                        if (!dataSources.ContainsKey(name))
                            LoadDataSource(name);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }

                // Load other data sources not included in the settings
                files = ioHelper.DirectoryGetFiles(dirStructure.PathSystem, "DataSource_*.json");
                // Second pass finds files whose names are absent from settings; each is added to
                // settings.DataSources, so the next load finds it in the first pass.
                for (i = 0; i < files.Length; i++)
                {
                    file = files[i];
                    // For example "...\DataSource_Broker A.json" gives "Broker A".
                    fileSourceName = DataSourceNameFromFile(file);

                    // If LoadDataSource got null, the name is still added to settings below,
                    // although the registry has no entry for it.
                    if (!dataSources.ContainsKey(fileSourceName))
                        LoadDataSource(fileSourceName);

                    // Save to settings
                    if (!settings.DataSources.Contains(fileSourceName))
                        settings.DataSources.Add(fileSourceName);
                }

                // The demo source is created in memory only when nothing was loaded; only its name
                // is set here and it gets no symbols.
                if (dataSources.Count == 0)
                    AddDemoDataSource();

                // Raised once after both passes, even when no source was added.
                OnDataSourcesListChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)enumerator, name, files, (object)i, file, fileSourceName);
                throw;
            }
        }

        /// <summary>
        /// Reorder the data sources
        /// </summary>
        public void ReorderDataSources(string[] dataSourceNames)
        {
            Dictionary<string, IDataSource> newDataSources = default;
            string[] names = default;
            int i = default;
            string name = default;
            try
            {
                // Builds a fresh dictionary in the given order and swaps it in only after the
                // loop, so a failing name leaves the registry unchanged.
                newDataSources = new Dictionary<string, IDataSource>(dataSourceNames.Length);
                names = dataSourceNames;
                i = 0;
                for (; i < names.Length; i++)
                {
                    name = names[i];
                    // An unknown name throws KeyNotFoundException and a repeated name throws
                    // ArgumentException. Registered names left out of the array disappear from
                    // memory, while their files and settings entries stay.
                    newDataSources.Add(name, dataSources[name]);
                }
                dataSources = newDataSources;
                OnDataSourcesListChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceNames, newDataSources, names, (object)i, name);
                throw;
            }
        }

        /// <summary>
        /// Asserts whether the data source can be deleted
        /// </summary>
        public bool CanDeleteDataSource(string dataSourceName)
        {
            try
            {
                // Only the demo source is protected, by an exact, case-sensitive comparison.
                return dataSourceName != "FSB Demo data";
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Deletes the data source
        /// </summary>
        public void DeleteDataSource(string dataSourceName)
        {
            string fileName = default;
            try
            {
                // The demo source returns silently, with no event.
                if (!CanDeleteDataSource(dataSourceName))
                    return;

                // Built with the same DataSource_<name>.json format used for saving and loading,
                // so the deleted file is the one this source was saved to.
                fileName = DataSourceFileName(dataSourceName);

                // Removes the settings file from the disk
                settingsFileIo.DeleteFile(Path.Combine(dirStructure.PathSystem, fileName));

                // Removes the settings file from the memory
                dataSources.Remove(dataSourceName);
                
                // Removes from the settings file list
                if (settings.DataSources.Contains(dataSourceName))
                    settings.DataSources.Remove(dataSourceName);
                
                // If the deleted source was the last used one, the setting goes back to the demo
                // name, which cannot itself be deleted.
                if (settings.LastUsedDataSourceName == dataSourceName)
                    settings.LastUsedDataSourceName = "FSB Demo data";

                // Raised after the file, registry entry and settings entry have been removed.
                OnDataSourcesListChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, fileName);
                throw;
            }
        }

        /// <summary>
        /// Saves all the data sources
        /// </summary>
        public void SaveDataSources()
        {
            Dictionary<string, IDataSource>.Enumerator enumerator = default;
            KeyValuePair<string, IDataSource> keyValuePair = default;
            string name = default;
            try
            {
                // The list is cleared and rebuilt in registry order, so settings follow
                // ReorderDataSources and deleted names drop out. If a save throws partway, the
                // list holds only the names written before the failure.
                settings.DataSources.Clear();

                enumerator = dataSources.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        keyValuePair = enumerator.Current;
                        name = keyValuePair.Key;

                        // The registry key, not the object's DataSourceName, picks the file name.
                        settingsFileIo.SaveDataSource(keyValuePair.Value, DataSourceFileName(name));

                        // The name is listed only after its file was written.
                        settings.DataSources.Add(name);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)enumerator, (object)keyValuePair, name);
                throw;
            }
        }
        #endregion Data sources
        #region Symbols management
        /// <summary>
        /// Gets the symbol list
        /// </summary>
        public string[] GetSymbols(string dataSourceName)
        {
            try
            {
                // An unknown source throws KeyNotFoundException; the order is that of the
                // instrument dictionary, which ReorderSymbols rebuilds.
                return dataSources[dataSourceName].InstrumentProperties.Keys.ToArray();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Asserts whether the symbol is in the data source
        /// </summary>
        public bool IsSymbol(string dataSourceName, string symbol)
        {
            try
            {
                // Unlike GetSymbols, an unknown source gives false instead of throwing.
                if (!dataSources.ContainsKey(dataSourceName))
                    return false;

                if (!dataSources[dataSourceName].InstrumentProperties.Keys.Contains(symbol))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol);
                throw;
            }
        }

        /// <summary>
        /// Gets the symbol
        /// </summary>
        public InstrumentProperties GetSymbol(string dataSourceName, string symbol)
        {
            try
            {
                // Both the source and the symbol must exist, or KeyNotFoundException is thrown;
                // the result is GetClone of the stored properties.
                return dataSources[dataSourceName].InstrumentProperties[symbol].GetClone();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol);
                throw;
            }
        }

        /// <summary>
        /// Adds a symbol to the data source
        /// </summary>
        public void AddSymbol(string dataSourceName, string symbol, InstrumentType type)
        {
            InstrumentProperties instrumentProperties = default;
            try
            {
                // The rate downloads below run before the symbol is added, so a symbol already in
                // the source still causes downloads before AddSymbolToList throws.
                instrumentProperties = new InstrumentProperties(symbol, type);

                if (type == InstrumentType.Forex)
                {
                    // Each rate comes from GetExchangeRate(symbol, currency). For "EURGBP":
                    // RateToEUR is 0.0 (base currency), RateToGBP is 1.0 (quote currency) and
                    // RateToUSD is a download of "USDGBP".
                    instrumentProperties.RateToEUR = GetExchangeRate(symbol, "EUR");
                    instrumentProperties.RateToUSD = GetExchangeRate(symbol, "USD");
                    instrumentProperties.RateToGBP = GetExchangeRate(symbol, "GBP");
                    instrumentProperties.RateToJPY = GetExchangeRate(symbol, "JPY");
                    // The comment joins the descriptions of the first and second three letters
                    // with " vs ". Symbols shorter than six characters make Substring throw
                    // ArgumentOutOfRangeException; ValidateSymbolName requires exactly six letters
                    // for forex.
                    instrumentProperties.Comment = currencyHelper.GetCurrencyDescription(symbol.Substring(0, 3)) + " vs " +
                                                        currencyHelper.GetCurrencyDescription(symbol.Substring(3, 3));
                }
                else
                {
                    // For other types RateToEUR is the downloaded "EURUSD" rate, or 1.0 if the
                    // download fails, and RateToUSD is fixed at 1.0. GBP and JPY rates are not
                    // assigned here.
                    instrumentProperties.RateToEUR = GetExchangeRate("EURUSD");
                    instrumentProperties.RateToUSD = 1.0;
                }

                // Adds the symbol to the list
                AddSymbolToList(dataSourceName, symbol, instrumentProperties);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, (object)type, instrumentProperties);
                throw;
            }
        }

        /// <summary>
        /// Changes the properties of the symbol
        /// </summary>
        public void ChangeSymbol(string dataSourceName, string symbol, InstrumentProperties properties)
        {
            try
            {
                // Replaces the entry with the given object, or adds it if the symbol is new; no
                // validation and no event.
                dataSources[dataSourceName].InstrumentProperties[symbol] = properties;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, properties);
                throw;
            }
        }

        /// <summary>
        /// Reorder the symbols
        /// </summary>
        public void ReorderSymbols(string dataSourceName, string[] symbols)
        {
            IDataSource dataSource = default;
            Dictionary<string, InstrumentProperties> newSymbols = default;
            string[] symbolList = default;
            int i = default;
            string name = default;
            try
            {
                // Works on the object from GetDataSource, gives it the rebuilt dictionary and
                // stores that object under the same name, so it becomes the registry entry.
                dataSource = GetDataSource(dataSourceName);
                newSymbols = new Dictionary<string, InstrumentProperties>(symbols.Length);
                symbolList = symbols;
                i = 0;
                for (; i < symbolList.Length; i++)
                {
                    name = symbolList[i];
                    // An unknown symbol throws KeyNotFoundException and a repeated one throws
                    // ArgumentException. Either way the registry is unchanged, because the store
                    // below is never reached. Symbols left out of the array are dropped from the
                    // source.
                    newSymbols.Add(name, dataSource.InstrumentProperties[name]);
                }
                dataSource.InstrumentProperties = newSymbols;
                dataSources[dataSourceName] = dataSource;
                OnSymbolsListChanged(new DataSourceChangedEventArgs(dataSourceName));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbols, dataSource, newSymbols, symbolList, (object)i, name);
                throw;
            }
        }

        /// <summary>
        /// Validates the symbol name
        /// Symbol name is used for file name
        /// </summary>
        public string ValidateSymbolName(string symbol, InstrumentType type)
        {
            string message = default;
            try
            {
                // Empty string means valid; each Validate method returns a translated message only
                // on failure.
                message = string.Empty;
                if (type == InstrumentType.Forex)
                {
                    // Forex symbols must be exactly six uppercase letters A–Z: "eurusd" and
                    // "EUR/USD" fail. "EUREUR" passes the pattern but fails the two-currency
                    // check. A null symbol makes IsMatch throw ArgumentNullException.
                    Regex regex = new Regex(@"^[A-Z]{6}$");
                    if (!regex.IsMatch(symbol))
                        message = T("A Forex symbol must consist of six capital letters.");
                    else if (symbol.Substring(0, 3) == symbol.Substring(3, 3))
                        message = T("A Forex symbol must consist of two currencies.");
                }
                else
                {
                    // Other types allow 1–20 letters, digits, underscores, $ or #: "US30" passes,
                    // "S&P500" fails, and so does a 21-character name.
                    Regex regex = new Regex(@"^[_a-zA-Z0-9\$\#]{1,20}$");
                    if (!regex.IsMatch(symbol))
                        message = T("There is a wrong character in the symbol name.");
                }
                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, symbol, (object)type, message);
                throw;
            }
        }

        /// <summary>
        /// Validates the symbol comment
        /// </summary>
        public string ValidateSymbolComment(string comment)
        {
            string message = default;
            try
            {
                message = string.Empty;
                // Null returns a message at once; an empty string is accepted, since its length 0
                // is within the limit.
                if (comment == null)
                    return T("The comment is empty.");

                // Up to 100 characters pass; 101 fails.
                if (comment.Length > 100)
                    message = T("The comment is too long.");

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, comment, message);
                throw;
            }
        }

        /// <summary>
        /// Validates the symbol digits
        /// </summary>
        public string ValidateSymbolDigits(InstrumentType instrType, string symbol, int digits)
        {
            string message = default;
            try
            {
                message = string.Empty;
                if (instrType == InstrumentType.Forex)
                {
                    // The currency check looks anywhere in the symbol. "USDJPY" with 4 digits
                    // gives "Digits must be 2 or 3 for USDJPY."; "EURUSD" accepts 4 or 5 and
                    // rejects 3.
                    if (!symbol.Contains("JPY") && !symbol.Contains("RUB") && !symbol.Contains("HUF"))
                    {
                        if (digits < 4 || digits > 5)
                            message = string.Format(T("Digits must be {0} or {1} for {2}."), 4, 5, symbol);
                    }
                    else if (digits < 2 || digits > 3)
                        message = string.Format(T("Digits must be {0} or {1} for {2}."), 2, 3, symbol);
                }
                else if (digits < 0 || digits > 5)
                    message = string.Format(T("Digits must be between 0 and 5 for {0}."), symbol);

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)instrType, symbol, (object)digits, message);
                throw;
            }
        }

        /// <summary>
        /// Validates the symbol base price
        /// </summary>
        public string ValidateSymbolBasePrice(InstrumentType instrType, string symbol, string basePrice)
        {
            string message = default;
            try
            {
                message = string.Empty;
                // Every type must pass this three-capital-letter check first; a null basePrice
                // makes IsMatch throw ArgumentNullException.
                Regex regex = new Regex(@"^[A-Z]{3}$");
                if (!regex.IsMatch(basePrice))
                    return T("Base price must consist of three capital latters.");

                // Any three-letter code is accepted for non-forex instruments.
                if (instrType != InstrumentType.Forex)
                    return message;

                // For forex, the code must equal the quote currency, the last three letters:
                // "EURUSD" needs "USD", and "EUR" gives "Wrong base price for EURUSD.".
                if (basePrice != symbol.Substring(3, 3))
                    message = string.Format(T("Wrong base price for {0}."), symbol);

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)instrType, symbol, basePrice, message);
                throw;
            }
        }

        /// <summary>
        /// Validates the symbol commission
        /// </summary>
        public string ValidateSymbolCommission(CommissionType commissionType, CommissionScope commissionScope)
        {
            string message = default;
            try
            {
                message = string.Empty;
                // The only rejected combination is percent commission with a scope other than
                // deal; every other pair returns an empty string.
                if (commissionType == CommissionType.percents && commissionScope != CommissionScope.deal)
                    message = string.Format(T("When commission is in Percent, commission scope must be Deal."));

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)commissionType, (object)commissionScope, message);
                throw;
            }
        }

        /// <summary>
        /// Validates the base file name
        /// </summary>
        public string ValidateBaseFileName(string baseFileName)
        {
            string message = default;
            try
            {
                message = string.Empty;
                // The first character must be a letter, $ or #, and the rest word characters,
                // hyphens or spaces. "EURUSD_ 1-min" passes; "1min" and the empty string fail.
                Regex regex = new Regex(@"^[a-zA-Z\$\#][\w- ]*$");
                if (!regex.IsMatch(baseFileName))
                    message = T("There is a wrong character in the base file name.");

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, baseFileName, message);
                throw;
            }
        }

        /// <summary>
        /// Validates whether a new symbol exists
        /// </summary>
        public string ValidateIfSymbolExists(string dataSourceName, string symbol)
        {
            try
            {
                // The result is the reverse of IsSymbol: an empty string when the symbol is
                // absent, including when the source is unknown, and a message when it already
                // exists.
                if (!IsSymbol(dataSourceName, symbol))
                    return string.Empty;

                return string.Format(T("{0} already exists."), symbol);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol);
                throw;
            }
        }
        #endregion Symbols management
        #region Symbol properties
        /// <summary>
        /// Validates the account exchange rate
        /// </summary>
        public string ValidateAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency, double rate)
        {
            string message = default;
            try
            {
                message = string.Empty;
                // Throws KeyNotFoundException for an unknown source or symbol, via GetSymbol.
                AerInfo accountExchangeRate = GetAccountExchangeRate(dataSourceName, symbol, accountCurrency);
                // Checked only when the rate is enabled, meaning the account currency is USD, EUR,
                // GBP or JPY, differs from PriceIn and is not the base of a forex symbol. A rate
                // counts as zero when its absolute value is below 0.00001; negative rates give no
                // message.
                if (accountExchangeRate.RateEnabled)
                    if (Math.Abs(rate - 0.0) < 0.00001)
                        message = T("Account Exchange Rate must be greater than zero.");

                return message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, accountCurrency, (object)rate, message);
                throw;
            }
        }
        #endregion Symbol properties
        #region Auxiliary methods
        /// <summary>
        /// Collects everything a loader needs for one source, symbol and period: the CSV path from
        /// the source's directory, plus the source's date limits, bar limits and cleaning flags.
        /// </summary>
        public DataParams GetDataParams(DataId dataId)
        {
            IDataSource dataSource = default;
            string fileName = default, path = default;
            DataParams dataParams = default;
            try
            {
                // An unknown source throws here, before any path is built.
                dataSource = GetDataSource(dataId.Source);

                // The period is written as its integer value: symbol "EURUSD" with a period whose
                // value is 60 gives "EURUSD60.csv".
                fileName = string.Format("{0}{1}.csv", dataId.Symbol, (int)dataId.Period);
                // GetFullDataDirPath resolves directories without a backslash against PathData.
                path = Path.Combine(GetFullDataDirPath(dataId.Source), fileName);

                dataParams = default(DataParams);
                dataParams.DataSourceName = dataId.Source;
                dataParams.Symbol = dataId.Symbol;
                dataParams.Period = dataId.Period;
                dataParams.DataId = dataId;
                dataParams.Path = path;

                dataParams.StartDate = dataSource.StartDate;
                dataParams.EndDate = dataSource.EndDate;
                dataParams.IsUseStartDate = dataSource.IsUseStartDate;
                dataParams.IsUseEndDate = dataSource.IsUseEndDate;
                dataParams.MaximumBars = dataSource.MaximumBars;
                dataParams.MaxIntrabarBars = dataSource.MaxIntrabarBars;
                dataParams.MinimumBars = dataSource.MinimumBars;
                dataParams.IsCheckDataAtLoad = dataSource.IsCheckDataAtLoad;
                dataParams.IsCutOffBadData = dataSource.IsCutOffBadData;
                dataParams.IsCutOffSatSunData = dataSource.IsCutOffSatSunData;
                dataParams.IsFillInDataGaps = dataSource.IsFillInDataGaps;
                dataParams.IsCacheData = dataSource.IsCacheDataFiles;
                // This method always leaves IsLongData false.
                dataParams.IsLongData = false;

                return dataParams;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, (object)dataId, dataSource, fileName, path, (object)dataParams);
                throw;
            }
        }

        /// <summary>
        /// Gets account exchange rate
        /// 1. No conversion
        /// 2. Deal price
        /// 3. Stored exchange rate
        /// </summary>
        public AerInfo GetAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency)
        {
            IInstrumentProperties instrumentProperties = default;
            try
            {
                // Throws KeyNotFoundException for an unknown source or symbol; the rates below are
                // read from the GetClone result.
                instrumentProperties = GetSymbol(dataSourceName, symbol);

                // If AccountCurrency is the same as PriceIn there is no currency conversion
                if (accountCurrency == instrumentProperties.PriceIn)
                {
                    // When the account currency matches PriceIn, the rate is 1.0, labelled "Not
                    // used" and disabled.
                    return new AerInfo(1.0, "Not used", false);
                }

                // If AccountCurrency is the same as the first valuta in a forex instrument
                if (instrumentProperties.InstrType == InstrumentType.Forex
                    && symbol.StartsWith(accountCurrency))
                {
                    // A forex symbol that begins with the account currency, e.g. account EUR on
                    // EURUSD, gives 0.0 with "Deal price", disabled; AddSymbol stores 0.0 for the
                    // base currency in the same way.
                    return new AerInfo(0.0, "Deal price", false);
                }

                // Otherwise the stored rate for the account currency is returned with label
                // account + PriceIn: account USD on EURJPY with PriceIn JPY gives (RateToUSD,
                // "USDJPY", enabled).
                switch (accountCurrency)
                {
                    case "USD": 
                        return new AerInfo(instrumentProperties.RateToUSD, accountCurrency + instrumentProperties.PriceIn, true);
                    case "EUR":
                        return new AerInfo(instrumentProperties.RateToEUR, accountCurrency + instrumentProperties.PriceIn, true);
                    case "GBP":
                        return new AerInfo(instrumentProperties.RateToGBP, accountCurrency + instrumentProperties.PriceIn, true);
                    case "JPY":
                        return new AerInfo(instrumentProperties.RateToJPY, accountCurrency + instrumentProperties.PriceIn, true);
                    default:
                        // Any other account currency gets RateToUSD labelled "Error!" and
                        // disabled, so ValidateAccountExchangeRate never checks it.
                        return new AerInfo(instrumentProperties.RateToUSD, "Error!", false);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, accountCurrency, instrumentProperties);
                throw;
            }
        }

        /// <summary>
        /// Sets account exchange rate
        /// </summary>
        public void SetAccountExchangeRate(string dataSourceName, string symbol, string accountCurrency, double rate)
        {
            try
            {
                // Writes into the properties stored in the registry, not into a GetSymbol result.
                // An unsupported currency returns with no change, unknown names throw
                // KeyNotFoundException, and no event is raised.
                switch (accountCurrency)
                {
                    case "USD":
                        dataSources[dataSourceName].InstrumentProperties[symbol].RateToUSD = rate;
                        break;
                    case "EUR":
                        dataSources[dataSourceName].InstrumentProperties[symbol].RateToEUR = rate;
                        break;
                    case "GBP":
                        dataSources[dataSourceName].InstrumentProperties[symbol].RateToGBP = rate;
                        break;
                    case "JPY":
                        dataSources[dataSourceName].InstrumentProperties[symbol].RateToJPY = rate;
                        break;
                    default:
                        return;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, accountCurrency, (object)rate);
                throw;
            }
        }

        /// <summary>
        /// Asserts whether the symbol can be deleted
        /// </summary>
        public bool CanDeleteSymbol(string dataSourceName, string symbol)
        {
            try
            {
                // These four symbols cannot be deleted from the demo source.
                if (dataSourceName == "FSB Demo data" && (symbol == "EURUSD" || symbol == "USDCHF"
                    || symbol == "USDJPY" || symbol == "GBPUSD"))
                    return false;

                // A source's only symbol is refused, so DeleteSymbol never empties a source; an
                // unknown source throws KeyNotFoundException here.
                if (dataSources[dataSourceName].InstrumentProperties.Count == 1)
                    return false;

                // Refused if any strategy in strategyHolder uses this exact source and symbol
                // pair; with no strategies All gives true. All stops at the first matching
                // strategy.
                return istrategyHolderStrategyDataIds()
                    .All(dataId => dataId.Source != dataSourceName || dataId.Symbol != symbol);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol);
                throw;
            }
        }

        /// <summary>
        /// Deletes the symbol
        /// </summary>
        public void DeleteSymbol(string dataSourceName, string symbol)
        {
            try
            {
                // A refused deletion returns silently, with no event.
                if (!CanDeleteSymbol(dataSourceName, symbol))
                    return;

                // Remove does nothing for an absent symbol, yet the event below is still raised.
                dataSources[dataSourceName].InstrumentProperties.Remove(symbol);
                OnSymbolsListChanged(new DataSourceChangedEventArgs(dataSourceName));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol);
                throw;
            }
        }

        /// <summary>
        /// Makes the full data dir path
        /// </summary>
        public string GetFullDataDirPath(string dataSourceName)
        {
            string dirPath = default;
            try
            {
                dirPath = dataSources[dataSourceName].DataDirectory;
                // Same rule as CreateDirIfDoesNotExist: DataDirectory "Demo" becomes
                // Path.Combine(PathData, "Demo"), while a value containing a backslash is used as
                // it is.
                if (!dirPath.Contains("\\"))
                    dirPath = Path.Combine(dirStructure.PathData, dirPath);

                return dirPath;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, dirPath);
                throw;
            }
        }
        #endregion Auxiliary methods
        #endregion IDataSourceManager Members

        #region Service functions
        /// <summary>
        /// Gets the exchange rate of the symbol's quote currency to the given currency
        /// </summary>
        private double GetExchangeRate(string symbol, string currency)
        {
            // Gives how much of the given currency one unit of the symbol's quote currency is
            // worth, for forex symbols of at least six characters.
            string quoteCurrency = default;
            double rate = default;
            try
            {
                string baseCurrency = symbol.Substring(0, 3);
                quoteCurrency = symbol.Substring(3, 3);

                // The base currency gets 0.0, which GetAccountExchangeRate reports as "Deal
                // price".
                if (baseCurrency == currency)
                    return 0.0;

                // The quote currency needs no conversion, so it gets 1.0.
                if (quoteCurrency == currency)
                    return 1.0;

                // Otherwise the pair currency + quote is downloaded: symbol "GBPJPY" with "USD"
                // asks for "USDJPY".
                rate = GetExchangeRate(currency + quoteCurrency);
                // A JPY-quoted result within 0.0001 of 1.0 becomes 100.0; since a failed download
                // returns 1.0, a failed "USDJPY" request ends up as 100.0.
                if (Math.Abs(rate - 1.0) < 0.0001 && quoteCurrency == "JPY")
                    rate = 100.0;

                return rate;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, symbol, currency, quoteCurrency, (object)rate);
                throw;
            }
        }

        /// <summary>
        /// Downloads an exchange rate
        /// </summary>
        private double GetExchangeRate(string rateSymbol)
        {
            double rate = default;
            OperationResult<double> result = default;
            try
            {
                // 1.0 is returned if the download fails, and the failure is only logged with the
                // symbol and error message, so callers get a number and no exception.
                rate = 1.0;
                result = currencyHelper.DownloadForexRate(rateSymbol);

                if (result.Success)
                    rate = result.Result;
                else
                    logger.LogError(T("Acquiring Account Exchange Rate {0}: {1}"), new object[] {rateSymbol, result.ErrorMessage});

                return rate;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, rateSymbol, (object)rate, result);
                throw;
            }
        }

        /// <summary>
        /// Adds a symbol to the list
        /// </summary>
        private void AddSymbolToList(string dataSourceName, string symbol, InstrumentProperties instrumentProperties)
        {
            try
            {
                // Add throws ArgumentException for an existing symbol before anything is logged or
                // raised; logging and the event follow only a successful add.
                dataSources[dataSourceName].InstrumentProperties.Add(symbol, instrumentProperties);
                logger.LogInfo(T("Added symbol {0} of type {1}."),
                    new object[] {symbol, instrumentProperties.InstrType});

                OnSymbolsListChanged(new DataSourceChangedEventArgs(dataSourceName));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, symbol, instrumentProperties);
                throw;
            }
        }

        /// <summary>
        /// Translates strings
        /// </summary>
        private string T(string text)
        {
            try
            {
                // All strings are looked up in the "General" translation section.
                return translationManager.T("General", text);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, text);
                throw;
            }
        }

        /// <summary>
        /// Loads DataSource_&lt;name&gt;.json through settingsFileIo; a null result registers
        /// nothing. Add throws for a name already registered, which is why LoadDataSources checks
        /// ContainsKey first.
        /// </summary>
        private void LoadDataSource(string dataSourceName)
        {
            IDataSource dataSource = default;
            try
            {
                dataSource = settingsFileIo.LoadDataSource(DataSourceFileName(dataSourceName));
                if (dataSource != null)
                    dataSources.Add(dataSourceName, dataSource);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Only the name is set. LoadDataSources calls this only when the registry is empty, so the
        /// Add cannot collide.
        /// </summary>
        private void AddDemoDataSource()
        {
            IDataSource dataSource = default;
            try
            {
                dataSource = new DataSource()
                                {DataSourceName = "FSB Demo data"};

                dataSources.Add("FSB Demo data", dataSource);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Shared by AddDataSource and SaveAsDataSource after they have validated the name. An
        /// existing key makes Add throw before settings or the event are touched, and the name is
        /// appended to settings only if absent.
        /// </summary>
        private void AddNewDataSource(IDataSource dataSource)
        {
            string name = default;
            try
            {
                name = dataSource.DataSourceName;
                dataSources.Add(name, dataSource);
                if (!settings.DataSources.Contains(name))
                    settings.DataSources.Add(name);

                OnDataSourcesListChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSource, name);
                throw;
            }
        }

        /// <summary>
        /// "FSB Demo data" becomes "DataSource_FSB Demo data.json", matching the DataSource_*.json
        /// pattern LoadDataSources searches for.
        /// </summary>
        private string DataSourceFileName(string dataSourceName)
        {
            try
            {
                return string.Format("DataSource_{0}.json", dataSourceName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSourceName);
                throw;
            }
        }

        /// <summary>
        /// Drops the directory and extension, then removes every "DataSource_" occurrence, not only
        /// the leading one: "DataSource_X.json" gives "X". A null path gives an empty string.
        /// </summary>
        private string DataSourceNameFromFile(string filePath)
        {
            try
            {
                filePath = Path.GetFileNameWithoutExtension(filePath);
                string retVal;
                if (filePath == null)
                    retVal = null;
                else {
                    retVal = filePath.Replace("DataSource_", "");
                    // Replace never returns null, so every non-null path returns here; the
                    // empty-string line below is reached only for a null path.
                    if (retVal != null) return retVal;
                }

                retVal = string.Empty;
                return retVal;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, filePath);
                throw;
            }
        }

        /// <summary>
        /// The handler list is read once into a local and is null when nobody subscribed. A
        /// handler's exception is published and rethrown to the method that raised the event, after
        /// the registry change has already been made.
        /// </summary>
        private void OnDataSourceChanged(DataSourceChangedEventArgs e)
        {
            EventHandler<DataSourceChangedEventArgs> dataSourceChanged = default;
            try
            {
                dataSourceChanged = DataSourceChanged;
                if (dataSourceChanged != null)
                    dataSourceChanged(this, e);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, e, dataSourceChanged);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as OnDataSourceChanged, for changes to the set or order of sources.
        /// </summary>
        private void OnDataSourcesListChanged(EventArgs e)
        {
            EventHandler<EventArgs> dataSourcesListChanged = default;
            try
            {
                dataSourcesListChanged = DataSourcesListChanged;
                if (dataSourcesListChanged != null)
                    dataSourcesListChanged(this, e);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, e, dataSourcesListChanged);
                throw;
            }
        }

        /// <summary>
        /// Same pattern, for one source's symbol list.
        /// </summary>
        private void OnSymbolsListChanged(DataSourceChangedEventArgs e)
        {
            EventHandler<DataSourceChangedEventArgs> symbolsListChanged = default;
            try
            {
                symbolsListChanged = SymbolsListChanged;
                if (symbolsListChanged != null)
                    symbolsListChanged(this, e);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, e, symbolsListChanged);
                throw;
            }
        }

        /// <summary>
        /// Lazily maps each strategy name to its DataId. There is no try/catch here; errors come
        /// from StrategyDataId while CanDeleteSymbol enumerates.
        /// </summary>
        private IEnumerable<DataId> istrategyHolderStrategyDataIds()
        {
            return strategyHolder.StrategyNames.Select(StrategyDataId);
        }

        /// <summary>
        /// Asks strategyHolder for the source, symbol and period the named strategy uses,
        /// publishing any exception with the strategy name.
        /// </summary>
        private DataId StrategyDataId(string strategyName)
        {
            try
            {
                return strategyHolder.StrategyDataId(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, strategyName);
                throw;
            }
        }
        #endregion Service functions
    }
}
