/*
 * Maps the core service interfaces to their concrete classes in a Unity container, so that later
 * code can resolve them by interface. Initialize adds every mapping in one fluent chain on the
 * container passed to the constructor. Some mappings are singletons for that container and the
 * rest give a fresh object on each resolve. Any registration error is handed to ExceptionManager
 * and then rethrown, so start-up cannot go on quietly with a partly filled container.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Core.Backtest;
using ForexStrategyBuilder.Core.Comparator;
using ForexStrategyBuilder.Core.DataImport;
using ForexStrategyBuilder.Core.Generator;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.HistData;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Optimizer;
using ForexStrategyBuilder.Core.Reports;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using Unity;
using Unity.Lifetime;
using ProgReporter;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Keeps the container it was built with and does all of its work in Initialize. Until
    /// Initialize is called, none of these interfaces can be resolved from that container through
    /// this class.
    /// </summary>
    public class CoreModule : IModule
    {
        /// <summary>
        /// Every registration goes into this one container. A ContainerControlledLifetimeManager
        /// singleton is therefore shared by everything that resolves from this container, not
        /// across containers.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Only stores the container. Registration is left to Initialize, so building the module
        /// has no effect on the container.
        /// </summary>
        public CoreModule(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Registers each core interface mapping on the stored container and returns nothing.
        /// Callers resolve the services from the container afterwards.
        /// </summary>
        public void Initialize()
        {
            // Registrations made before a failing call are already in the container and are not
            // rolled back. After an exception the container may hold only the first part of the
            // chain.
            try
            {
                // RegisterType returns the container, which lets the calls chain. A mapping with
                // new ContainerControlledLifetimeManager() builds one instance on first resolve
                // and returns that same instance from then on. For example, two resolves of
                // IStrategyHolder yield one StrategyHolder, so both callers see the same state. A
                // mapping with no lifetime manager uses Unity's default transient lifetime. For
                // example, each resolve of IProfile builds a new Profile. Constructor dependencies
                // are looked up at resolve time, so the order of the calls does not limit which
                // types may depend on which. Registering the same interface again on this
                // container replaces the earlier mapping.
                _container.RegisterType<IStrategyHolder, StrategyHolder>(new ContainerControlledLifetimeManager())
                    .RegisterType<IMultiMarketsHolder, MultiMarketsHolder>(new ContainerControlledLifetimeManager())
                    .RegisterType<IDataHolder, DataHolder>(new ContainerControlledLifetimeManager())
                    .RegisterType<ILogger, Logger>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISettings, Setup.Settings>(new ContainerControlledLifetimeManager())
                    .RegisterType<IProfile, Profile>()
                    .RegisterType<IDataSource, DataSource>()
                    .RegisterType<ISettingsFileIo, SettingsFileIo>()
                    .RegisterType<IUtils, Utils>()
                    .RegisterType<IWebService, WebService>()
                    .RegisterType<IProgStats, ProgStats>(new ContainerControlledLifetimeManager())
                    .RegisterType<ILibraries, Libraries>()
                    .RegisterType<IIoHelper, IoHelper>(new ContainerControlledLifetimeManager())
                    .RegisterType<IFunctions, Functions>()
                    .RegisterType<IDataParser, DataParser>()
                    .RegisterType<IDataFiltering, DataFiltering>()
                    .RegisterType<IDataFeedHelper, DataFeedHelper>()
                    .RegisterType<IDataCacheHelper, DataCacheHelper>(new ContainerControlledLifetimeManager())
                    .RegisterType<ICurrencyHelper, CurrencyHelper>()
                    .RegisterType<ICSharpCompiler, CSharpCompiler>()
                    .RegisterType<ICompilationManager, CompilationManager>()
                    .RegisterType<IArrayHelper, ArrayHelper>()
                    .RegisterType<IUndoManager, UndoManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITranslationManager, TranslationManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IThemeManager, ThemeManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITimeService, TimeService>(new ContainerControlledLifetimeManager())
                    .RegisterType<IStrategyManager, StrategyManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IStrategyHtmlOverview, StrategyHtmlOverview>()
                    .RegisterType<IStrategySerializer, StrategySerializer>()
                    .RegisterType<IStrategyParser, StrategyParser>()
                    .RegisterType<ISplashScreenManager, SplashScreenManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISettingsManager, SettingsManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IOnClosing, OnClosing>()
                    .RegisterType<IOnStartup, OnStartup>()
                    .RegisterType<ILogWriterHelper, LogWriterWriterHelper>(new ContainerControlledLifetimeManager())
                    .RegisterType<IStatsBuilder, StatsBuilder>()
                    .RegisterType<IProfileManager, ProfileManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IStrategyRepoManager, StrategyRepoManager>()
                    .RegisterType<IMultiMarketsService, MultiMarketsService>()
                    .RegisterType<IMultiTesterService, MultiTesterService>()
                    .RegisterType<IMonteCarloService, MonteCarloService>()
                    .RegisterType<IMT4HistService, MT4HistService>()
                    .RegisterType<IJournalExportService, JournalExportService>()
                    .RegisterType<IJForexService, JForexService>()
                    .RegisterType<ILicensingManager, LicensingManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IImportInstrumentXml, ImportInstrumentXml>()
                    .RegisterType<IGeneratorDbManager, GeneratorDbManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IFileSystemWatcherService, FileSystemWatcherService>()
                    .RegisterType<IDirStructure, DirectoryStructure>(new ContainerControlledLifetimeManager())
                    .RegisterType<IDataSourceManager, DataSourceManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IDataDownloadManager, DataDownloadManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ILastStrategiesManager, LastStrategiesManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IPortfolioService, PortfolioService>()
                    .RegisterType<IOptimizerService, OptimizerService>()
                    .RegisterType<IBacktester, Backtester>()
                    .RegisterType<IBacktestManager, BacktestManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IGeneratorValidator, GeneratorValidator>()
                    .RegisterType<IGeneratorService, GeneratorService>()
                    .RegisterType<IEaManager, EaManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IComparatorService, ComparatorService>()
                    .RegisterType<ICollectionsManager, CollectionsManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IBbCodeService, BbCodeService>()
                    .RegisterType<IReporterService, ReporterService>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITickDataLoader, TickDataLoader>()
                    .RegisterType<IDataFilesLoader, DataFilesLoader>()
                    .RegisterType<IBacktestFactory, BacktestFactory>(new ContainerControlledLifetimeManager())
                    .RegisterType<IPropertiesCopier, PropertiesCopier>()
                    .RegisterType<IUpdateHelper, UpdateHelper>()
                    .RegisterType<IWinMessageHelper, WinMessageHelper>()
                    .RegisterType<ITraderActions, TraderActions>()
                    .RegisterType<IJournalService, JournalService>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITraderManager, TraderManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IConnectionStatusService, ConnectionStatusService>(new ContainerControlledLifetimeManager());
            }
            catch (Exception ex)
            {
                // The exception hook is given this module as context before
                // the exception continues upward.
                ExceptionManager.Publish(ex, this);
                // A bare throw keeps the original stack trace, and the failure still reaches the
                // caller of Initialize after it has been published.
                throw;
            }
        }
    }
}
