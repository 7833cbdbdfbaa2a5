/*
 * Shuts the services down in a fixed order when the program closes. The usage reporter is stopped
 * and the licensing finished first. Then each manager writes its state out. The updater is started
 * and the log finished last. The constructor only checks and stores the eleven services, and all
 * the work happens in OnAppClosing.
 */
using System;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Saves what OnStartup loaded and stops the services when the program closes.
    /// </summary>
    public class OnClosing : IOnClosing
    {
        private readonly IDataCacheHelper dataCacheHelper;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IGeneratorDbManager generatorDbManager;
        private readonly ILicensingManager licensingManager;
        private readonly ILogWriterHelper logWriterHelper;
        private readonly IMultiMarketsHolder multiMarketsHolder;
        private readonly IProfileManager profileManager;
        private readonly IReporterService reporterService;
        private readonly ISettingsManager settingsManager;
        private readonly ITranslationManager translationManager;
        private readonly IUpdateHelper updateHelper;

        /// <summary>
        /// Every argument is required. The first null one, in the order checked below, throws
        /// ArgumentNullException naming that parameter, and then no field is assigned.
        /// </summary>
        public OnClosing(ISettingsManager settingsManager, IProfileManager profileManager,
            IDataSourceManager dataSourceManager, IDataCacheHelper dataCacheHelper, IGeneratorDbManager generatorDbManager,
            IMultiMarketsHolder multiMarketsHolder, ITranslationManager translationManager, ILicensingManager licensingManager,
            IReporterService reporterService, IUpdateHelper updateHelper, ILogWriterHelper logWriterHelper)
        {
            if (settingsManager == null) throw new ArgumentNullException("settingsManager");
            if (profileManager == null) throw new ArgumentNullException("profileManager");
            if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
            if (dataCacheHelper == null) throw new ArgumentNullException("dataCacheHelper");
            if (generatorDbManager == null) throw new ArgumentNullException("generatorDbManager");
            if (multiMarketsHolder == null) throw new ArgumentNullException("multiMarketsHolder");
            if (translationManager == null) throw new ArgumentNullException("translationManager");
            if (licensingManager == null) throw new ArgumentNullException("licensingManager");
            if (reporterService == null) throw new ArgumentNullException("reporterService");
            if (updateHelper == null) throw new ArgumentNullException("updateHelper");
            if (logWriterHelper == null) throw new ArgumentNullException("logWriterHelper");

            this.settingsManager = settingsManager;
            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.dataCacheHelper = dataCacheHelper;
            this.generatorDbManager = generatorDbManager;
            this.multiMarketsHolder = multiMarketsHolder;
            this.translationManager = translationManager;
            this.licensingManager = licensingManager;
            this.reporterService = reporterService;
            this.updateHelper = updateHelper;
            this.logWriterHelper = logWriterHelper;
        }

        public void OnAppClosing()
        {
            // The reporter is stopped and the licensing finished before any save begins, so both
            // calls have returned before any state is written.
            reporterService.ManageStop();
            licensingManager.FinishWork();

            // Profiles, data sources, the data cache settings, the generator database, the
            // markets, the settings and the untranslated phrases are each written by their own
            // manager, one after another in this sequence.
            profileManager.SaveProfiles();
            dataSourceManager.SaveDataSources();
            dataCacheHelper.SaveSettings();
            // The generator database is normalized before it is saved, so the saved copy is the
            // normalized one.
            generatorDbManager.NormalizeDataBase();
            generatorDbManager.SaveDataBase();
            multiMarketsHolder.SaveMarkets();
            settingsManager.SaveSettings();
            translationManager.SaveNotTranslatedPhrases();

            // The updater is started only after every save has returned. The logger is finished
            // last, so it is still open while every earlier step runs.
            updateHelper.StartUpdater();
            logWriterHelper.FinishLogger();
        }
    }
}
