/*
 * Holds application-wide settings. These cover window and panel sizes, start page and session
 * options, and profile and data source lists with last-used names. They also cover indicator,
 * statistics, update and proxy options, and trade entry, slippage and journal options. Further
 * groups hold sorting and comparator options, remembered folders and strategies, Monte Carlo and
 * multi-tester settings, theme, language, logic slot limits, and expert export options.
 * SetDefaults is the only method.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ISettings
    {
        bool IsFirstRun { get; set; }
        bool IsFirstDataImport { get; set; }
        int FormWidth { get; set; }
        int FormHeight { get; set; }
        bool IsMainToolbarVisible { get; set; }
        bool IsStatusbarVisible { get; set; }
        int LeftSidebarWidth { get; set; }
        int RightSidebarWidth { get; set; }
        int LowerRegionHeight { get; set; }
        bool OpenStartPageAtStartup { get; set; }
        bool CloseStartPageAtStrategyOpen { get; set; }
        bool SaveAndRestoreLastSession { get; set; }
        /// <summary>
        /// Profiles and DataSources are name lists, each paired below with a last-used name.
        /// </summary>
        List<string> Profiles { get; set; }
        List<string> DataSources { get; set; }
        string LastUsedDataSourceName { get; set; }
        /// <summary>
        /// ISettings and IProfileManager both expose a settable LastUsedProfileName.
        /// </summary>
        string LastUsedProfileName { get; set; }
        int IndicatorsListHeight { get; set; }
        bool UseCustomIndicators { get; set; }
        bool ShowCustomIndicatorsInOutputLog { get; set; }
        bool IsAdditionalStatsShowLongShort { get; set; }
        bool OverrideMainIndicator { get; set; }
        bool UseCustomAccountStats { get; set; }
        bool IsInstallUpdatesAutomatically { get; set; }
        bool IsParticipateCustomerExperienceProgram { get; set; }
        ProxyType ProxyType { get; set; }
        string ProxyAddress { get; set; }
        string ProxyUsername { get; set; }
        string ProxyPassword { get; set; }
        string RepositoryUrl { get; set; }
        string UpdateUrl { get; set; }
        LongTradeEntryPrice LongTradeLogicPrice { get; set; }
        int BarCloseAdvance { get; set; }
        bool IsAutoSlippage { get; set; }
        /// <summary>
        /// Slippage for entry and exit orders is held separately, next to the IsAutoSlippage flag.
        /// </summary>
        int SlippageEntryOrders { get; set; }
        int SlippageExitOrders { get; set; }
        bool IsTradeJournalShowSystemMessages { get; set; }
        int TradeJournalLength { get; set; }
        bool IsTraderAutoRun { get; set; }
        CustomSortingSettings CustomSortingSettings { get; set; }
        ComparatorOptions ComparatorOptions { get; set; }
        string ExplorerPageStrategyFolder { get; set; }
        string StartPageStrategyFolder { get; set; }
        string OpenStrategyButtonFolder { get; set; }
        List<StrategyMeta> LastUsedStrategies { get; set; }
        UiSession UiSession { get; set; }
        /// <summary>
        /// MaxCollectionNamesToRemember is an int held next to CollectionNames, which is a
        /// string-to-string dictionary.
        /// </summary>
        int MaxCollectionNamesToRemember { get; set; }
        Dictionary<string, string> CollectionNames { get; set; }
        MonteCarloSettings MonteCarloSettings { get; set; }
        MultiTesterSettings MultiTesterSettings { get; set; }
        int PortfolioStrategyBoxHeight { get; set; }
        int CheckForUpdatesInterval { get; set; }
        bool ShowToolTipPanelOverStrategySlot { get; set; }
        string ThemeName { get; set; }
        string Language { get; set; }
        /// <summary>
        /// These logic slot limits sit here, while MaxOpenFilters and MaxCloseFilters sit in
        /// IInitData.
        /// </summary>
        int MaxOpeningLogicSlots { get; set; }
        int MaxClosingLogicSlots { get; set; }
        bool IsProfessionalMode { get; set; }
        string ExpertAdvisor4Export { get; set; }
        bool IsOverrideExistingExpert { get; set; }
        void SetDefaults();
    }
}
