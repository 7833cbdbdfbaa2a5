/*
 * Manages the strategy documents: it creates new strategies, loads them from XML files or
 * documents, saves them in place or through a Save As dialog, and serializes them on demand.
 * Loaded strategies go through the parser, get their slot flags and reverse action restored,
 * receive fresh meta, and are then checked by CheckStrategyContext against the known data sources
 * and profiles. Saved strategies are taken from the strategy holder as shallow copies, serialized
 * with file statistics, written through the IO helper and then stored back in the holder. Saving
 * and renaming also update the recent-strategies list and the settings, and raise events on the
 * aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Core.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Handles strategies working with them.
    /// </summary>
    public class StrategyManager : IStrategyManager
    {
        #region Fields

        /// <summary>
        /// Dependencies are set once in the constructor and never reassigned; each is required for
        /// the class to work.
        /// </summary>
        readonly IBacktestManager backtestManager;
        readonly IDataSourceManager dataSourceManager;
        readonly IDialogService dialogService;
        readonly IDirStructure dirStructure;
        readonly IEventAggregator eventAggregator;
        readonly IFunctions functions;
        readonly ITranslationManager translationManager;
        readonly IIndicatorManager indicatorManager;
        readonly IIoHelper ioHelper;
        readonly ILastStrategiesManager lastStrategiesManager;
        readonly ILogger logger;
        readonly IProfileManager profileManager;
        readonly ISettings settings;
        readonly IStatsBuilder statsBuilder;
        readonly IStrategyHolder strategyHolder;
        readonly IStrategyParser strategyParser;
        readonly IStrategySerializer strategySerializer;
        readonly IUndoManager undoManager;

        #endregion Fields


        #region Constructor

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        public StrategyManager(
            IStrategyHolder strategyHolder,
            IBacktestManager backtestManager,
            IStatsBuilder statsBuilder,
            IIndicatorManager indicatorManager,
            IDialogService dialogService,
            ILastStrategiesManager lastStrategiesManager,
            IStrategyParser strategyParser,
            IStrategySerializer strategySerializer,
            IEventAggregator eventAggregator,
            IDataSourceManager dataSourceManager,
            IProfileManager profileManager,
            ISettings settings,
            IDirStructure dirStructure,
            ILogger logger,
            IUndoManager undoManager,
            IIoHelper ioHelper,
            IFunctions functions,
            ITranslationManager tm)
        {
            // Every dependency is checked for null up front, so a missing registration fails at
            // construction rather than on first use.
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (statsBuilder == null)
                throw new ArgumentNullException("statsBuilder");

            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");

            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            if (lastStrategiesManager == null)
                throw new ArgumentNullException("lastStrategiesManager");

            if (strategyParser == null)
                throw new ArgumentNullException("strategyParser");

            if (strategySerializer == null)
                throw new ArgumentNullException("strategySerializer");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");

            if (profileManager == null)
                throw new ArgumentNullException("profileManager");

            if (settings == null)
                throw new ArgumentNullException("settings");

            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (logger == null)
                throw new ArgumentNullException("logger");

            if (undoManager == null)
                throw new ArgumentNullException("undoManager");

            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            if (functions == null)
                throw new ArgumentNullException("functions");

            if (tm == null)
                throw new ArgumentNullException("tm");


            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.statsBuilder = statsBuilder;
            this.indicatorManager = indicatorManager;
            this.dialogService = dialogService;
            this.lastStrategiesManager = lastStrategiesManager;
            this.strategyParser = strategyParser;
            this.strategySerializer = strategySerializer;
            this.eventAggregator = eventAggregator;
            this.dataSourceManager = dataSourceManager;
            this.profileManager = profileManager;
            this.settings = settings;
            this.dirStructure = dirStructure;
            this.logger = logger;
            this.undoManager = undoManager;
            this.ioHelper = ioHelper;
            this.functions = functions;
            // The translation manager is kept under a different name than its parameter; it
            // supplies every localized log message below.
            translationManager = tm;
        }

        #endregion Constructor


        #region IStrategyManager

        /// <summary>
        /// Saves a strategy as a file.
        /// </summary>
        /// <param name="path">The path of the strategy file.</param>
        /// <param name="strategy">The strategy to save.</param>
        /// <param name="fileStats">Strategy file statistics.</param>
        public bool SaveStrategy(string path, ref IStrategy strategy, StrategyFileStats fileStats)
        {
            // Name and path are taken from the target file before serializing, so the written XML
            // and the in-memory meta agree. IsDirty is cleared only after the write succeeds.
            var strategyName = System.IO.Path.GetFileNameWithoutExtension(path);
            strategy.StrategyMeta.StrategyName = strategyName;
            strategy.StrategyMeta.StrategyPath = path;
            strategy.StrategyMeta.AccessTime = DateTime.Now;
            XmlDocument docStrategy = strategySerializer.SerializeStrategy(strategy, fileStats);

            try
            {
                ioHelper.SaveXmlDocument(path, docStrategy);
            }
            catch (Exception exception)
            {
                logger.LogError("Strategy saving: " + exception.Message);
                // The meta fields set above stay changed even when false is returned; only IsDirty
                // is left as it was.
                return false;
            }
            strategy.DocStatus.IsDirty = false;
            return true;
        }

        /// <summary>
        /// Checks the validity of the strategy settings.
        /// </summary>
        public IStrategy CheckStrategyContext(IStrategy strategy)
        {
            // Both checks change the passed strategy in place and return the same instance,
            // replacing an unknown data source or profile name with the last used one and logging
            // a warning.
            if (!dataSourceManager.DataSourceNames.Contains(strategy.DataSourceName))
            {
                logger.LogWarning(
                    translationManager.T("General", "Data source name {0} was not found. {1} will be used instead."),
                    strategy.DataSourceName,
                    dataSourceManager.LastUsedDataSourceName);

                strategy.DataSourceName = dataSourceManager.LastUsedDataSourceName;
            }

            if (!profileManager.ProfilesNames.Contains(strategy.ProfileName))
            {
                logger.LogWarning(
                    translationManager.T("General", "Profile name {0} was not found. {1} will be used instead."),
                    strategy.ProfileName,
                    profileManager.LastUsedProfileName);

                strategy.ProfileName = profileManager.LastUsedProfileName;
            }

            return strategy;
        }

        /// <summary>
        /// Creates a new basic strategy.
        /// </summary>
        public IStrategy GetNewStrategy()
        {
            // The localized name is used for both the strategy and its meta; the null path makes a
            // later SaveStrategy(string) go through Save As.
            var newStrategyName = translationManager.T("Navigation", "New Strategy");
            Strategy newStrategy = new Strategy {StrategyName = newStrategyName, OpenFilters = 0, CloseFilters = 0};

            newStrategy.StrategyMeta = new StrategyMeta { StrategyName = newStrategyName, StrategyPath = null };
            newStrategy.TradeContext = new TradeContext();
            newStrategy.DocStatus = new DocStatus {IsDirty = false};

            // Slot 0 is the opening slot and slot 1 the closing slot; every field is copied from a
            // freshly initialized indicator so the strategy starts with one defined open and one
            // defined close logic and no filters.
            var bar0 = indicatorManager.CreateIndicator("Bar Opening");
            bar0.Initialize(SlotTypes.Open);
            newStrategy.Slot[0].IndParam = bar0.IndParam;
            newStrategy.Slot[0].IndicatorName = bar0.IndicatorName;
            newStrategy.Slot[0].Component = bar0.Component;
            newStrategy.Slot[0].SeparatedChart = bar0.SeparatedChart;
            newStrategy.Slot[0].SpecValue = bar0.SpecialValues;
            newStrategy.Slot[0].MaxValue = bar0.SeparatedChartMaxValue;
            newStrategy.Slot[0].MinValue = bar0.SeparatedChartMinValue;
            newStrategy.Slot[0].IsDefined = true;
            // IsCalculated is false so that the slot is computed before its values are used.
            newStrategy.Slot[0].IsCalculated = false;

            var bar1 = indicatorManager.CreateIndicator("Bar Closing");
            bar1.Initialize(SlotTypes.Close);
            newStrategy.Slot[1].IndParam = bar1.IndParam;
            newStrategy.Slot[1].IndicatorName = bar1.IndicatorName;
            newStrategy.Slot[1].Component = bar1.Component;
            newStrategy.Slot[1].SeparatedChart = bar1.SeparatedChart;
            newStrategy.Slot[1].SpecValue = bar1.SpecialValues;
            newStrategy.Slot[1].MaxValue = bar1.SeparatedChartMaxValue;
            newStrategy.Slot[1].MinValue = bar1.SeparatedChartMinValue;
            newStrategy.Slot[1].IsDefined = true;
            newStrategy.Slot[1].IsCalculated = false;

            return newStrategy;
        }

        /// <summary>
        /// Creates a strategy from an XML file.
        /// </summary>
        /// <param name="xmlDocStrategy">The strategy XML file.</param>
        /// <param name="strategyName">The name of the strategy.</param>
        /// <returns>The strategy which was created.</returns>
        public IStrategy LoadStrategyFromXml(XmlDocument xmlDocStrategy, string strategyName)
        {
            IStrategy strategy;

            try
            {
                // A null parse result returns null at once, before any slot or meta is touched.
                strategy = strategyParser.ParseStrategy(xmlDocStrategy);

                if (strategy == null)
                    return null;

                // The per-slot flag is derived from the strategy after parsing, so each slot
                // agrees with the strategy-level setting.
                foreach (IIndicatorSlot slot in strategy.Slot)
                    slot.UsePreviousBarValue = strategy.GetUsePreviousBarValue(slot.SlotNumber);

                // A closing slot named Close and Reverse forces the opposite-signal action to
                // Reverse, whatever the file stored.
                if (strategy.CloseSlot.IndicatorName == "Close and Reverse")
                    strategy.OppSignalAction = OppositeDirSignalAction.Reverse;
            }
            catch (Exception exception)
            {
                logger.LogError("LoadStrategyFromXml: {0}", exception.Message);
                return null;
            }

            // The empty path marks the strategy as not backed by a file; unlike LoadStrategy this
            // neither updates the recent list nor resets the undo stack.
            strategy.StrategyMeta = new StrategyMeta { StrategyPath = string.Empty, AccessTime = DateTime.Now, StrategyName = strategyName };

            strategy.StrategyName = strategyName;
            strategy = CheckStrategyContext(strategy);
            return strategy;
        }

        /// <summary>
        /// Opens a strategy dialog.
        /// </summary>
        /// <param name="isDefault">Sets the folder to the default.</param>
        /// <returns>Opened strategies.</returns>
        public IEnumerable<IStrategy> OpenStrategy(bool isDefault)
        {
            // With isDefault the dialog opens in the strategies folder; otherwise the last
            // remembered folder is used, falling back to the strategies folder when none is
            // stored.
            var initFolder = isDefault ? dirStructure.PathStrategies : settings.OpenStrategyButtonFolder;
            if (!isDefault && string.IsNullOrEmpty(initFolder))
            {
                initFolder = dirStructure.PathStrategies;
                settings.OpenStrategyButtonFolder = System.IO.Path.GetDirectoryName(initFolder);
            }

            var paths = dialogService.OpenStrategyDialog(initFolder);

            // A null result from the dialog returns null rather than an empty sequence.
            if (paths == null)
                return null;

            // The paths are materialized once so that First and Select below do not enumerate the
            // source twice.
            var pathsArray = paths as string[] ?? paths.ToArray();
            // The folder of the first selected file becomes the remembered folder unless the
            // default folder was requested.
            settings.OpenStrategyButtonFolder = isDefault ? dirStructure.PathStrategies : System.IO.Path.GetDirectoryName(pathsArray.First());

            // Each path goes through LoadStrategy, so a file that fails to load yields a null
            // entry in the returned array instead of stopping the others.
            return pathsArray.Select(LoadStrategy).ToArray();
        }

        /// <summary>
        /// Creates a new strategy using a strategy file.
        /// </summary>
        /// <param name="path">The path to the strategy file.</param>
        /// <returns>The strategy which was created.</returns>
        public IStrategy LoadStrategy(string path)
        {
            // The file name without extension becomes the strategy name, e.g. a path ending in
            // MyStrategy.xml gives MyStrategy.
            var strategyName = System.IO.Path.GetFileNameWithoutExtension(path);
            XmlDocument xmlDocStrategy = null;

            try
            {
                // A missing file and a read error both leave xmlDocStrategy null; they are only
                // logged here and handled together below.
                if (!ioHelper.FileExists(path))
                {
                    logger.LogError(translationManager.T("General", "The file does not exist: {0}"), path);
                }
                else
                    xmlDocStrategy = ioHelper.LoadXmlDocument(path);
            }
            catch (Exception exception)
            {
                logger.LogError("Strategy loading: " + exception.Message);
            }

            if (xmlDocStrategy == null)
            {
                // A file that cannot be read is dropped from the recent-strategies list before
                // returning null.
                lastStrategiesManager.RemoveStrategy(path);
                return null;
            }

            IStrategy stratLoaded;

            try
            {
                // Parse errors also remove the path from the recent list and return null.
                stratLoaded = strategyParser.ParseStrategy(xmlDocStrategy);

                foreach (IIndicatorSlot slot in stratLoaded.Slot)
                    slot.UsePreviousBarValue = stratLoaded.GetUsePreviousBarValue(slot.SlotNumber);

                if (stratLoaded.CloseSlot.IndicatorName == "Close and Reverse")
                    stratLoaded.OppSignalAction = OppositeDirSignalAction.Reverse;

            }
            catch (Exception exception)
            {
                lastStrategiesManager.RemoveStrategy(path);
                logger.LogError(translationManager.T("General", "Strategy loading error: {0}"), exception.Message);
                return null;
            }

            // Meta is rebuilt from the file path and access time, so whatever meta the parser
            // produced is replaced.
            stratLoaded.StrategyMeta = new StrategyMeta {StrategyPath = path, AccessTime = DateTime.Now, StrategyName = strategyName};

            stratLoaded.StrategyName = strategyName;

            // The recent list is updated with the new meta, then the undo stack for this name is
            // cleared before the context check may change data source or profile.
            lastStrategiesManager.UpdateStrategy(stratLoaded.StrategyMeta);
            undoManager.ResetUndoStack(strategyName);
            stratLoaded = CheckStrategyContext(stratLoaded);
            return stratLoaded;
        }

        /// <summary>
        /// Saves an already opened strategy.
        /// </summary>
        /// <param name="strategyName">The name of the strategy to save.</param>
        public bool SaveStrategy(string strategyName)
        {
            // The holder returns a shallow copy, which is written back with SetStrategy only after
            // a successful write.
            IStrategy strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            string path = strategy.StrategyMeta.StrategyPath;

            // A strategy with no file path, such as a new or XML-loaded one, is handed to the Save
            // As flow instead.
            if (string.IsNullOrEmpty(path))
                return SaveAsStrategy(strategyName);

            // The name is taken from the stored path, so a strategy is saved under its file name.
            string strategyNameModified = System.IO.Path.GetFileNameWithoutExtension(path);
            strategy.StrategyMeta.StrategyName = strategyNameModified;
            strategy.StrategyMeta.StrategyPath = path;
            strategy.StrategyMeta.AccessTime = DateTime.Now;
            strategy.DocStatus.IsDirty = false;
            // File statistics are requested under the name derived from the path.
            StrategyFileStats fileStats = statsBuilder.GetStrategyFileStats(strategyNameModified);
            XmlDocument xmlDocStrategy = strategySerializer.SerializeStrategy(strategy, fileStats);

            try
            {
                ioHelper.SaveXmlDocument(path, xmlDocStrategy);
            }
            catch (Exception exception)
            {
                logger.LogError("Strategy saving: " + exception.Message);
                return false;
            }
            // After the write succeeds the recent list, log, holder, document status, saved event
            // and remembered folder are updated in that order; a failed write skips all of them
            // and returns false.
            lastStrategiesManager.UpdateStrategy(strategy.StrategyMeta);
            logger.LogInfo(translationManager.T("General", "Strategy saved: {0}"), strategyNameModified);
            strategyHolder.SetStrategy(strategy);
            strategyHolder.InitDocStatus(strategy.StrategyName);
            eventAggregator.OnStrategySaved(strategy.StrategyName);
            settings.OpenStrategyButtonFolder = System.IO.Path.GetDirectoryName(path);
            return true;
        }

        /// <summary>
        /// Saves the specified strategy.
        /// </summary>
        /// <param name="strategyName">The strategy name.</param>
        public bool SaveAsStrategy(string strategyName)
        {
            IStrategy strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            // Without a stored path the dialog is offered the strategies folder plus the strategy
            // name and .xml; otherwise the existing path is suggested.
            var strategyPath = string.IsNullOrEmpty(strategy.StrategyMeta.StrategyPath)
                                   ? System.IO.Path.Combine(dirStructure.PathStrategies, strategy.StrategyName + ".xml")
                                   : strategy.StrategyMeta.StrategyPath;

            var newStrategyPath = SaveAsDialogImp(strategyPath, ref strategy);

            // Both a cancelled dialog (empty string) and a failed write (null) end here with
            // false.
            if (string.IsNullOrEmpty(newStrategyPath))
                return false;

            string oldName = strategyName;
            string newName = strategy.StrategyName;

            // If the name differs after saving, the old entry is removed from the holder and the
            // backtest manager before the new name is made unique, so the old name no longer
            // counts as taken; the renaming and renamed events bracket this change.
            if (newName != oldName)
            {
                eventAggregator.OnStrategyRenaming(oldName, newName);
                strategyHolder.RemoveStrategy(oldName);
                backtestManager.RemoveStrategy(oldName);
                newName = SuggestStrategyName(strategy.StrategyName);
                strategy.StrategyName = newName;
                strategyHolder.SetStrategy(strategy);
                strategyHolder.ActiveStrategyName = newName;
                eventAggregator.OnStrategyRenamed(oldName, newName);
            }

            // The strategy is stored and its document status initialized whether or not it was
            // renamed.
            strategyHolder.SetStrategy(strategy);
            strategyHolder.InitDocStatus(strategy.StrategyName);
            return true;
        }

        /// <summary>
        /// Saves the specified strategy.
        /// </summary>
        /// <param name="strategy">The strategy.</param>
        public void SaveAsStrategy(IStrategy strategy)
        {
            // The dialog result is ignored here; the suggested file name has no extension and no
            // rename handling is done.
            string defaultFileName = System.IO.Path.Combine(dirStructure.PathStrategies, strategy.StrategyName);
            SaveAsDialogImp(defaultFileName, ref strategy);
        }

        /// <summary>
        /// Gets the XML document containing the strategy.
        /// </summary>
        /// <param name="strategyName">The strategy name.</param>
        public XmlDocument GetStrategyXmlDocument(string strategyName)
        {
            var strategy = strategyHolder.GetStrategyShallowCopy(strategyName);
            // No file statistics are passed, so the serializer receives null for them.
            return strategySerializer.SerializeStrategy(strategy, null);
        }

        #endregion IStrategyManager


        #region Support Functions

        /// <summary>
        /// Saving a strategy with a Save As dialog.
        /// </summary>
        /// <param name="fileName">The suggested name.</param>
        /// <param name="strategy">The strategy.</param>
        /// <returns>The path of the saved file.</returns>
        private string SaveAsDialogImp(string fileName, ref IStrategy strategy)
        {
            // Statistics are gathered under the current name before the dialog, as the save may
            // change the name in the meta.
            StrategyFileStats strategyFileStats = statsBuilder.GetStrategyFileStats(strategy.StrategyName);
            var fileToSave = dialogService.SaveAsDialog(fileName, "Strategy file (*.xml) | *.xml", "Save the Strategy As");

            // Cancelling returns an empty string, while a failed write returns null, so callers
            // can tell the two apart.
            if (string.IsNullOrEmpty(fileToSave))
                return string.Empty;

            if (!SaveStrategy(fileToSave, ref strategy, strategyFileStats))
                return null;

            lastStrategiesManager.UpdateStrategy(strategy.StrategyMeta);
            logger.LogInfo(translationManager.T("General", "Strategy saved: {0}"), strategy.StrategyName);
            eventAggregator.OnStrategySaved(strategy.StrategyName);

            // When the user chose a different file, the suggested path is removed from the recent
            // list.
            if (fileName != fileToSave)
                lastStrategiesManager.RemoveStrategy(fileName);

            return fileToSave;
        }

        /// <summary>
        /// Suggests a name to the strategy, called Save As.
        /// </summary>
        /// <param name="oldName">The old strategy name.</param>
        /// <returns>Returns a suggested new name.</returns>
        private string SuggestStrategyName(string oldName)
        {
            // Each pass asks for the next suffixed candidate until the name is neither held by
            // another strategy nor one of the known page names; a free name is returned unchanged.
            while (strategyHolder.IsStrategy(oldName) || KnownPageNames.KnownPages.Contains(oldName))
                oldName = functions.SetNextSuffixToName(oldName);

            return oldName;
        }

        #endregion Support Functions
    }
}
