/*
 * Keeps a registry of trading connections keyed by an integer id. Each connection is backed by a
 * TraderActions object built on an MT4 bridge from the factory. AddConnection creates an empty
 * market holder for the id, registers the trader and starts its data feed, and RemoveConnection
 * stops the feed before dropping the entry. Every member locks the dictionary, so reads and
 * changes of the set never interleave. ValidateId lets callers check a typed id before adding it.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ForexStrategyBuilder.Core.Trader
{
    public class TraderManager : ITraderManager
    {
        private readonly IBridgeFactory _bridgeFactory;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Maps each connection id to its trader. The dictionary also serves as the lock object for
        /// every member of the class.
        /// </summary>
        private readonly Dictionary<int, ITraderActions> _traders;
        private readonly IIndicatorManager _indicatorManager;
        private readonly ISettings _settings;

        public TraderManager(IBridgeFactory bridgeFactory, IEventAggregator eventAggregator, IIndicatorManager indicatorManager, ISettings settings)
        {
            if (bridgeFactory == null)
                throw new ArgumentNullException("bridgeFactory");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");
            if (settings == null)
                throw new ArgumentNullException("settings");

            _bridgeFactory = bridgeFactory;
            _eventAggregator = eventAggregator;
            _indicatorManager = indicatorManager;
            _settings = settings;

            _traders = new Dictionary<int, ITraderActions>();
        }

        /// <summary>
        /// Returns a copied array of ids, so later additions or removals do not change an array
        /// already handed out.
        /// </summary>
        public int[] Connections
        {
            get
            {
                lock (_traders)
                {
                    return _traders.Keys.ToArray();
                }
            }
        }

        /// <summary>
        /// Gives the trader a market object that carries the id, plus a data set whose properties
        /// and params objects are not null. Dictionary.Add throws on an id that is already
        /// registered, before any feed is started. InitDataFeed runs while the lock is held, so
        /// other calls wait until it returns.
        /// </summary>
        public ITraderActions AddConnection(int connectionId)
        {
            lock (_traders)
            {
                IDataMarket dataMarket = new DataMarket();
                dataMarket.ConnectionId = connectionId;
                ForexStrategyBuilder.Infrastructure.Entities.DataSet dataSet = new ForexStrategyBuilder.Infrastructure.Entities.DataSet();
                dataSet.Properties = new InstrumentProperties();
                DataParams dataParams = new DataParams();
                dataSet.DataParams = dataParams;
                dataMarket.Set = dataSet;
                IBridge mt4Bridge = _bridgeFactory.GetMT4Bridge();
                TraderActions traderActions = new TraderActions(mt4Bridge, dataMarket, _eventAggregator, _indicatorManager, _settings);
                _traders.Add(connectionId, traderActions);
                traderActions.InitDataFeed();
                return traderActions;
            }
        }

        public bool ContainsId(int connectionId)
        {
            lock (_traders)
            {
                return _traders.ContainsKey(connectionId);
            }
        }

        /// <summary>
        /// Compares strategy names with ordinary string equality, which is case-sensitive. It
        /// returns an empty array when no trader has that name.
        /// </summary>
        public int[] GetConnections(string strategyName)
        {
            lock (_traders)
            {
                return _traders.Where(pair => (pair.Value.StrategyName == strategyName)).Select(pair => (pair.Key)).ToArray();
            }
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException from the indexer before anything changes. A
        /// known id has its feed stopped first and is then removed.
        /// </summary>
        public void RemoveConnection(int connectionId)
        {
            lock (_traders)
            {
                _traders[connectionId].DeinitDataFeed();
                _traders.Remove(connectionId);
            }
        }

        /// <summary>
        /// Like GetStrategyName below, this throws KeyNotFoundException for an id that is not
        /// registered.
        /// </summary>
        public ITraderActions GetTraderActions(int connectionId)
        {
            lock (_traders)
            {
                return _traders[connectionId];
            }
        }

        /// <summary>
        /// There are three outcomes. A non-negative unused number is valid and has an empty
        /// message. A registered number is invalid with the "already in use" text. Text that fails
        /// to parse or is negative gets the range message: "-3", "abc" and "2147483648" all land
        /// there, the last because it overflows int.
        /// </summary>
        public ValidationResponce ValidateId(string connectionId)
        {
            lock (_traders)
            {
                ValidationResponce validationResponce = new ValidationResponce();
                validationResponce.IsValid = true;
                validationResponce.ErrorMessage = string.Empty;

                int result;
                // int.TryParse accepts surrounding white space, so " 7 " is read as 7.
                if (int.TryParse(connectionId, out result) && result >= 0)
                {
                    if (_traders.ContainsKey(result))
                    {
                        validationResponce.IsValid = false;
                        validationResponce.ErrorMessage = string.Format("Number {0} is already in use. It must be a unique number.", result);
                    }
                    return validationResponce;
                }

                validationResponce.IsValid = false;
                validationResponce.ErrorMessage = string.Format("Connection ID must be a number between 0 and {0}.", int.MaxValue);
                return validationResponce;
            }
        }

        public string GetStrategyName(int connectionId)
        {
            lock (_traders)
            {
                return _traders[connectionId].StrategyName;
            }
        }
    }
}
