using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Strategies are keyed by StrategyName. Lookups by name throw KeyNotFoundException when the
    /// name is not loaded, so callers can check IsStrategy first.
    /// </summary>
    public class StrategyHolder : IStrategyHolder
    {
        /// <summary>
        /// Storing the strategies
        /// </summary>
        private readonly Dictionary<string, IStrategy> strategies;

        /// <summary>
        /// The used by none strategy DataIds are stored
        /// This is added to can calcuate some indicators when there is no strategy.
        /// </summary>
        private readonly Dictionary<string, List<DataId>> noStrategyDataIds;

        /// <summary>
        /// Hold the original strategy StrategyHash before any opperation
        /// is in that strategy.
        /// </summary>
        private readonly Dictionary<string, string> originalHashes;

        /// <summary>
        /// Holds the name of the active strategy.
        /// </summary>
        private string activeStrategyName;

        /// <summary>
        /// Storing the busy status for the active indicators.
        /// </summary>
        private readonly ConcurrentDictionary<string, BusyStatus> busyStatusDictionary;

        /// <summary>
        /// Locking the used by no strategy data
        /// </summary>
        private readonly object noStrategyLock = new object();

        public StrategyHolder()
        {
            strategies = new Dictionary<string, IStrategy>();
            originalHashes = new Dictionary<string, string>();
            busyStatusDictionary = new ConcurrentDictionary<string, BusyStatus>();
            noStrategyDataIds = new Dictionary<string, List<DataId>>();
        }

        /// <summary>
        /// Sets data used by a keeper without a strategy.
        /// This is to can calculate the indicator without Strategy.
        /// </summary>
        public void SetNoStrategyBusyData(string keeper, DataId dataId)
        {
            // Only noStrategyDataIds is guarded by this lock. The strategies dictionary is read
            // and written without it.
            lock (noStrategyLock)
            {
                // A keeper entry is created on first use. A repeated DataId for the same keeper is
                // stored only once.
                if (!noStrategyDataIds.ContainsKey(keeper))
                    noStrategyDataIds.Add(keeper, new List<DataId>());

                if (!noStrategyDataIds[keeper].Contains(dataId))
                    noStrategyDataIds[keeper].Add(dataId);
            }
        }

        /// <summary>
        /// Removes data used by a keeper without a strategy.
        /// </summary>
        public void ReleaseNoStrategyBusyData(string keeper, DataId dataId)
        {
            lock (noStrategyLock)
            {
                if (noStrategyDataIds.ContainsKey(keeper))
                {
                    if (noStrategyDataIds[keeper].Contains(dataId))
                        noStrategyDataIds[keeper].Remove(dataId);

                    // Emptied keeper lists are removed, so the dictionary never holds a keeper
                    // with no data.
                    if (noStrategyDataIds[keeper].Count == 0)
                        noStrategyDataIds.Remove(keeper);
                }
            }
        }

        /// <summary>
        /// Releases all
        /// </summary>
        /// <param name="keeper"></param>
        public void ReleaseNoStrategyBusyData(string keeper)
        {
            lock (noStrategyLock)
            {
                // Releasing an unknown keeper does nothing.
                if (noStrategyDataIds.ContainsKey(keeper))
                {
                    noStrategyDataIds.Remove(keeper);
                }
            }
        }

        /// <summary>
        /// Sets a strategy to be loaded.
        /// If the strategy is already added this will replaced it.
        /// Usage change events are risen when needed.
        /// </summary>
        public void SetStrategy(IStrategy strategy)
        {
            //Check for profile changes
            bool isFormerProfile = IsProfile(strategy.ProfileName);

            //Check for data source changes
            bool isFormerDataSource = IsDataSource(strategy.DataSourceName);

            //Check for basket changes
            bool isFormerBasket = IsBasket(strategy.DataSourceName, strategy.Symbol);

            //Set the strategy to the Dictionary
            string strategyName = strategy.StrategyName;
            if (strategies.ContainsKey(strategyName))
            {
                strategies[strategyName] = strategy;
            }
            else
            {
                strategies.Add(strategyName, strategy);
                // The original hash is recorded only on the first add. Replacing a strategy under
                // the same name keeps the earlier baseline, so the replacement can show as dirty.
                originalHashes.Add(strategyName, strategy.StrategyHash);
            }

            //Calculate profile change event parameters
            bool isProfile = IsProfile(strategy.ProfileName);
            bool isDataSourceProfile = IsDataSource(strategy.DataSourceName);
            bool isBasket = IsBasket(strategy.DataSourceName, strategy.Symbol);

            // Rise the data source change and data basket change event if needed
            if (isFormerProfile != isProfile)
                OnProfilesUsageChanged(new EventArgs());

            if (isFormerDataSource != isDataSourceProfile)
                OnDataSourcesUsageChanged(new EventArgs());

            if (isFormerBasket != isBasket)
                OnSymbolsUsageChanged(new SymbolChangedEventArgs(strategy.Symbol));
        }

        /// <summary>
        /// Returns all stratigies' names.
        /// </summary>
        public string[] StrategyNames
        {
            get
            {
                return strategies.Keys.ToArray();
            }
        }

        /// <summary>
        /// Gets or Sets a name of an active strategy
        /// </summary>
        public string ActiveStrategyName
        {
            get
            {
                return activeStrategyName;
            }

            set
            {
                // The change event fires only on a real change, so setting the same name twice
                // raises it once.
                if (activeStrategyName == value)
                    return;

                activeStrategyName = value;
                OnActiveStrategyNameChanged(new StrategyChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Gets a strategy object
        /// </summary>
        /// <param name="strategyName"></param>
        public IStrategy GetStrategy(string strategyName)
        {
            // A clone is returned, so changes to the returned object are not stored back. Use the
            // Change and Set methods to modify the held strategy.
            return strategies[strategyName].Clone();
        }

        /// <summary>
        /// Gets a strategy object shallow copy for better performance
        /// </summary>
        /// <param name="strategyName"></param>
        public IStrategy GetStrategyShallowCopy(string strategyName)
        {
            // The copy depth is whatever ShallowCopy provides, so nested objects of the held
            // strategy may be shared with the caller.
            return strategies[strategyName].ShallowCopy();
        }

        /// <summary>
        /// Removes a strategy from the dictionary.
        /// The active strategy name is reset to empty.
        /// A 'StrategyRemoved' event is risen.
        /// </summary>
        /// <param name="strategyName"></param>
        public void RemoveStrategy(string strategyName)
        {
            // The fields are read before removal, because the entry is gone afterwards. They are
            // then used to test whether any remaining strategy still uses them.
            string symbol = strategies[strategyName].Symbol;
            string profile = strategies[strategyName].ProfileName;
            string dataSource = strategies[strategyName].DataSourceName;

            strategies.Remove(strategyName);
            originalHashes.Remove(strategyName);

            // StrategyRemoved is raised before the active name is reset, so handlers still see the
            // previous ActiveStrategyName.
            OnStrategyRemoved(new StrategyChangedEventArgs(strategyName));

            // The active name is cleared whichever strategy was removed. The change event fires
            // only if the name was not already empty.
            ActiveStrategyName = string.Empty;

            // After removal, a usage event is raised only when no remaining strategy shares the
            // value. These checks use the strategies dictionary, which no longer holds the removed
            // entry.
            if (!IsProfile(profile))
                OnProfilesUsageChanged(new EventArgs());

            if (!IsDataSource(dataSource))
                OnDataSourcesUsageChanged(new EventArgs());

            if (!IsBasket(dataSource, symbol))
                OnSymbolsUsageChanged(new SymbolChangedEventArgs(symbol));
        }

        /// <summary>
        /// Checks whether a strategy with a given name is loaded in the dictionary. 
        /// </summary>
        /// <param name="strategyName">Strategy name.</param>
        /// <returns>Boolean.</returns>
        public bool IsStrategy(string strategyName)
        {
            return strategies.ContainsKey(strategyName);
        }

        /// <summary>
        /// Checks whether any strategy is of such a profile.
        /// </summary>
        /// <param name="profileName">Suspected profile file name.</param>
        /// <returns>Boolean.</returns>
        public bool IsProfile(string profileName)
        {
            return strategies.Any(kvp => kvp.Value.ProfileName == profileName);
        }

        /// <summary>
        /// Checks whether any strategy is of the followed data sources.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns>Boolean.</returns>
        public bool IsDataSource(string dataSourceName)
        {
            return strategies.Any(kvp => kvp.Value.DataSourceName == dataSourceName);
        }

        /// <summary>
        /// Changes the profile of a strategy.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="newProfileName"></param>
        public void ChangeProfile(string strategyName, string newProfileName)
        {
            // Setting the same profile again raises no event. Any real change raises
            // ProfilesUsageChanged, even when the set of used profiles stays the same.
            if (strategies[strategyName].ProfileName == newProfileName)
                return;

            strategies[strategyName].ProfileName = newProfileName;
            OnProfilesUsageChanged(new EventArgs());
        }

        /// <summary>
        /// Changes the data source of a strategy.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="newDataSourceName"></param>
        public void ChangeDataSource(string strategyName, string newDataSourceName)
        {
            // Setting the same data source again raises no event. Any real change raises
            // DataSourcesUsageChanged.
            if (strategies[strategyName].DataSourceName == newDataSourceName)
                return;

            strategies[strategyName].DataSourceName = newDataSourceName;
            OnDataSourcesUsageChanged(new EventArgs());
        }

        /// <summary>
        /// Changes the symbol of a strategy.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="newSymbol"></param>
        public void ChangeSymbol(string strategyName, string newSymbol)
        {
            // The event carries the new symbol only, not the one that was replaced.
            if (strategies[strategyName].Symbol == newSymbol)
                return;

            strategies[strategyName].Symbol = newSymbol;
            OnSymbolsUsageChanged(new SymbolChangedEventArgs(newSymbol));
        }

        /// <summary>
        /// Changes the data period of a strategy.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="newPeriod"></param>
        public void ChangePeriod(string strategyName, DataPeriod newPeriod)
        {
            // Changing the period raises no event.
            strategies[strategyName].Period = newPeriod;
        }

        /// <summary>
        /// Initialises the document status.
        /// </summary>
        public void InitDocStatus(string strategyName)
        {
            DocStatus docStatus = strategies[strategyName].DocStatus;

            // A clean strategy is rebaselined to its current hash, so later SetIsDirtyStatus calls
            // compare against this state. A dirty strategy keeps its earlier baseline.
            if (!docStatus.IsDirty)
                originalHashes[strategyName] = strategies[strategyName].StrategyHash;

            // Unlike SetIsDirtyStatus, this passes the stored DocStatus instance itself rather
            // than a clone.
            OnDocStatusChanged(new DocStatusChangedEventArgs(strategyName, docStatus));
        }

        /// <summary>
        /// Sets the document status to changed
        /// </summary>
        public void SetIsDirtyStatus(string strategyName)
        {
            bool isDirty;

            // The single & is needed here, because the assignment to isDirty sits in the right
            // operand. With && that operand would be skipped while IsDirty is false, and isDirty
            // would never be assigned. The method returns early only when the strategy is already
            // dirty and its hash still differs from the original. In every other case IsDirty is
            // set to the hash comparison. So an edit that brings the hash back to the original
            // clears the dirty flag and raises DocStatusChanged again. For example, with original
            // hash "A": a current hash of "B" marks it dirty, and returning to "A" marks it clean.
            if (strategies[strategyName].DocStatus.IsDirty & (isDirty = (originalHashes[strategyName] != strategies[strategyName].StrategyHash)))
                return;

            strategies[strategyName].DocStatus.IsDirty = isDirty;

            // A clone of the status is sent to the event, so handlers cannot change the stored
            // DocStatus through the event args.
            DocStatus docStatus = strategies[strategyName].DocStatus.Clone();
            OnDocStatusChanged(new DocStatusChangedEventArgs(strategyName, docStatus));
        }

        /// <summary>
        /// Gets used DataIds
        /// </summary>
        public List<DataId> UsedDataIdList
        {
            get
            {
                var usedDataId = new List<DataId>();

                string[] strategyNames = StrategyNames;
                for (int i = 0; i < strategyNames.Length; i++)
                {
                    string strategyName = strategyNames[i];
                    // Only strategies in builder mode contribute their data ids. Strategies with
                    // IsBuilderMode set to false are left out of this list.
                    if (strategies[strategyName].TradeContext.IsBuilderMode)
                        foreach (DataId dataId in strategies[strategyName].UsedDataId)
                            if (!usedDataId.Contains(dataId))
                                usedDataId.Add(dataId);
                }

                //Add the used by none objects
                lock (noStrategyLock)
                {
                    foreach (KeyValuePair<string, List<DataId>> kvp in noStrategyDataIds)
                        foreach (DataId dataId in kvp.Value)
                            if (!usedDataId.Contains(dataId))
                                usedDataId.Add(dataId);
                }

                return usedDataId;
            }
        }

        /// <summary>
        /// Gets used DataIds in the Builder environment
        /// </summary>
        public List<DataId> UsedMainDataIdList
        {
            get
            {
                var usedDataId = new List<DataId>();

                string[] strategyNames = StrategyNames;
                for (int i = 0; i < strategyNames.Length; i++)
                {
                    string strategyName = strategyNames[i];
                    TradeContext tradeContext = strategies[strategyName].TradeContext;
                    // Only the main DataId of each builder-mode strategy is listed here, once per
                    // distinct id.
                    if (tradeContext.IsBuilderMode && !usedDataId.Contains(tradeContext.DataId))
                        usedDataId.Add(tradeContext.DataId);
                }

                return usedDataId;
            }
        }

        /// <summary>
        /// Gets the BusyStatusDictionary
        /// </summary>
        public ConcurrentDictionary<string, BusyStatus> BusyStatusDictionary
        {
            get
            {
                return busyStatusDictionary;
            }
        }

        /// <summary>
        /// Gets the busy DataIds
        /// </summary>
        public List<DataId> BusyDataIdList
        {
            get
            {
                var busyStrategies = new List<string>();

                //Collect the used strategies
                foreach (KeyValuePair<string, BusyStatus> busyStatusItem in BusyStatusDictionary)
                {
                    // Only the PreLoading, Loading and Loaded statuses count as busy. Any other
                    // status is ignored.
                    if (busyStatusItem.Value == BusyStatus.PreLoading || busyStatusItem.Value == BusyStatus.Loading || busyStatusItem.Value == BusyStatus.Loaded)
                        if (StrategyNames.Contains(busyStatusItem.Key) && !busyStrategies.Contains(busyStatusItem.Key))
                            busyStrategies.Add(busyStatusItem.Key);
                }

                //Collect the used data
                var dataIdList = new List<DataId>();
                foreach (string name in busyStrategies)
                {
                    // All data ids the strategy uses are collected, not only its main DataId.
                    // Duplicates are dropped using DataId equality.
                    foreach (DataId dataId in StrategyUsedDataId(name))
                        if (!dataIdList.Contains(dataId))
                            dataIdList.Add(dataId);
                }

                //Add the used by none objects
                lock (noStrategyLock)
                {
                    foreach (KeyValuePair<string, List<DataId>> kvp in noStrategyDataIds)
                        foreach (DataId dataId in kvp.Value)
                            if (!dataIdList.Contains(dataId))
                                dataIdList.Add(dataId);
                }

                return dataIdList;
            }
        }

        /// <summary>
        /// Sets the builder mode for a strategy.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="isBuilderMode"></param>
        public void SetStrategyBuilderMode(string strategyName, bool isBuilderMode)
        {
            // This does not raise StrategyBuilderModeChanged. That event is raised only through
            // OnStrategyBuilderModeChanged.
            strategies[strategyName].TradeContext.IsBuilderMode = isBuilderMode;
        }

        /// <summary>
        /// Set the FirstBar.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="firstBar"></param>
        public void SetStrategyFirstBar(string strategyName, int firstBar)
        {
            strategies[strategyName].FirstBar = firstBar;
        }

        /// <summary>
        /// Set the MinBarsRequired.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <param name="minBarsRequired"></param>
        public void SetStrategyMinBarsRequired(string strategyName, int minBarsRequired)
        {
            strategies[strategyName].MinBarsRequired = minBarsRequired;
        }

        /// <summary>
        ///  Signals that a strategy is removed
        /// </summary>
        public event EventHandler<StrategyChangedEventArgs> StrategyRemoved;

        /// <summary>
        /// Signals that the active strategy is changed
        /// </summary>
        public event EventHandler<StrategyChangedEventArgs> ActiveStrategyNameChanged;

        /// <summary>
        /// Signals that a strategy DocStatus is changed
        /// </summary>
        public event EventHandler<DocStatusChangedEventArgs> DocStatusChanged;

        /// <summary>
        /// Signals that a strategy ProfileUsage is changed
        /// </summary>
        public event EventHandler<EventArgs> ProfilesUsageChanged;

        /// <summary>
        /// Signals that a strategy DataSourceUsage is changed
        /// </summary>
        public event EventHandler<EventArgs> DataSourcesUsageChanged;

        /// <summary>
        /// Signals that a strategy SymbolUsag is changed
        /// </summary>
        public event EventHandler<SymbolChangedEventArgs> SymbolUsageChanged;

        /// <summary>
        /// Signals that a strategy StrategyBuilderMode is changed
        /// </summary>
        public event EventHandler<StrategyBuilderModeEventArgs> StrategyBuilderModeChanged;

        /// <summary>
        /// Rises the DocStatusChanged event
        /// </summary>
        /// <param name="e"></param>
        public void OnDocStatusChanged(DocStatusChangedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            EventHandler<DocStatusChangedEventArgs> eventHandler = DocStatusChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Rises the StrategyBuilderModeChanged event
        /// </summary>
        /// <param name="e"></param>
        public void OnStrategyBuilderModeChanged(StrategyBuilderModeEventArgs e)
        {
            EventHandler<StrategyBuilderModeEventArgs> eventHandler = StrategyBuilderModeChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Gets a strategy StrategyBuilderMode.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public bool StrategyBuilderMode(string strategyName)
        {
            return strategies[strategyName].TradeContext.IsBuilderMode;
        }

        /// <summary>
        /// Gets a strategy StrategyDataId.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public DataId StrategyDataId(string strategyName)
        {
            return strategies[strategyName].TradeContext.DataId;
        }

        /// <summary>
        /// Gets a strategy StrategyProfileName.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public string StrategyProfileName(string strategyName)
        {
            return strategies[strategyName].ProfileName;
        }

        /// <summary>
        /// Gets a strategy UsedDataId.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public IEnumerable<DataId> StrategyUsedDataId(string strategyName)
        {
            return strategies[strategyName].UsedDataId;
        }

        /// <summary>
        /// Gets a strategy FirstBar.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public int StrategyFirstBar(string strategyName)
        {
            return strategies[strategyName].FirstBar;
        }

        /// <summary>
        /// Gets a strategy Description.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public string StrategyDescription(string strategyName)
        {
            return strategies[strategyName].Description;
        }

        /// <summary>
        /// Gets a strategy IsDirty.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public bool StrategyIsDirty(string strategyName)
        {
            return strategies[strategyName].DocStatus.IsDirty;
        }

        /// <summary>
        /// Gets a strategy Path.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public string StrategyPath(string strategyName)
        {
            return strategies[strategyName].StrategyMeta.StrategyPath;
        }

        /// <summary>
        /// Gets a strategy InterpolationMethod.
        /// </summary>
        /// <param name="strategyName"></param>
        /// <returns></returns>
        public InterpolationMethod StrategyInterpolationMethod(string strategyName)
        {
            return strategies[strategyName].InterpolationMethod;
        }

        /// <summary>
        /// Checks whether any strategy uses the given data source and symbol.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        private bool IsBasket(string dataSourceName, string symbol)
        {
            // A basket is a data source and symbol pair. Both must match on the same strategy.
            return strategies.Values.Any
                (strategy => strategy.DataSourceName == dataSourceName && strategy.Symbol == symbol);
        }

        /// <summary>
        /// Rises the ActiveStrategyNameChanged
        /// </summary>
        /// <param name="e"></param>
        private void OnActiveStrategyNameChanged(StrategyChangedEventArgs e)
        {
            EventHandler<StrategyChangedEventArgs> eventHandler = ActiveStrategyNameChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Rises the StrategyRemoved
        /// </summary>
        /// <param name="e"></param>
        private void OnStrategyRemoved(StrategyChangedEventArgs e)
        {
            EventHandler<StrategyChangedEventArgs> eventHandler = StrategyRemoved;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Rises the ProfilesUsageChanged
        /// </summary>
        /// <param name="e"></param>
        private void OnProfilesUsageChanged(EventArgs e)
        {
            EventHandler<EventArgs> eventHandler = ProfilesUsageChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Rises the DataSourcesUsageChanged
        /// </summary>
        /// <param name="e"></param>
        private void OnDataSourcesUsageChanged(EventArgs e)
        {
            EventHandler<EventArgs> eventHandler = DataSourcesUsageChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Rises the SymbolsUsageChanged
        /// </summary>
        /// <param name="e"></param>
        private void OnSymbolsUsageChanged(SymbolChangedEventArgs e)
        {
            EventHandler<SymbolChangedEventArgs> eventHandler = SymbolUsageChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }
    }
}
