using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// Holds every open strategy by name and raises the events the UI follows when strategies open,
    /// close, change mode or change data.
    /// </summary>
    public interface IStrategyHolder
    {
        /// <summary>Gets a sorted array of the currently open strategies.</summary>
        string[] StrategyNames { get; }

        /// <summary>Gets or sets the name of the properties strategy.</summary>
        string ActiveStrategyName { get; set; }

        /// <summary>Fired when the strategy has been closed.</summary>
        event EventHandler<StrategyChangedEventArgs> StrategyRemoved;

        /// <summary>Fired when the active strategy has changed.</summary>
        event EventHandler<StrategyChangedEventArgs> ActiveStrategyNameChanged;

        /// <summary>
        /// Fired when the active strategy state is saved or NOT saved.
        /// It shows the change between IsDirty and IsClean states.
        /// </summary>
        event EventHandler<DocStatusChangedEventArgs> DocStatusChanged;

        /// <summary>It is fired when the configuration of the Profiles is changed.</summary>
        event EventHandler<EventArgs> ProfilesUsageChanged;

        /// <summary>Fired when the configuration of the Data Sources is changed.</summary>
        event EventHandler<EventArgs> DataSourcesUsageChanged;

        /// <summary>Fired when the Symbol is changed.</summary>
        event EventHandler<SymbolChangedEventArgs> SymbolUsageChanged;

        /// <summary>Fired when the strategy mode is changed.</summary>
        /// <remarks>Building or Trading mode.</remarks>
        event EventHandler<StrategyBuilderModeEventArgs> StrategyBuilderModeChanged;

        #region Data
        /// <summary>
        /// Data ids currently marked busy, either by a strategy or by a keeper outside any
        /// strategy.
        /// </summary>
        List<DataId> BusyDataIdList { get; }
        /// <summary>
        /// Data ids used by the open strategies, main and additional ones together.
        /// </summary>
        List<DataId> UsedDataIdList { get; }
        /// <summary>
        /// Only the main data id of each open strategy, one per strategy.
        /// </summary>
        List<DataId> UsedMainDataIdList { get; }

        /// <summary>
        /// Busy status per key, in a concurrent dictionary so it can be read and written from more
        /// than one thread.
        /// </summary>
        ConcurrentDictionary<string, BusyStatus> BusyStatusDictionary { get; }

        /// <summary>
        /// Marks data as busy for a keeper that is not a strategy, so it stays loaded while that
        /// keeper needs it.
        /// </summary>
        void SetNoStrategyBusyData(string keeper, DataId dataId);
        /// <summary>
        /// Releases one data id held by the keeper; the other ids it holds stay busy.
        /// </summary>
        void ReleaseNoStrategyBusyData(string keeper, DataId dataId);
        /// <summary>
        /// Releases every data id held by the keeper.
        /// </summary>
        void ReleaseNoStrategyBusyData(string keeper);
        #endregion Data

        #region Strategy Process methods
        /// <summary>Sets the values of this descriptor row in the table.</summary>
        /// <remarks>Used after opening a strategy from a file.</remarks>
        void SetStrategy(IStrategy strategy);

        /// <summary>Returns the strategy witch name given.</summary>
        IStrategy GetStrategy(string strategyName);

        /// <summary>
        /// Returns the strategy witch name given.
        /// Returns a shalow copy of the strategy!
        /// </summary>
        IStrategy GetStrategyShallowCopy(string strategyName);

        /// <summary>Removes the strategy from the holder table.</summary>
        void RemoveStrategy(string strategyName);

        /// <summary>Returns true if such strategy exists.</summary>
        bool IsStrategy(string strategyName);

        /// <summary>Returns true if such Profile is used by any strategy.</summary>
        bool IsProfile(string profileName);

        /// <summary>Returns true if such Data Source is used by any strategy.</summary>
        bool IsDataSource(string dataSourceName);

        /// <summary>Changes the Profile of the strategy.</summary>
        void ChangeProfile(string strategyName, string newProfileName);

        /// <summary>Changes the Data Source of the strategy.</summary>
        void ChangeDataSource(string strategyName, string newDataSourceName);

        /// <summary>Changes the Symbol of the strategy.</summary>
        void ChangeSymbol(string strategyName, string newSymbol);

        /// <summary>Changes the Period of the strategy.</summary>
        void ChangePeriod(string strategyName, DataPeriod newPeriod);

        /// <summary>Initializes the document status of the strategy.</summary>
        /// <remarks>
        /// It is not enough to set IsDirty property on new strategy creation.
        /// The validation of the IsDirty property depends on the Active Strategy change.
        /// </remarks>
        void InitDocStatus(string strategyName);

        /// <summary>Shows the last saved position of the strategy.</summary>
        void SetIsDirtyStatus(string strategy);

        /// <summary>Sets strategy mode: building or trading.</summary>
        void SetStrategyBuilderMode(string strategyName, bool isBuilderMode);

        /// <summary>Sets the first valid bar.</summary>
        void SetStrategyFirstBar(string strategyName, int firstBar);

        /// <summary>Sets the min required source bars to process the strategy.</summary>
        void SetStrategyMinBarsRequired(string strategyName, int minBarsRequired);
        #endregion Strategy Process methods

        #region Strategy Getters methods
        /// <summary>Gets the mode of the strategy.</summary>
        /// <returns>True on strategy mode Building.</returns>
        bool StrategyBuilderMode(string strategyName);

        /// <summary>Gets the Data Id of the strategy.</summary>
        DataId StrategyDataId(string strategyName);

        /// <summary>Gets the Profile Name of the strategy.</summary>
        string StrategyProfileName(string strategyName);
        #region Strategy Used Symbols Periods methods
        /// <summary>Gets Data Id list that is used from the associated strategy.</summary>
        IEnumerable<DataId> StrategyUsedDataId(string strategyName);
        #endregion Strategy Used Symbols Periods methods

        /// <summary>Gets the first valid bar of the strategy.</summary>
        int StrategyFirstBar(string strategyName);

        /// <summary>Gets the description Name of the strategy.</summary>
        string StrategyDescription(string strategyName);

        /// <summary>Returns the state of the strategy - saved or not saved!</summary>
        bool StrategyIsDirty(string strategyName);

        /// <summary>Returns the path of the strategy.</summary>
        string StrategyPath(string strategyName);

        /// <summary>Gets Interpolation Method with which Ema and other calculations are performed.</summary>
        InterpolationMethod StrategyInterpolationMethod(string strategyName);
        #endregion Strategy Getters methods

        #region Events methods
        /// <summary>
        /// Raises DocStatusChanged so that implementers and callers share one way of firing it.
        /// </summary>
        void OnDocStatusChanged(DocStatusChangedEventArgs e);
        /// <summary>
        /// Raises StrategyBuilderModeChanged after a strategy switches between building and
        /// trading.
        /// </summary>
        void OnStrategyBuilderModeChanged(StrategyBuilderModeEventArgs e);
        #endregion Events methods
    }
}
