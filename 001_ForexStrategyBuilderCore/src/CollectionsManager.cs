/*
 * Keeps in-memory collections of backtested strategies, keyed by collection id, each list sorted
 * by Balance from highest to lowest and capped at 100 records. A backtest result enters through
 * SetRecord(BacktestObject), which builds a CollectionDto holding the statistics and scaled
 * balance and equity curves. The CollectionDto overload of SetRecord then adds, replaces or
 * rejects the record, trims the list and raises events. Collections are saved to and loaded from
 * JSON .coll files through SaveableCollectionDto, which holds the strategy as XML; loading parses
 * each strategy again and passes every record through SetRecord, so loaded files follow the same
 * ranking and cap. A separate map in settings links strategy names to collection names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace ForexStrategyBuilder.Core
{
	public class CollectionsManager : ICollectionsManager
	{
		#region Members

		/// <summary>
		/// Cap on records per collection; each stored curve is scaled with a target of three times
		/// this, 300 points.
		/// </summary>
		private const int CollectionRecordsCount = 100;
		private readonly IArrayHelper iarrayHelper;
		private readonly IDataSourceManager idataSourceManager;
		private readonly IDialogService idialogService;
		private readonly IDirStructure idirStructure;
		/// <summary>
		/// Maps collection id to its records. Lists are kept sorted by Balance, highest first, so
		/// the last entry is the lowest and trimming removes from the end.
		/// </summary>
		private readonly ConcurrentDictionary<string, List<CollectionDto>> collections;
		private readonly IIoHelper iioHelper;
		private readonly ILogger ilogger;
		private readonly IProfileManager iprofileManager;
		private readonly ISettings isettings;
		private readonly IStrategyParser istrategyParser;
		private readonly IStrategySerializer istrategySerializer;
		private readonly ITranslationManager itranslationManager;
		/// <summary>
		/// Taken only by TrimCollection and SaveAsCollection; the other methods read and change the
		/// lists without it.
		/// </summary>
		private readonly object lockObject = new object();

		#endregion Members

		public CollectionsManager(ILogger logger, IIoHelper ioHelper, IDirStructure dirStructure, IDialogService dialogService,
		                   IStrategySerializer strategySerializer, IStrategyParser strategyParser, IArrayHelper arrayHelper,
		                   IProfileManager profileManager, IDataSourceManager dataSourceManager, ISettings settings, ITranslationManager tm)
		{
			if (logger == null) throw new ArgumentNullException("logger");
			if (ioHelper == null) throw new ArgumentNullException("ioHelper");
			if (dirStructure == null) throw new ArgumentNullException("dirStructure");
			if (dialogService == null) throw new ArgumentNullException("dialogService");
			if (strategySerializer == null) throw new ArgumentNullException("strategySerializer");
			if (strategyParser == null) throw new ArgumentNullException("strategyParser");
			if (arrayHelper == null) throw new ArgumentNullException("arrayHelper");
			if (profileManager == null) throw new ArgumentNullException("profileManager");
			if (dataSourceManager == null) throw new ArgumentNullException("dataSourceManager");
			if (settings == null) throw new ArgumentNullException("settings");
			if (tm == null) throw new ArgumentNullException("tm");

			ilogger = logger;
			iioHelper = ioHelper;
			idirStructure = dirStructure;
			idialogService = dialogService;
			istrategySerializer = strategySerializer;
			istrategyParser = strategyParser;
			iarrayHelper = arrayHelper;
			iprofileManager = profileManager;
			idataSourceManager = dataSourceManager;
			isettings = settings;
			itranslationManager = tm;

			collections = new ConcurrentDictionary<string, List<CollectionDto>>();
		}

		#region ICollectionsManager Members

		public string GetDefaultName(string dataSourceName, string symbol, DataPeriod period)
		{
			// Joins the three values with single spaces, in the order data source, symbol, period.
			string collectionName = string.Format("{0} {1} {2}", dataSourceName, symbol, period);
			return collectionName;
		}

		public void SetCollectionName(string strategyName, string collectionName)
		{
			// Overwrites an existing entry or adds a new one, so each strategy name maps to one
			// collection name.
			if (isettings.CollectionNames.ContainsKey(strategyName))
			{
				isettings.CollectionNames[strategyName] = collectionName;
				return;
			}
			isettings.CollectionNames.Add(strategyName, collectionName);
		}

		public string GetCollectionName(string strategyName, string defaultName)
		{
			// An unknown strategy name is registered on first read. With an empty map it gets
			// defaultName; otherwise it gets the value of whichever entry the map enumerates last.
			// The stored value is then returned.
			if (!isettings.CollectionNames.ContainsKey(strategyName))
			{
				isettings.CollectionNames.Add(strategyName,
				                              !isettings.CollectionNames.Any()
					                              ? defaultName
					                              : isettings.CollectionNames.Last().Value);
			}
			return isettings.CollectionNames[strategyName];
		}

		public string[] Collections
		{
			get
			{
				// Copies the keys at the time of the call, so later adds or deletes don't change
				// the returned array.
				return collections.Keys.ToArray();
			}
		}

		public bool SetRecord(string collectionId, BacktestObject backtestObject)
		{
			IAccountStatistics accountStatistics = backtestObject.AccountStatistics;
			// This profile flag picks whether Balance and both curves come from the
			// money-denominated backtester methods or from Equity and Balance.
			bool isStatisticsInCurrency = backtestObject.Backtester.Profile.IsInfoInCurrency;

			var collectionDtoRow = new CollectionDto
			{
				Strategy = backtestObject.Backtester.Strategy.ShallowCopy(),
				IsCriteriaPassed = accountStatistics.IsCriteriaPassed,
				SystemQualityNumber = accountStatistics.SystemQualityNumber,
				SharpeRatio = accountStatistics.SharpeRatio,
				MaxDrawdownPercent = accountStatistics.MaxDrawdownPercent,
				AnnualizedProfit = accountStatistics.AnnualizedProfit,
				AverageHprPercent = accountStatistics.AverageHprPercent,
				GeometricHprPercent = accountStatistics.GeometricHprPercent,
				ProfitFactor = accountStatistics.ProfitFactor,
				WinLossRatio = accountStatistics.WinLossRatio,
				MoneyProfitPerDay = (double)accountStatistics.ProfitPerDay,
				DataFrom = backtestObject.Backtester.DataSet.Time[0],
				Snapshot = backtestObject.Backtester.DataSet.Updated,
				Balance = isStatisticsInCurrency ? (int)accountStatistics.NetMoneyBalance : (int)accountStatistics.NetBalance
			};

			// Equity, Balance
			int from = backtestObject.Backtester.Strategy.FirstBar;
			// The curves cover only the bars from the strategy's FirstBar onward. For example,
			// 1000 bars with FirstBar 40 gives 960 points per array.
			int count = backtestObject.Backtester.DataSet.Bars - from;
			var aBalance = new double[count];
			var aEquity = new double[count];
			if (isStatisticsInCurrency)
			{
				for (int i = 0; i < count; i++)
				{
					// The offset i + from maps each array slot back to its bar number.
					aEquity[i] = backtestObject.Backtester.MoneyEquity(i + from);
					aBalance[i] = backtestObject.Backtester.MoneyBalance(i + from);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					aEquity[i] = backtestObject.Backtester.Equity(i + from);
					aBalance[i] = backtestObject.Backtester.Balance(i + from);
				}
			}
			// Max number of points in a collection
			collectionDtoRow.BalancePoints = iarrayHelper.GetScaledArray(aBalance, 3 * CollectionRecordsCount);
			collectionDtoRow.EquityPoints = iarrayHelper.GetScaledArray(aEquity, 3 * CollectionRecordsCount);

			// Passes the built record to the DTO overload, which decides whether it is kept.
			return SetRecord(collectionId, collectionDtoRow);
		}

		public bool SetRecord(string id, CollectionDto record)
		{
			var strategy = record.Strategy;
			// The strategy hash identifies the same strategy across records.
			string strategyHash = strategy.StrategyHash;

			if (collections.ContainsKey(id))
			{
				List<CollectionDto> list = collections[id];

				// When the list already holds 100 records, a Balance below the last (lowest) one
				// is rejected without a scan. An equal Balance passes this check, and List.Sort is
				// not stable, so after trimming either of the tied records may be the one dropped.
				if (list.Count >= CollectionRecordsCount && record.Balance < list[list.Count - 1].Balance) return false;

				// Only the first record with the same hash is considered. If its Balance is at
				// least the new one, the new record is rejected; otherwise the new record replaces
				// it.
				for (int index = 0; index < list.Count; index++)
				{
					if (list[index].Strategy.StrategyHash != strategyHash) continue;
					if (list[index].Balance >= record.Balance)
						// The new strategy doesn't produce any greater profit
						return false;
					// Same strategy hash with a higher balance replaces the record and the list is
					// sorted again, so the lowest record stays last. The method still returns false
					// here, so callers see an update as "not added".
					list[index] = record;
					list.Sort((first, second) => second.Balance.CompareTo(first.Balance));
					OnRecordUpdated(new CollectionRecordEventArgs(id) { Count = collections[id].Count });
					return false;
				}

				// No record has the same hash, so the record is appended, the list is sorted again
				// and trimmed to 100. For example, a full list of 100 grows to 101, and the trim
				// removes index 100.
				list.Add(record);
				list.Sort((first, second) => second.Balance.CompareTo(first.Balance));
				TrimCollection(id);
				OnRecordAdded(new CollectionRecordEventArgs(id) { Count = collections[id].Count });
			}
			else
			{
				// The first record creates the collection. CollectionAdded and then RecordAdded
				// fire, each with Count 1.
				collections.TryAdd(id, new List<CollectionDto> { record });
				OnCollectionAdded(new CollectionRecordEventArgs(id) { Count = collections[id].Count });
				OnRecordAdded(new CollectionRecordEventArgs(id) { Count = collections[id].Count });
			}

			return true;
		}

		public event EventHandler<CollectionRecordEventArgs> CollectionAdded;

		public event EventHandler<CollectionRecordEventArgs> RecordAdded;

		public event EventHandler<CollectionRecordEventArgs> RecordUpdated;

		public List<CollectionDto> RecordsList(string collectionId)
		{
			// Returns the live list, not a copy, so changes a caller makes alter the collection.
			// An unknown id throws KeyNotFoundException from the dictionary indexer.
			return collections[collectionId];
		}

		public void PruneCollection(string collectionId, List<string> shownStrategiesHashList)
		{
			// Keeps only the records whose hash is in the given list and stores a new list object
			// under the id. Order is kept, so the descending Balance order still holds. An empty
			// hash list leaves an empty collection under the id.
			List<CollectionDto> source = collections[collectionId];
			collections[collectionId] =
				source.Where(dto => shownStrategiesHashList.Contains(dto.Strategy.StrategyHash))
				      .ToList();
		}

		public void DeleteCollection(string id)
		{
			List<CollectionDto> list;
			// Removing an id that isn't present does nothing.
			collections.TryRemove(id, out list);
		}

		public void DeleteStrategy(string collectionId, string strategyHash)
		{
			List<CollectionDto> list = collections[collectionId];
			// Removes only the first record with the hash; collections[collectionId] is the same
			// list object, and the collection is deleted once it is empty.
			for (int index = 0; index < list.Count; index++)
			{
				if (list[index].Strategy.StrategyHash != strategyHash) continue;
				collections[collectionId].RemoveAt(index);
				if (list.Count == 0)
					DeleteCollection(collectionId);
				break;
			}
		}

		public void LoadCollection()
		{
			// The file name without its extension becomes the collection id, so "X.coll" loads
			// into collection "X". If no file name comes back, the method returns without loading.
			string file = idialogService.OpenCollectionDialog(idirStructure.PathStrategies);
			string collectionId = Path.GetFileNameWithoutExtension(file);
			if (string.IsNullOrEmpty(collectionId))
				return;

			try
			{
				// A failure while reading or deserializing is logged in the catch below, and
				// nothing from the file is added then, because records reach SetRecord only after
				// every row has been converted.
				var saveableCollectionDtos = JsonConvert.DeserializeObject<List<SaveableCollectionDto>>(iioHelper.ReadTextFile(file));

				var list = new List<CollectionDto>(saveableCollectionDtos.Count);

				foreach (SaveableCollectionDto collectionDtoRow in saveableCollectionDtos)
				{
					// The curve arrays are copied into new arrays rather than shared with the
					// deserialized row.
					var collectionDtoRow2 = new CollectionDto
					{
						IsCriteriaPassed = collectionDtoRow.IsCriteriaPassed,
						Balance = collectionDtoRow.Balance,
						SystemQualityNumber = collectionDtoRow.SystemQualityNumber,
						SharpeRatio = collectionDtoRow.SharpeRatio,
						MaxDrawdownPercent = collectionDtoRow.MaxDrawdownPercent,
						AnnualizedProfit = collectionDtoRow.AnnualizedProfit,
						AverageHprPercent = collectionDtoRow.AverageHprPercent,
						GeometricHprPercent = collectionDtoRow.GeometricHprPercent,
						ProfitFactor = collectionDtoRow.ProfitFactor,
						WinLossRatio = collectionDtoRow.WinLossRatio,
						MoneyProfitPerDay = collectionDtoRow.MoneyProfitPerDay,
						DataFrom = collectionDtoRow.DataFrom,
						Snapshot = collectionDtoRow.Snapshot,
						BalancePoints = new int[collectionDtoRow.BalancePoints.Length],
						EquityPoints = new int[collectionDtoRow.EquityPoints.Length]
					};
					collectionDtoRow.BalancePoints.CopyTo(collectionDtoRow2.BalancePoints, 0);
					collectionDtoRow.EquityPoints.CopyTo(collectionDtoRow2.EquityPoints, 0);

					// A row whose strategy XML doesn't parse to a strategy is skipped.
					IStrategy strategy = istrategyParser.ParseStrategy(collectionDtoRow.StrategyXml);
					if (strategy == null)
						continue;
					// A profile or data source name that isn't known here is replaced with the
					// last used one.
					if (!iprofileManager.ProfilesNames.Contains(strategy.ProfileName))
						strategy.ProfileName = iprofileManager.LastUsedProfileName;
					if (!idataSourceManager.DataSourceNames.Contains(strategy.DataSourceName))
						strategy.DataSourceName = idataSourceManager.LastUsedDataSourceName;
					collectionDtoRow2.Strategy = strategy;
					list.Add(collectionDtoRow2);
				}

				// Adding the loaded collection to the programme
				foreach (CollectionDto collectionDtoRow in list)
					SetRecord(collectionId, collectionDtoRow);

				ilogger.LogInfo(itranslationManager.T("General", "Collection {0} loaded."), collectionId);
			}
			catch (Exception ex)
			{
				Exception exception = ex;
				ilogger.LogError("Loading collection: " + exception.Message);
			}
		}

		public IStrategy[] GetStrategiesFromCollection(string collectionName)
		{
			// Returns the strategy references in the list's Balance order, not copies of the
			// strategies.
			return collections[collectionName].Select(dto => dto.Strategy).ToArray();
		}

		public IStrategy[] GetStrategiesFromCollectionFile(string path)
		{
			// Reads the file directly without touching the in-memory collections, and drops
			// strategies that don't parse. Unlike LoadCollection, exceptions are not caught here.
			return
				JsonConvert.DeserializeObject<List<SaveableCollectionDto>>(iioHelper.ReadTextFile(path))
				           .Select(ParseSaveableStrategy)
				           .Where(strategy => strategy != null)
				           .ToArray();
		}

		public void SaveCollection(string collectionId)
		{
			// Copies the records to an array first, so the conversion loop works on that array
			// rather than on the live list.
			var array = new CollectionDto[collections[collectionId].Count];
			collections[collectionId].CopyTo(array);
			var list = new List<SaveableCollectionDto>(array.Length);

			foreach (CollectionDto collectionDtoRow in array)
			{
				var collectionDto = new SaveableCollectionDto
				{
					IsCriteriaPassed = collectionDtoRow.IsCriteriaPassed,
					StrategyXml = istrategySerializer.SerializeStrategy(collectionDtoRow.Strategy, null),
					Balance = collectionDtoRow.Balance,
					SystemQualityNumber = collectionDtoRow.SystemQualityNumber,
					SharpeRatio = collectionDtoRow.SharpeRatio,
					AnnualizedProfit = collectionDtoRow.AnnualizedProfit,
					AverageHprPercent = collectionDtoRow.AverageHprPercent,
					GeometricHprPercent = collectionDtoRow.GeometricHprPercent,
					ProfitFactor = collectionDtoRow.ProfitFactor,
					WinLossRatio = collectionDtoRow.WinLossRatio,
					MoneyProfitPerDay = collectionDtoRow.MoneyProfitPerDay,
					MaxDrawdownPercent = collectionDtoRow.MaxDrawdownPercent,
					DataFrom = collectionDtoRow.DataFrom,
					Snapshot = collectionDtoRow.Snapshot,
					BalancePoints = new int[collectionDtoRow.BalancePoints.Length],
					EquityPoints = new int[collectionDtoRow.EquityPoints.Length]
				};
				collectionDtoRow.BalancePoints.CopyTo(collectionDto.BalancePoints, 0);
				collectionDtoRow.EquityPoints.CopyTo(collectionDto.EquityPoints, 0);
				list.Add(collectionDto);
			}

			try
			{
				string json = JsonConvert.SerializeObject(list, Formatting.None);

				// The helper normalizes the collection id, and ".coll" is appended. The file goes
				// in the strategies folder, where LoadCollection opens it and takes the id back
				// from the file name.
				string fileName = iioHelper.NormalizeFileName(collectionId) + ".coll";
				string path = Path.Combine(idirStructure.PathStrategies, fileName);
				iioHelper.WriteTextFile(path, json);
				ilogger.LogInfo(itranslationManager.T("General", "Collection {0} saved."), collectionId);
			}
			catch (Exception ex)
			{
				// Only serialization and writing are inside the try; an error while converting
				// records above is not caught here.
				ilogger.LogError("Saving collection: " + ex.Message);
			}
		}

		/// <summary>
		/// Renames under the lock by moving the list to the new key, replacing a collection of
		/// that name, then saves it under the new name. A missing old name saves nothing.
		/// </summary>
		public void SaveAsCollection(string oldName, string newName)
		{
			lock (lockObject)
			{
				List<CollectionDto> list;
				if (!collections.TryRemove(oldName, out list))
					return;
				collections[newName] = list;
				SaveCollection(newName);
			}
		}
		#endregion

		#region Method

		private void TrimCollection(string collectionId)
		{
			lock (lockObject)
			{
				// Any count above 100 is removed from the end, and since the list is sorted in
				// descending order, the lowest balances go. For example, 103 records removes 3
				// starting at index 100.
				int value = collections[collectionId].Count - CollectionRecordsCount;
				if (value > 0)
					collections[collectionId].RemoveRange(CollectionRecordsCount, value);
			}
		}

		private void OnCollectionAdded(CollectionRecordEventArgs eventArgs)
		{
			// The handler is copied to a local before the null check, so an unsubscribe between
			// the check and the call can't leave a null delegate to invoke; the other two raisers
			// follow the same pattern.
			EventHandler<CollectionRecordEventArgs> handler = CollectionAdded;
			if (handler != null)
				handler(this, eventArgs);
		}

		private void OnRecordAdded(CollectionRecordEventArgs eventArgs)
		{
			EventHandler<CollectionRecordEventArgs> handler = RecordAdded;
			if (handler != null)
				handler(this, eventArgs);
		}

		private void OnRecordUpdated(CollectionRecordEventArgs eventArgs)
		{
			EventHandler<CollectionRecordEventArgs> handler = RecordUpdated;
			if (handler != null)
				handler(this, eventArgs);
		}

		private IStrategy ParseSaveableStrategy(SaveableCollectionDto saveableCollectionDto)
		{
			// GetStrategiesFromCollectionFile filters out the null results the parser returns
			// here.
			return istrategyParser.ParseStrategy(saveableCollectionDto.StrategyXml);
		}
		#endregion Method
	}
}
