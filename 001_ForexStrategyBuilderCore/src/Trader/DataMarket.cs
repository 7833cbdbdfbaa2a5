/*
 * DataMarket holds the live quote, account and position state of one connected trading terminal,
 * plus extra lower-timeframe data sets keyed by DataId. The Bid, Ask and LastClose setters move
 * the previous value into OldBid, OldAsk and OldClose, so each quote keeps one step of history.
 * SetCurrentPosition and AddBarStats both write per-bar statistics, keyed by the time of the last
 * bar in Set, under one shared lock. Both need Set assigned first. Separate reset methods zero the
 * quote, account, position and bar-statistics groups.
 */
namespace ForexStrategyBuilder.Core.Trader
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using Infrastructure.Entities;
	using Infrastructure.Enums;
	using Infrastructure.Interfaces;
	using Infrastructure.TraderEntities;
	using Infrastructure.TraderEnums;
	using Infrastructure.TraderInterfaces;

	public class DataMarket : IDataMarket
	{
		/// <summary>
		/// Tolerance for SetCurrentPosition's change test: prices or lots that differ by 0.000001
		/// or less count as unchanged.
		/// </summary>
		private const double Eps = 0.000001;

		/// <summary>
		/// A ConcurrentDictionary, so lower-timeframe data sets can be added and looked up without
		/// taking _syncRoot.
		/// </summary>
		private readonly ConcurrentDictionary<DataId, IDataSet> _ltfDataSets;
		/// <summary>
		/// Guards the position update in SetCurrentPosition and every change to _barStatistics.
		/// </summary>
		private readonly object _syncRoot = new object();

		private double _ask;
		/// <summary>
		/// Keyed by the time of the last bar in Set at the moment an entry is recorded.
		/// </summary>
		private Dictionary<DateTime, BarStats> _barStatistics;
		private double _bid;
		private double _close;
		private bool _isConnected;
		private int _connectionID;
		private string _expertVersion;
		private string _libraryVersion;
		private string _terminalName;
		private string _terminalCompany;
		private string _terminalPath;
		private DataPeriod _dataPeriod;
		private IDataSet _dataSet;
		private double _oldAsk;
		private double _oldBid;
		private double _oldClose;
		private DateTime _serverTime;
		private string _accountName;
		private int _accountNumber;
		private bool _accountIsDemo;
		private string _accountCurrency;
		private double _accountBalance;
		private double _accountEquity;
		private double _accountProfit;
		private double _accountFreeMargin;
		private int _positionTicket;
		private PosDirection _positionDirection;
		private double _positionLots;
		private double _positionOpenPrice;
		private DateTime _positionOpenTime;
		private double _positionStopLoss;
		private double _positionTakeProfit;
		private double _profitPosition;
		private string _positionComment;
		private int _consecutiveLosses;
		private double _activatedStopLoss;
		private double _activatedTakeProfit;
		private double _closedSlTpLots;
		private int _wrongStopLoss;
		private int _wrongTakeProf;
		private int _wrongStopsRetry;
		private bool _isFailedCloseOrder;
		private int _closeOrderTickCounter;
		private bool _isSentCloseOrder;
		private string _ff;

		public DataMarket()
		{
			_barStatistics = new Dictionary<DateTime, BarStats>();
			_ltfDataSets = new ConcurrentDictionary<DataId, IDataSet>();
			// ServerTime starts as the local machine clock until a caller sets it.
			ServerTime = DateTime.Now;
		}


		public bool IsConnected
		{
			get { return _isConnected; }
			set { _isConnected = value; }
		}

		public int ConnectionId
		{
			get { return _connectionID; }
			set { _connectionID = value; }
		}

		public string ExpertVersion
		{
			get { return _expertVersion; }
			set { _expertVersion = value; }
		}

		public string LibraryVersion
		{
			get { return _libraryVersion; }
			set { _libraryVersion = value; }
		}

		public string TerminalName
		{
			get { return _terminalName; }
			set { _terminalName = value; }
		}

		public string TerminalCompany
		{
			get { return _terminalCompany; }
			set { _terminalCompany = value; }
		}

		public string TerminalPath
		{
			get { return _terminalPath; }
			set { _terminalPath = value; }
		}

		/// <summary>
		/// Reads through Set, so it throws NullReferenceException until Set is assigned. DataId
		/// depends on it too.
		/// </summary>
		public string Symbol
		{
			get { return Set.Properties.Symbol; }
		}

		public DataPeriod Period
		{
			get { return _dataPeriod; }
			set { _dataPeriod = value; }
		}

		public IDataSet Set
		{
			get { return _dataSet; }
			set { _dataSet = value; }
		}

		public double Bid
		{
			get { return _bid; }
			set
			{
				// The outgoing value is saved before the overwrite. For example, Bid 1.1000
				// followed by a set of 1.1005 leaves OldBid at 1.1000.
				OldBid = _bid;
				_bid = value;
			}
		}

		public double OldBid
		{
			get { return _oldBid; }
			private set { _oldBid = value; }
		}

		public double Ask
		{
			get { return _ask; }
			set
			{
				OldAsk = _ask;
				_ask = value;
			}
		}

		public double OldAsk
		{
			get { return _oldAsk; }
			private set { _oldAsk = value; }
		}

		public double LastClose
		{
			get { return _close; }
			set
			{
				OldClose = _close;
				_close = value;
			}
		}

		public double OldClose
		{
			get { return _oldClose; }
			private set { _oldClose = value; }
		}

		public DateTime ServerTime
		{
			get { return _serverTime; }
			set { _serverTime = value; }
		}

		public string AccountName
		{
			get { return _accountName; }
			set { _accountName = value; }
		}

		public int AccountNumber
		{
			get { return _accountNumber; }
			set { _accountNumber = value; }
		}

		public bool IsDemoAccount
		{
			get { return _accountIsDemo; }
			set { _accountIsDemo = value; }
		}

		public string AccountCurrency
		{
			get { return _accountCurrency; }
			set { _accountCurrency = value; }
		}

		/// <summary>
		/// The setters are private. Only SetCurrentAccount and ResetAccountStats change the account
		/// figures.
		/// </summary>
		public double AccountBalance
		{
			get { return _accountBalance; }
			private set { _accountBalance = value; }
		}

		public double AccountEquity
		{
			get { return _accountEquity; }
			private set { _accountEquity = value; }
		}

		public double AccountProfit
		{
			get { return _accountProfit; }
			private set { _accountProfit = value; }
		}

		public double AccountFreeMargin
		{
			get { return _accountFreeMargin; }
			private set { _accountFreeMargin = value; }
		}

		/// <summary>
		/// The position setters are private. Only SetCurrentPosition and ResetPositionStats change
		/// them.
		/// </summary>
		public int PositionTicket
		{
			get { return _positionTicket; }
			private set { _positionTicket = value; }
		}

		public PosDirection PositionDirection
		{
			get { return _positionDirection; }
			private set { _positionDirection = value; }
		}

		public double PositionLots
		{
			get { return _positionLots; }
			private set { _positionLots = value; }
		}

		public double PositionOpenPrice
		{
			get { return _positionOpenPrice; }
			private set { _positionOpenPrice = value; }
		}

		public DateTime PositionOpenTime
		{
			get { return _positionOpenTime; }
			private set { _positionOpenTime = value; }
		}

		public double PositionStopLoss
		{
			get { return _positionStopLoss; }
			private set { _positionStopLoss = value; }
		}

		public double PositionTakeProfit
		{
			get { return _positionTakeProfit; }
			private set { _positionTakeProfit = value; }
		}

		public double PositionProfit
		{
			get { return _profitPosition; }
			private set { _profitPosition = value; }
		}

		public string PositionComment
		{
			get { return _positionComment; }
			private set { _positionComment = value; }
		}

		public int ConsecutiveLosses
		{
			get { return _consecutiveLosses; }
			set { _consecutiveLosses = value; }
		}

		public double ActivatedStopLoss
		{
			get { return _activatedStopLoss; }
			set { _activatedStopLoss = value; }
		}

		public double ActivatedTakeProfit
		{
			get { return _activatedTakeProfit; }
			set { _activatedTakeProfit = value; }
		}

		public double Closed_SL_TP_Lots
		{
			get { return _closedSlTpLots; }
			set { _closedSlTpLots = value; }
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. ResetBarStats swaps in a new instance, so a
		/// reference taken earlier keeps pointing at the old one.
		/// </summary>
		public Dictionary<DateTime, BarStats> BarStatistics
		{
			get { return _barStatistics; }
		}

		public int WrongStopLoss
		{
			get { return _wrongStopLoss; }
			set { _wrongStopLoss = value; }
		}

		public int WrongTakeProf
		{
			get { return _wrongTakeProf; }
			set { _wrongTakeProf = value; }
		}

		public int WrongStopsRetry
		{
			get { return _wrongStopsRetry; }
			set { _wrongStopsRetry = value; }
		}

		public bool IsFailedCloseOrder
		{
			get { return _isFailedCloseOrder; }
			set { _isFailedCloseOrder = value; }
		}

		public int CloseOrderTickCounter
		{
			get { return _closeOrderTickCounter; }
			set { _closeOrderTickCounter = value; }
		}

		public bool IsSentCloseOrder
		{
			get { return _isSentCloseOrder; }
			set { _isSentCloseOrder = value; }
		}

		public string Ff
		{
			get { return _ff; }
			set { _ff = value; }
		}


		/// <summary>
		/// Falls back to the main Set when no lower-timeframe data was loaded for this id.
		/// </summary>
		public IDataSet GetLtfData(DataId dataId)
		{
			if (_ltfDataSets.ContainsKey(dataId))
				return _ltfDataSets[dataId];
			return Set;
		}

		public void InitializeLtfData(DataId dataId, IDataSet dataSet)
		{
			// A second call with the same id replaces the stored data set.
			_ltfDataSets.AddOrUpdate(dataId, dataSet, (key, oldvalue) => dataSet);
		}

		/// <summary>
		/// An unknown id is ignored. Otherwise the bar is merged through the data set's own
		/// AddOrUpdate with the given length.
		/// </summary>
		public void MergeLtfBar(DataId dataId, Bar bar, int length)
		{
			if (!_ltfDataSets.ContainsKey(dataId))
				return;
			_ltfDataSets[dataId].AddOrUpdate(bar, length);
		}

		/// <summary>
		/// Builds a new snapshot holding direction, open price and absolute SL/TP. Ticket, lots and
		/// profit are not carried.
		/// </summary>
		public Position GetPosition()
		{
			return new Position
			{
				PosDir = PositionDirection,
				PosPrice = PositionOpenPrice,
				AbsoluteSL = PositionStopLoss,
				AbsoluteTP = PositionTakeProfit
			};
		}

		public IEnumerable<DataId> LoadedLtfDataIdList
		{
			// ToArray copies the keys, so callers enumerate a snapshot that later additions do not
			// affect.
			get { return _ltfDataSets.Keys.ToArray(); }
		}

		public DataId DataId
		{
			// Built fresh on each call from the terminal name, the symbol and the period.
			get { return new DataId(TerminalName, Symbol, Period); }
		}

		public void ResetBidAskClose()
		{
			// Assigns the fields directly so the setters' shift does not run, and both the current
			// and the old values end at zero.
			OldClose = _close = 0f;
			OldAsk = _ask = 0f;
			OldBid = _bid = 0f;
		}

		/// <summary>
		/// Only the balance decides the result, and it must move by more than 0.01. A change from
		/// 1000.00 to 1000.005 returns false. Equity, profit and free margin are overwritten in
		/// every case.
		/// </summary>
		public bool SetCurrentAccount(double balance, double equity, double profit, double freeMargin)
		{
			var isChanged = Math.Abs(AccountBalance - balance) > 0.01;

			AccountBalance = balance;
			AccountEquity = equity;
			AccountProfit = profit;
			AccountFreeMargin = freeMargin;

			return isChanged;
		}

		public void ResetAccountStats()
		{
			AccountBalance = 0f;
			AccountEquity = 0f;
			AccountProfit = 0f;
			AccountFreeMargin = 0f;
		}

		public bool SetCurrentPosition(int ticket, PosDirection direction, double lots, double price, DateTime opentime,
			double stoploss, double takeprofit, double profit, string comment)
		{
			bool positionIsChanged;
			lock (_syncRoot)
			{
				// Compared against the stored values before they are overwritten. Ticket, open
				// time and floating profit are left out, so a change in profit alone returns
				// false.
				positionIsChanged =
					PositionDirection != direction ||
					Math.Abs(PositionLots - lots) > Eps ||
					Math.Abs(PositionOpenPrice - price) > Eps ||
					Math.Abs(PositionStopLoss - stoploss) > Eps ||
					Math.Abs(PositionTakeProfit - takeprofit) > Eps ||
					PositionComment != comment;

				PositionTicket = ticket;
				PositionDirection = direction;
				PositionLots = lots;
				PositionOpenPrice = price;
				PositionOpenTime = opentime;
				PositionStopLoss = stoploss;
				PositionTakeProfit = takeprofit;
				PositionProfit = profit;
				PositionComment = comment;

				// If Set.Time is null, the statistics land under DateTime.MinValue. Set itself
				// must not be null.
				var time = Set.Time != null ? Set.Time.Last() : DateTime.MinValue;
				// The first call for a bar creates its entry. Later calls within the same bar
				// overwrite direction, price and lots but keep the operations already recorded.
				if (!_barStatistics.ContainsKey(time))
				{
					// Position
					var barStat = new BarStats(
						time,
						PositionDirection,
						PositionOpenPrice,
						PositionLots);

					_barStatistics.Add(time, barStat);
				}
				else
				{
					// Position
					_barStatistics[time].PositionDir = PositionDirection;
					_barStatistics[time].PositionPrice = PositionOpenPrice;
					_barStatistics[time].PositionLots = PositionLots;
				}
			}

			// Computed inside the lock and returned after it is released.
			return positionIsChanged;
		}

		/// <summary>
		/// After this reset, the next SetCurrentPosition with an open position reports a change,
		/// because its direction differs from None.
		/// </summary>
		public void ResetPositionStats()
		{
			PositionTicket = 0;
			PositionDirection = PosDirection.None;
			PositionLots = 0;
			PositionOpenPrice = 0;
			PositionOpenTime = DateTime.MinValue;
			PositionStopLoss = 0;
			PositionTakeProfit = 0;
			PositionProfit = 0;
			PositionComment = "";
		}

		public void AddBarStats(OperationType operationType, double operationLots, double operationPrice)
		{
			lock (_syncRoot)
			{
				// Unlike SetCurrentPosition, there is no null check here. Set.Time must hold at
				// least one bar, or LINQ Last throws InvalidOperationException.
				var time = Set.Time.Last();

				if (!_barStatistics.ContainsKey(time))
				{
					// If the bar has no entry yet, the current position fields are snapshotted
					// before the operation is added.
					var barStat = new BarStats(
						time,
						PositionDirection,
						PositionOpenPrice,
						PositionLots);

					_barStatistics.Add(time, barStat);
				}

				var operation = new Operation(operationType, operationPrice);
				// Operations accumulate in call order under the bar on which they happened.
				_barStatistics[time].Operations.Add(operation);

				// Drops the entry for the oldest bar in Set, trimming the statistics as the data
				// window slides forward. Only that single key is removed on each call.
				if (_barStatistics.ContainsKey(Set.Time.First()))
					_barStatistics.Remove(Set.Time.First());
			}
		}

		public void ResetBarStats()
		{
			lock (_syncRoot)
			{
				// Swaps in a fresh dictionary instead of calling Clear, under the same lock as the
				// writers.
				_barStatistics = new Dictionary<DateTime, BarStats>();
			}
		}
	}
}
