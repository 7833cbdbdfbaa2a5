/*
 * Brings the services up in a fixed order when the program starts. The exception logger and the
 * folder tree come first, then the log, then the settings and the language they name. Next come
 * the theme, profiles, data sources, data cache, custom and combined indicators, custom back-test
 * code, generator database and markets. After loading, the licensing runs before the usage
 * reporter starts, and older installed versions are deleted as the last step. The constructor only
 * checks and stores the seventeen services, and all work happens in Initialize.
 */
using System;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Prepares the services when the program starts: the user folders, the log, the settings and
    /// what they name (profiles, data sources, custom indicators and account statistics, the generator database, the markets),
    /// the licence, the usage reporter and the removal of older versions.
    /// </summary>
    public class OnStartup : IOnStartup
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataCacheHelper dataCacheHelper;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IDirStructure dirStructure;
        private readonly IGeneratorDbManager generatorDbManager;
        private readonly IIndicatorManager indicatorManager;
        private readonly ILicensingManager licensingManager;
        private readonly ILogWriterHelper logWriterHelper;
        private readonly IMultiMarketsHolder multiMarketsHolder;
        private readonly ILogger logger;
        private readonly IProfileManager profileManager;
        private readonly IReporterService reporterService;
        private readonly ISettings settings;
        private readonly ISettingsManager settingsManager;
        private readonly IThemeManager themeManager;
        private readonly ITranslationManager translationManager;
        private readonly IUpdateHelper updateHelper;

        /// <summary>
        /// Each service is required. The first null argument, in the order checked, throws
        /// ArgumentNullException naming it, before any field is set.
        /// </summary>
        public OnStartup(IDirStructure dirStructure, ILogger logger, ILogWriterHelper logWriterHelper,
            ISettings settings, ISettingsManager settingsManager, ITranslationManager translationManager,
            IThemeManager themeManager, IProfileManager profileManager, IDataSourceManager dataSourceManager,
            IDataCacheHelper dataCacheHelper, IIndicatorManager indicatorManager, IGeneratorDbManager generatorDbManager,
            IMultiMarketsHolder multiMarketsHolder, ILicensingManager licensingManager,
            IReporterService reporterService, IUpdateHelper updateHelper, IBacktestManager backtestManager)
        {
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (logger == null) throw new ArgumentNullException("logger");
            if (logWriterHelper == null) throw new ArgumentNullException("logWriterHelper");
            if (settings == null) throw new ArgumentNullException("settings");
            if (settingsManager == null) throw new ArgumentNullException("settingsManager");
            if (translationManager == null) throw new ArgumentNullException("translationManager");
            if (themeManager == null) throw new ArgumentNullException("themeManager");
            if (profileManager == null) throw new ArgumentNullException("profileManager");
            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
            if (dataCacheHelper == null) throw new ArgumentNullException("dataCacheHelper");
            if (indicatorManager == null) throw new ArgumentNullException("indicatorManager");
            if (generatorDbManager == null) throw new ArgumentNullException("generatorDbManager");
            if (multiMarketsHolder == null) throw new ArgumentNullException("multiMarketsHolder");
            if (licensingManager == null) throw new ArgumentNullException("licensingManager");
            if (reporterService == null) throw new ArgumentNullException("reporterService");
            if (updateHelper == null) throw new ArgumentNullException("updateHelper");
            if (backtestManager == null) throw new ArgumentNullException("backtestManager");

            this.dirStructure = dirStructure;
            this.logger = logger;
            this.logWriterHelper = logWriterHelper;
            this.settings = settings;
            this.settingsManager = settingsManager;
            this.translationManager = translationManager;
            this.themeManager = themeManager;
            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.dataCacheHelper = dataCacheHelper;
            this.indicatorManager = indicatorManager;
            this.generatorDbManager = generatorDbManager;
            this.multiMarketsHolder = multiMarketsHolder;
            this.licensingManager = licensingManager;
            this.reporterService = reporterService;
            this.updateHelper = updateHelper;
            this.backtestManager = backtestManager;
        }

        public void Initialize()
        {
            // The static exception logger is assigned before any other step, so it is already set
            // whichever later call is running.
            ExceptionManager.Logger = logger;

            // The folders are deployed before the logger starts because the logger is handed
            // dirStructure.PathLogFiles as its folder.
            dirStructure.DeployDirectories();
            logWriterHelper.InitLogger(dirStructure.PathLogFiles);

            // Settings are loaded before the translation because settings.Language is read on the
            // next line. The language used is therefore the one present in settings after loading.
            settingsManager.LoadSettings();
            translationManager.LoadTranslation(settings.Language);
            // Theme, profiles, data sources and data cache settings follow the settings and the
            // translation, in this sequence.
            themeManager.InitializeThemeManager();
            profileManager.LoadProfiles();
            dataSourceManager.LoadDataSources();
            dataCacheHelper.LoadSettings();
            // Custom indicators are loaded first, so CombineAllIndicators runs with them already
            // loaded.
            indicatorManager.LoadCustomIndicators();
            indicatorManager.CombineAllIndicators();
            backtestManager.LoadCustomCode();
            // The generator database and the markets are loaded after the indicators and the
            // custom back-test code.
            generatorDbManager.LoadDataBase();
            multiMarketsHolder.LoadMarkets();

            // The reporter reads the licence that the licensing hands to it.
            licensingManager.ProceedLicensing();
            reporterService.ManageStarted();

            // Deleting older versions is the final step, after the licensing and the reporter have
            // both been started.
            updateHelper.DeleteOlderVersions();
        }
    }
}
