using System.Collections.Generic;
using Newtonsoft.Json;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Stores application settings.
    /// </summary>
    public class Settings : ISettings
    {
        bool isFirstRun;
        int width;
        int height;
        bool isMainToolbarVisible;
        bool isStatusbarVisible;
        int leftSidebarWidth;
        int rightSidebarWidth;
        int lowerRegionHeight;
        int portfolioStrategyBoxHeight;
        bool openStartPageAtStartup;
        bool closeStartPageAtStrategyOpen;
        bool saveAndRestoreLastSession;
        string lastUsedProfileName;
        string lastUsedDataSourceName;
        List<string> profileCollection;
        List<string> dataSourceList;
        int indicatorsListHeight;
        bool useCustomIndicators;
        bool showCustomIndicatorsInOutputLog;
        bool showAdditionalStatsLongShort;
        bool overrideMainIndicator;
        bool useCustomAccountStats;
        bool installUpdatesAutomatically;
        int updatesInterval;
        ProxyType proxyType;
        string proxyAddress;
        string proxyUsername;
        string proxyPassword;
        LongTradeEntryPrice longTradeEntryPrice;
        int barCloseAdvance;
        bool autoSlippage;
        int slippageEntryOrders;
        int slippageExitOrders;
        bool tradeJournalShowSystemMessages;
        int tradeJournalLength;
        bool isTraderAutoRun;
        CustomSortingSettings customSortingSettings;
        ComparatorOptions comparatorOptions;
        string explorerPageStrategyFolder;
        string startPageStrategyFolder;
        string openStrategyButtonFolder;
        List<StrategyMeta> lastUsedStrategies;
        UiSession uiSession;
        int maxCollectionNamesToRemember;
        Dictionary<string, string> collectionNames;
        MonteCarloSettings monteCarloSettings;
        bool showToolTipPanelOverStrategySlot;
        string expertAdvisor4Export;
        bool isOverrideExistingExpert;
        string themeName;
        string language;
        int maxOpeningLogicSlots;
        int maxClosingLogicSlots;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Settings()
        {
            // SetDefaults runs before any other use of the object, so a new instance has every
            // collection and settings object assigned rather than null. When the settings are read
            // back from JSON with Newtonsoft.Json, this default constructor runs first, so any key
            // absent from the stored text keeps the value set here.
            SetDefaults();
        }

        /// <summary>
        /// First run of the application.
        /// </summary>
        public bool IsFirstRun
        {
            // Plain field pass-through with no validation. Callers may store any bool, and the
            // stored value is what gets serialized.
            get
            {
                return isFirstRun;
            }
            set
            {
                isFirstRun = value;
            }
        }

        /// <summary>
        /// First data import.
        /// </summary>
        public bool IsFirstDataImport { get; set; }

        /// <summary>
        /// The width of the main form.
        /// </summary>
        public int FormWidth
        {
            // No bounds are enforced here. A zero or negative width is stored as given, so any
            // clamping to the screen has to happen where the form is sized.
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// The height of the main form.
        /// </summary>
        public int FormHeight
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Is the main toolbar visible.
        /// </summary>
        public bool IsMainToolbarVisible
        {
            get
            {
                return isMainToolbarVisible;
            }
            set
            {
                isMainToolbarVisible = value;
            }
        }

        /// <summary>
        /// Is the status bar visible.
        /// </summary>
        public bool IsStatusbarVisible
        {
            get
            {
                return isStatusbarVisible;
            }
            set
            {
                isStatusbarVisible = value;
            }
        }

        /// <summary>
        /// The width of the left side bar.
        /// </summary>
        public int LeftSidebarWidth
        {
            get
            {
                return leftSidebarWidth;
            }
            set
            {
                leftSidebarWidth = value;
            }
        }

        /// <summary>
        /// The width of the right side bar.
        /// </summary>
        public int RightSidebarWidth
        {
            get
            {
                return rightSidebarWidth;
            }
            set
            {
                rightSidebarWidth = value;
            }
        }

        /// <summary>
        /// The height of the lower region.
        /// </summary>
        public int LowerRegionHeight
        {
            get
            {
                return lowerRegionHeight;
            }
            set
            {
                lowerRegionHeight = value;
            }
        }

        /// <summary>
        /// Multi tester settings.
        /// </summary>
        public MultiTesterSettings MultiTesterSettings { get; set; }

        /// <summary>
        /// The height of the strategy selector's upper panel in Portfolio Tester.
        /// </summary>
        public int PortfolioStrategyBoxHeight
        {
            get
            {
                return portfolioStrategyBoxHeight;
            }
            set
            {
                portfolioStrategyBoxHeight = value;
            }
        }

        /// <summary>
        /// Should the Start page be opened at programme startup.
        /// </summary>
        public bool OpenStartPageAtStartup
        {
            get { return openStartPageAtStartup; }
            set { openStartPageAtStartup = value; }
        }

        /// <summary>
        /// Should the Start page be closed when the first strategy is opened.
        /// </summary>
        public bool CloseStartPageAtStrategyOpen
        {
            get { return closeStartPageAtStrategyOpen; }
            set { closeStartPageAtStrategyOpen = value; }
        }

        /// <summary>
        /// Should the programme save and restore last session.
        /// </summary>
        public bool SaveAndRestoreLastSession
        {
            get { return saveAndRestoreLastSession; }
            set { saveAndRestoreLastSession = value; }
        }

        /// <summary>
        /// Last used profile.
        /// </summary>
        public string LastUsedProfileName
        {
            get { return lastUsedProfileName; }
            set { lastUsedProfileName = value; }
        }

        /// <summary>
        /// Last used data source.
        /// </summary>
        public string LastUsedDataSourceName
        {
            get { return lastUsedDataSourceName; }
            set { lastUsedDataSourceName = value; }
        }

        /// <summary>
        /// A list of used profiles.
        /// </summary>
        public List<string> Profiles
        {
            // The setter stores the caller's list itself, so later edits to that list show up
            // here. Null is accepted and kept as null.
            get { return profileCollection; }
            set { profileCollection = value; }
        }

        /// <summary>
        /// A list of data sources.
        /// </summary>
        public List<string> DataSources
        {
            // Same as Profiles: the list reference is stored as given, and null is accepted.
            get { return dataSourceList; }
            set { dataSourceList = value; }
        }

        /// <summary>
        /// The height of the strategy indicators.
        /// </summary>
        public int IndicatorsListHeight
        {
            get
            {
                return indicatorsListHeight;
            }
            set
            {
                indicatorsListHeight = value;
            }
        }

        /// <summary>
        /// Use custom indicators.
        /// </summary>
        public bool UseCustomIndicators
        {
            get
            {
                return useCustomIndicators;
            }
            set
            {
                useCustomIndicators = value;
            }
        }

        /// <summary>
        /// Show custom indicator activities in the output log.
        /// </summary>
        public bool ShowCustomIndicatorsInOutputLog
        {
            get
            {
                return showCustomIndicatorsInOutputLog;
            }
            set
            {
                showCustomIndicatorsInOutputLog = value;
            }
        }

        /// <summary>
        /// Show long/short statistics in the additional stats tab.
        /// </summary>
        public bool IsAdditionalStatsShowLongShort
        {
            get
            {
                return showAdditionalStatsLongShort;
            }
            set
            {
                showAdditionalStatsLongShort = value;
            }
        }

        /// <summary>
        /// Override the main indicator.
        /// </summary>
        public bool OverrideMainIndicator
        {
            get
            {
                return overrideMainIndicator;
            }
            set
            {
                overrideMainIndicator = value;
            }
        }

        /// <summary>
        /// Use custom account stats.
        /// </summary>
        public bool UseCustomAccountStats
        {
            get
            {
                return useCustomAccountStats;
            }
            set
            {
                useCustomAccountStats = value;
            }
        }

        /// <summary>
        /// Install updates automatically.
        /// </summary>
        public bool IsInstallUpdatesAutomatically
        {
            get
            {
                return installUpdatesAutomatically;
            }
            set
            {
                installUpdatesAutomatically = value;
            }
        }

        /// <summary>
        /// Update interval
        /// </summary>
        public int CheckForUpdatesInterval
        {
            // The value is stored unchanged. Its unit is set by whatever reads it, not by this
            // class.
            get
            {
                return updatesInterval;
            }
            set
            {
                updatesInterval = value;
            }
        }

        /// <summary>
        /// Is professional mode.
        /// </summary>
        [JsonIgnore]
        public bool IsProfessionalMode { get; set; }

        /// <summary>
        /// Proxy type.
        /// </summary>
        public ProxyType ProxyType
        {
            get { return proxyType; }
            set { proxyType = value; }
        }

        /// <summary>
        /// Proxy address.
        /// </summary>
        public string ProxyAddress
        {
            get { return proxyAddress; }
            set { proxyAddress = value; }
        }

        /// <summary>
        /// Proxy username.
        /// </summary>
        public string ProxyUsername
        {
            get { return proxyUsername; }
            set { proxyUsername = value; }
        }

        /// <summary>
        /// Proxy password.
        /// </summary>
        public string ProxyPassword
        {
            // Held as a plain string in memory, and it is not marked JsonIgnore, so it is written
            // out with the rest of the settings.
            get { return proxyPassword; }
            set { proxyPassword = value; }
        }

        /// <summary>
        /// Address of the strategy and indicator repositories. Null, the default, leaves each
        /// repository page at its own address.
        /// </summary>
        public string RepositoryUrl { get; set; }

        /// <summary>
        /// Address of the update server. Null, the default, leaves the updaters at their own address.
        /// </summary>
        public string UpdateUrl { get; set; }

        /// <summary>
        /// Trade logic price.
        /// </summary>
        public LongTradeEntryPrice LongTradeLogicPrice
        {
            get { return longTradeEntryPrice; }
            set { longTradeEntryPrice = value; }
        }

        /// <summary>
        /// Trader bar close advance.
        /// </summary>
        public int BarCloseAdvance
        {
            get { return barCloseAdvance; }
            set { barCloseAdvance = value; }
        }

        /// <summary>
        /// Controls if the auto slippage is on.
        /// </summary>
        public bool IsAutoSlippage
        {
            get { return autoSlippage; }
            set { autoSlippage = value; }
        }

        /// <summary>
        /// Entry orders slippage.
        /// </summary>
        public int SlippageEntryOrders
        {
            get { return slippageEntryOrders; }
            set { slippageEntryOrders = value; }
        }

        /// <summary>
        /// Exit orders slippage.
        /// </summary>
        public int SlippageExitOrders
        {
            get { return slippageExitOrders; }
            set { slippageExitOrders = value; }
        }

        /// <summary>
        /// Trade Journal show system messages.
        /// </summary>
        public bool IsTradeJournalShowSystemMessages
        {
            get { return tradeJournalShowSystemMessages; }
            set { tradeJournalShowSystemMessages = value; }
        }

        /// <summary>
        /// Trade Journal length.
        /// </summary>
        public int TradeJournalLength
        {
            get { return tradeJournalLength; }
            set { tradeJournalLength = value; }
        }

        /// <summary>
        /// Trader execution is automatically started if possible.
        /// </summary>
        public bool IsTraderAutoRun
        {
            get { return isTraderAutoRun; }
            set { isTraderAutoRun = value; }
        }

        /// <summary>
        /// Custom sorting settings.
        /// </summary>
        public CustomSortingSettings CustomSortingSettings
        {
            // The setter accepts null, which would replace the instance SetDefaults created.
            get { return customSortingSettings; }
            set { customSortingSettings = value; }
        }

        /// <summary>
        /// Comparator options.
        /// </summary>
        public ComparatorOptions ComparatorOptions
        {
            get { return comparatorOptions; }
            set { comparatorOptions = value; }
        }

        /// <summary>
        /// Explorer Page Strategy Folder.
        /// </summary>
        public string ExplorerPageStrategyFolder
        {
            get { return explorerPageStrategyFolder; }
            set { explorerPageStrategyFolder = value; }
        }

        /// <summary>
        /// Start Page Strategy Folder.
        /// </summary>
        public string StartPageStrategyFolder
        {
            get { return startPageStrategyFolder;  }
            set { startPageStrategyFolder = value; }
        }

        /// <summary>
        /// Open Strategy Button Folder.
        /// </summary>
        public string OpenStrategyButtonFolder
        {
            get { return openStrategyButtonFolder;  }
            set { openStrategyButtonFolder = value; }
        }

        /// <summary>
        /// Customer Experience Program - opt in.
        /// </summary>
        public bool IsParticipateCustomerExperienceProgram { get; set; }

        /// <summary>
        /// A list of the most recently used strategies.
        /// </summary>
        public List<StrategyMeta> LastUsedStrategies
        {
            get { return lastUsedStrategies; }
            set { lastUsedStrategies = value; }
        }

        /// <summary>
        /// The last UiSession.
        /// </summary>
        public UiSession UiSession
        {
            get { return uiSession; }
            set { uiSession = value; }
        }

        /// <summary>
        /// The maximum number of names kept in memory.
        /// </summary>
        public int MaxCollectionNamesToRemember
        {
            // This only stores the limit. Nothing in this class trims CollectionNames to it, so
            // the cap has to be applied by the code that adds names.
            get { return maxCollectionNamesToRemember;  }
            set { maxCollectionNamesToRemember = value; }
        }

        /// <summary>
        /// A collection of collection names.
        /// </summary>
        public Dictionary<string, string> CollectionNames
        {
            // The dictionary reference is stored as given. Duplicate keys cannot exist by the
            // nature of the dictionary, but size is not bounded here.
            get { return collectionNames;  }
            set { collectionNames = value; }
        }

        /// <summary>
        /// The last Monte Carlo settings.
        /// </summary>
        public MonteCarloSettings MonteCarloSettings
        {
            get { return monteCarloSettings; }
            set { monteCarloSettings = value; }
        }

        /// <summary>
        /// Show stats in the tool tip over strategy slots.
        /// </summary>
        public bool ShowToolTipPanelOverStrategySlot
        {
            get { return showToolTipPanelOverStrategySlot; }
            set { showToolTipPanelOverStrategySlot = value; }
        }

        /// <summary>
        /// Expert Advisor for export.
        /// </summary>
        public string ExpertAdvisor4Export
        {
            get { return expertAdvisor4Export; }
            set { expertAdvisor4Export = value; }
        }

        /// <summary>
        /// Controls if an the same name Expert Advisor is allowed to be overriden.
        /// </summary>
        public bool IsOverrideExistingExpert
        {
            get { return isOverrideExistingExpert; }
            set { isOverrideExistingExpert = value; }
        }

        /// <summary>
        /// Theme's name.
        /// </summary>
        public string ThemeName
        {
            get { return themeName; }
            set { themeName = value; }
        }

        /// <summary>
        /// Language name.
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Maximum number of opening logic slots.
        /// </summary>
        public int MaxOpeningLogicSlots
        {
            get { return maxOpeningLogicSlots; }
            set { maxOpeningLogicSlots = value; }
        }

        /// <summary>
        /// Maximum number of closing logic slots.
        /// </summary>
        public int MaxClosingLogicSlots
        {
            get { return maxClosingLogicSlots; }
            set { maxClosingLogicSlots = value; }
        }

        /// <summary>
        /// Sets the default values.
        /// </summary>
        public void SetDefaults()
        {
            // Each call assigns new instances to every reference-type setting rather than clearing
            // the existing ones. Code that kept a reference to an old list or settings object will
            // not see the reset.
            IsFirstRun                     = true;
            IsFirstDataImport              = true;
            FormWidth                      = 980;
            FormHeight                     = 690;
            IsMainToolbarVisible           = true;
            IsStatusbarVisible             = true;
            LeftSidebarWidth               = 120;
            RightSidebarWidth              = 120;
            LowerRegionHeight              = 80;
            PortfolioStrategyBoxHeight     = 80;
            OpenStartPageAtStartup         = true;
            CloseStartPageAtStrategyOpen   = false;
            SaveAndRestoreLastSession      = true;
            // Profiles is assigned before LastUsedProfileName, and both use the same literal. The
            // default last-used profile is therefore always an entry in the default list, so a
            // rename here must change both lines.
            Profiles                       = new List<string> { "Default profile" };
            // Same pairing as the profile lines: the default data source name must match the
            // single entry in this list.
            DataSources                    = new List<string> { "FSB Demo data" };
            LastUsedProfileName            = "Default profile";
            LastUsedDataSourceName         = "FSB Demo data";
            IndicatorsListHeight           = 150;
            UseCustomIndicators            = true;
            ShowCustomIndicatorsInOutputLog = false;
            IsAdditionalStatsShowLongShort = false;
            OverrideMainIndicator          = false;
            UseCustomAccountStats          = false;
            IsInstallUpdatesAutomatically  = true;
            // The number is kept as is. Its meaning depends on the code that schedules update
            // checks.
            CheckForUpdatesInterval        = 90000;
            // IsProfessionalMode carries JsonIgnore, so it is never stored. After construction or
            // loading it is always true until code sets it at run time.
            IsProfessionalMode             = true;
            // The proxy fields default to empty strings, never null, so readers can test their
            // length without a null check.
            ProxyType                      = ProxyType.Auto;
            ProxyAddress                   = string.Empty;
            ProxyUsername                  = string.Empty;
            ProxyPassword                  = string.Empty;
            LongTradeLogicPrice            = LongTradeEntryPrice.Medium;
            BarCloseAdvance                = 3;
            IsAutoSlippage                 = true;
            // The entry and exit slippage defaults differ, 5 versus 10, and are set independently.
            // Changing one does not adjust the other.
            SlippageEntryOrders            = 5;
            SlippageExitOrders             = 10;
            IsTradeJournalShowSystemMessages = false;
            TradeJournalLength             = 1000;
            IsTraderAutoRun                = false;
            // Each of these settings objects gets its own instance from its default constructor,
            // so two Settings objects never share one after SetDefaults.
            CustomSortingSettings          = new CustomSortingSettings();
            ComparatorOptions              = new ComparatorOptions();
            ExplorerPageStrategyFolder     = string.Empty;
            StartPageStrategyFolder        = string.Empty;
            OpenStrategyButtonFolder       = string.Empty;
            IsParticipateCustomerExperienceProgram = true;
            // The recent-strategy list starts empty rather than null, so callers can enumerate it
            // directly.
            LastUsedStrategies             = new List<StrategyMeta>();
            UiSession                      = new UiSession();
            MaxCollectionNamesToRemember   = 50;
            CollectionNames                = new Dictionary<string, string>();
            MonteCarloSettings             = new MonteCarloSettings();
            // MultiTesterSettings is an auto-property with no backing field. It is reset here
            // along with the rest.
            MultiTesterSettings            = new MultiTesterSettings();
            ShowToolTipPanelOverStrategySlot = true;
            ExpertAdvisor4Export           = string.Empty;
            IsOverrideExistingExpert       = true;
            // The theme and language defaults come from members of other classes. Their values are
            // whatever those members hold when SetDefaults runs.
            ThemeName                      = Facts.DefaultTheme;
            Language                       = RedLine.Configuration.DefaultLanguage;
            // The opening and closing slot limits are both 8 by default and are stored
            // independently.
            MaxOpeningLogicSlots           = 8;
            MaxClosingLogicSlots           = 8;
        }
    }
}
