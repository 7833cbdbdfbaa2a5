/*
 * Fills the shared Unity container with the presentation layer's types: services, named pages,
 * page presenters, the main form and composition, and dialogs and panels. Initialize must run
 * before anything resolves these interfaces from the container. Four services are kept as one
 * shared instance per container: the paint service, presentation utilities, page factory and
 * dialog service. Every other mapping hands out a new object on each resolve. Pages share the
 * IPage interface and are told apart by a display name. Any exception raised during registration
 * is published and then passed on to the caller.
 */
using System;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Composition;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Controls.FancyTabs;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Presentation.Presenters;
using ForexStrategyBuilder.Presentation.Utilis;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;
using Unity.Lifetime;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// The implementation of the Presentation Module.
    /// </summary>
    public class PresentationModule : IModule
    {
        /// <summary>
        /// The container is injected and not owned. Initialize writes its registrations into this
        /// same instance, so whoever holds the container can resolve them afterwards.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PresentationModule(IUnityContainer container)
        {
            // The argument is stored without a null check. A null container goes unnoticed here
            // and only fails when Initialize first calls into it. That failure then goes through
            // the catch block below.
            this.container = container;
        }

        /// <summary>
        /// Initializes the Presentation Module.
        /// Composition Layer
        /// </summary>
        public void Initialize()
        {
            // Registration runs as one fluent chain, and each call is applied before the next one.
            // If a call throws partway through, the mappings made before it stay in the container
            // and the ones after it are never added.
            try
            {
                // Each RegisterType returns the container, which lets the calls chain. The deeper
                // indentation only groups related lines and has no effect. A mapping with
                // ContainerControlledLifetimeManager, such as IPageFactory, resolves to one
                // instance for the container's lifetime. A mapping without a manager gets Unity's
                // transient default, so resolving IWorkspace twice yields two Workspace objects.
                // The IPage mappings are named, and the class is chosen by the string. For
                // example, resolving IPage with "Account" builds an AccountPage, while "Explorer"
                // builds a StrategyExplorerPage and "Bar Explorer" builds an ExplorerPage. Each
                // name here is distinct. If a name were registered twice, the later mapping would
                // replace the earlier one.
                container.RegisterType<IPaintService, PaintService>(new ContainerControlledLifetimeManager())
                    .RegisterType<IPresentationUtils, PresentationUtils>(new ContainerControlledLifetimeManager())
                    .RegisterType<IWorkspace, Workspace>()
                        .RegisterType<IPageFactory, PageFactory>(new ContainerControlledLifetimeManager())
                            .RegisterType<IPage, AcceptanceCriteriaPage>("Acceptance Criteria")
                            .RegisterType<IPage, AccountPage>("Account")
                            .RegisterType<IPage, AdditionalStatsPage>("Statistics")
                            .RegisterType<IPage, AutoStartPage>("Auto Start")
                            .RegisterType<IPage, AutoTraderPage>("Auto Trader")
                            .RegisterType<IPage, BalanceChartPage>("Balance Chart")
                            .RegisterType<IPage, CollectionsPage>("Collections")
                            .RegisterType<IPage, CommandConsolePage>("Console")
                            .RegisterType<IPage, ComparatorPage>("Comparator")
                            .RegisterType<IPage, ControlPanel>("Control Panel")
                            .RegisterType<IPage, CustomCodePage>("Custom Code")
                            .RegisterType<IPage, DataFeedPage>("Data Download")
                            .RegisterType<IPage, DataHorizonPage>("Data Horizon")
                            .RegisterType<IPage, DataSourcesPage>("Data Sources")
                            .RegisterType<IPage, DataStatisticsPage>("Data Statistics")
                            .RegisterType<IPage, EditorPage>("Editor")
                            .RegisterType<IPage, ExplorerPage>("Bar Explorer")
                            .RegisterType<IPage, ExpertAdvisorPage>("Expert Advisor")
                            .RegisterType<IPage, GeneralSettings>("General")
                            .RegisterType<IPage, GeneratorPage>("Generator")
                            .RegisterType<IPage, HistoryCenterPage>("History Center")
                            .RegisterType<IPage, IndicatorChartPage>("Indicator Chart")
                            .RegisterType<IPage, IntrabarStatsPage>("Intrabar Stats")
                            .RegisterType<IPage, JForexPage>("JForex Import")
                            .RegisterType<IPage, JournalPage>("Journal")
                            .RegisterType<IPage, MarketChartPage>("Market Chart")
                            .RegisterType<IPage, MonteCarloPage>("Monte Carlo")
                            .RegisterType<IPage, MultiTesterPage>("Multi Tester")
                            .RegisterType<IPage, MultiMarketsPage>("Multi Markets")
                            .RegisterType<IPage, MT4HistoryPage>("MT4 HST Import")
                            .RegisterType<IPage, OptimizerPage>("Optimizer")
                            .RegisterType<IPage, OutputPage>("Output Log")
                            .RegisterType<IPage, OverviewPage>("Overview")
                            .RegisterType<IPage, PortfolioPage>("Portfolio")
                            .RegisterType<IPage, ProfilesPage>("Profiles")
                            .RegisterType<IPage, RepoCustomCodePage>("Repo Custom Code")
                            .RegisterType<IPage, RepoIndicatorsPage>("Indicators")
                            .RegisterType<IPage, RepoPage>("Repository")
                            .RegisterType<IPage, RepoStrategiesPage>("Strategies")
                            .RegisterType<IPage, StartPage>("Start Page")
                            .RegisterType<IPage, StrategyExplorerPage>("Explorer")
                            .RegisterType<IPage, StrategyPage>("Strategy Page")
                            .RegisterType<IPage, SymbolsPage>("Symbols")
                            .RegisterType<IPage, TradeJournalPage>("Trade Journal")
                            .RegisterType<IPage, TradeSettingsPage>("Trade Settings")
                            .RegisterType<IPage, TradeStatusPage>("Trade Status")

                            .RegisterType<IAcceptanceCriteriaPresenter, AcceptanceCriteriaPresenter>()
                            .RegisterType<IAccountPagePresenter, AccountPagePresenter>()
                            .RegisterType<IAdditionalStatsPagePresenter, AdditionalStatsPagePresenter>()
                            .RegisterType<IAutoStartPresenter, AutoStartPresenter>()
                            .RegisterType<IAutoTraderPresenter, AutoTraderPresenter>()
                            .RegisterType<IBalanceChartPagePresenter, BalanceChartPagePresenter>()
                            .RegisterType<ICollectionsPresenter, CollectionsPresenter>()
                            .RegisterType<ICommandConsolePagePresenter, CommandConsolePagePresenter>()
                            .RegisterType<IComparatorPagePresenter, ComparatorPagePresenter>()
                            .RegisterType<IConnectionStatusPanelPresenter, ConnectionStatusPanelPresenter>()
                            .RegisterType<ICustomCodePresenter, CustomCodePresenter>()
                            .RegisterType<IDataFeedPresenter, DataFeedPresenter>()
                            .RegisterType<IDataHorizonPresenter, DataHorizonPresenter>()
                            .RegisterType<IDataSourcesPagePresenter, DataSourcesPagePresenter>()
                            .RegisterType<IDataStatisticsPagePresenter, DataStatisticsPagePresenter>()
                            .RegisterType<IEditorPagePresenter, EditorPagePresenter>()
                            .RegisterType<IExplorerPagePresenter, ExplorerPagePresenter>()
                            .RegisterType<IExpertAdvisorPresenter, ExpertAdvisorPresenter>()
                            .RegisterType<IGeneralSettingsPresenter, GeneralSettingsPresenter>()
                            .RegisterType<IGeneratorPagePresenter, GeneratorPagePresenter>()
                            .RegisterType<IHelperPresenter, HelperPresenter>()
                            .RegisterType<IContainerPagePresenter, ContainerPagePresenter>()
                            .RegisterType<IIndicatorChartPagePresenter, IndicatorChartPagePresenter>()
                            .RegisterType<IIntrabarStatsPagePresenter, IntrabarStatsPagePresenter>()
                            .RegisterType<IJForexPagePresenter, JForexPagePresenter>()
                            .RegisterType<IJournalPagePresenter, JournalPagePresenter>()
                            .RegisterType<IMarketChartPresenter, MarketChartPresenter>()
                            .RegisterType<IMarketDataStatsPresenter, MarketDataStatsPresenter>()
                            .RegisterType<IMultiTesterPresenter, MultiTesterPresenter>()
                            .RegisterType<IMultiMarketsPresenter, MultiMarketsPresenter>()
                            .RegisterType<IMT4HistoryPagePresenter, MT4HistoryPagePresenter>()
                            .RegisterType<IOptimizerPagePresenter, OptimizerPagePresenter>()
                            .RegisterType<IOrderPanelPresenter, OrderPanelPresenter>()
                            .RegisterType<IOutputPagePresenter, OutputPagePresenter>()
                            .RegisterType<IMonteCarloPresenter, MonteCarloPresenter>()
                            .RegisterType<IOverviewPagePresenter, OverviewPagePresenter>()
                            .RegisterType<IPortfolioPresenter, PortfolioPresenter>()
                            .RegisterType<IProfilesPagePresenter, ProfilesPagePresenter>()
                            .RegisterType<IRepoCustomCodePresenter, RepoCustomCodePresenter>()
                            .RegisterType<IRepoIndicatorsPresenter, RepoIndicatorsPresenter>()
                            .RegisterType<IRepoStrategiesPresenter, RepoStrategiesPresenter>()
                            .RegisterType<IStartPagePresenter, StartPagePresenter>()
                            .RegisterType<IStrategyExplorerPresenter, StrategyExplorerPresenter>()
                            .RegisterType<IStrategyDescriptionDialogPresenter, StrategyDescriptionDialogPresenter>()
                            .RegisterType<IStrategyPagePresenter, StrategyPagePresenter>()
                            .RegisterType<ISymbolsPagePresenter, SymbolsPagePresenter>()
                            .RegisterType<ITradeJournalPeresenter, TradeJournalPresenter>()
                            .RegisterType<ITradeSettingsPresenter, TradeSettingsPresenter>()
                            .RegisterType<ITradeStatusPresenter, TradeStatusPresenter>()

                        .RegisterType<IWorkspacePresenter, WorkspacePresenter>()
                    .RegisterType<IMainForm, MainForm>()
                        .RegisterType<IMainFormPresenter, MainFormPresenter>()
                    .RegisterType<IMainComposition, MainComposition>()
                        .RegisterType<IMainCompositionPresenter, MainCompositionPresenter>()
                    .RegisterType<ILicenseBox, LicenseBox>()
                    .RegisterType<IAboutBox, AboutBox>()
                    .RegisterType<IFancyTabControl, FancyTabControl>()
                    .RegisterType<IToolTabControlView, ToolTabControlView>()
                    .RegisterType<IStrategyOutputPanel, StrategyOutputPanel>()
                    .RegisterType<IStrategyLayout, StrategyLayout>()
                    .RegisterType<IJournalByPositions, JournalByPositions>()
                    .RegisterType<IStrategyPropertiesDialog, StrategyPropertiesDialog>()
                    .RegisterType<IStrategyDescriptionDialog, StrategyDescriptionDialog>()
                    .RegisterType<IMarketDataStatsPanel, MarketDataStatsPanel>()
                    .RegisterType<IStrategySlotDialog, StrategySlotDialog>()
                    .RegisterType<IConnectionStatusPanel, ConnectionStatusPanel>()
                    .RegisterType<ITraderSettingsDialog, TraderSettingsDialog>()
                    .RegisterType<ITraderOrderPanel, TraderOrderPanel>()
                    .RegisterType<IOptimizerSettingsDialog, OptimizerSettingsDialog>()
                    .RegisterType<IGeneratorIndicatorsDialog, GeneratorIndicatorsDialog>()
                    .RegisterType<IGeneratorSettingsDialog, GeneratorSettingsDialog>()
                    .RegisterType<IGeneratorOptionsDialog, GeneratorOptionsDialog>()
                    .RegisterType<IEditorLeftPanel, EditorLeftPanel>()
                    .RegisterType<IDialogService, DialogService>(new ContainerControlledLifetimeManager())
                    ;
            }
            catch (Exception ex)
            {
                // The error is published before it is rethrown. This keeps it on record even if
                // the module loader that called Initialize handles the exception without showing it.
                ExceptionManager.Publish(ex, this);
                // A bare throw rethrows the same exception object with its original stack trace,
                // and Initialize ends without returning normally. Any failed registration
                // therefore reaches the caller after it has been published.
                throw;
            }
        }
    }
}
