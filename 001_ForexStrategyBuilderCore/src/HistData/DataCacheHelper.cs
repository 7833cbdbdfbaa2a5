/*
 * Keeps a JSON index, DataCache.json in the system folder, that maps each normalized data id to
 * the last-write time of the source it was cached from, and reads and writes the matching
 * "<id>.bin" files in the data-cache folder through the IO helper. LoadSettings must run before
 * the other members, since it creates the dictionary they all read. CacheData writes a .bin file
 * and then records it. IsDataCached trusts a .bin file only while the index entry exists, its
 * stored time equals the source's current time, and the file is still there. ClearCachedData
 * removes files and entries by name prefix.
 */
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ForexStrategyBuilder.Core.HistData
{
	public class DataCacheHelper : IDataCacheHelper
	{
		private readonly IDirStructure dirStructure;

		private readonly IIoHelper ioHelper;

		private readonly ILogger logger;

		/// <summary>
		/// Keyed by DataId.ToNormalizedString(), which is also the .bin file name without
		/// extension; stays null until LoadSettings runs.
		/// </summary>
		private Dictionary<string, LibRecord> records;

		private readonly object syncRoot = new object();

		public DataCacheHelper(IIoHelper ioHelper, ILogger logger, IDirStructure dirStructure)
		{
			if (ioHelper == null)
			{
				throw new ArgumentNullException("ioHelper");
			}
			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}
			if (dirStructure == null)
			{
				throw new ArgumentNullException("dirStructure");
			}
			this.ioHelper = ioHelper;
			this.logger = logger;
			this.dirStructure = dirStructure;
		}

		public void LoadSettings()
		{
			string path = null;
			string text = null;
			lock (syncRoot)
			{
				// Reset before the file check so that a missing or unreadable file leaves an empty
				// index rather than the previous one.
				records = new Dictionary<string, LibRecord>();
				path = Path.Combine(dirStructure.PathSystem, "DataCache.json");
				if (!ioHelper.FileExists(path))
				{
					return;
				}
				try
				{
					text = ioHelper.ReadTextFile(path);
					records = JsonConvert.DeserializeObject<Dictionary<string, LibRecord>>(text);
				}
				catch (Exception ex)
				{
					logger.LogError("Loading data cache settings: {0}", ex.Message);
				}
				// Deserializing a file whose content is just "null" returns null without throwing,
				// so this keeps the dictionary non-null.
				if (records == null)
				{
					records = new Dictionary<string, LibRecord>();
				}
			}
		}

		public void SaveSettings()
		{
			string path = null;
			string contents = null;
			path = Path.Combine(dirStructure.PathSystem, "DataCache.json");
			try
			{
				contents = JsonConvert.SerializeObject(records, Formatting.Indented);
				ioHelper.WriteTextFile(path, contents);
			}
			catch (Exception ex)
			{
				logger.LogError("Saving data cache settings: {0}", ex.Message);
			}
		}

		public bool IsRecord(DataId dataId)
		{
			lock (syncRoot)
			{
				return records.ContainsKey(dataId.ToNormalizedString());
			}
		}

		public bool IsDataCached(string sourcePath, DataId sourceId)
		{
			LibRecord libRecord = null;
			FileInfo fileInfo = null;
			string path = null;
			libRecord = GetRecord(sourceId.ToNormalizedString());
			if (libRecord == null)
			{
				return false;
			}
			fileInfo = ioHelper.FileInfo(sourcePath);
			// Any difference, earlier or later, means the source changed since caching, so the
			// cached copy is treated as stale.
			if (libRecord.SourceLastWriteTime != fileInfo.LastWriteTime)
			{
				return false;
			}
			path = Path.Combine(dirStructure.PathDataCache, $"{sourceId.ToNormalizedString()}.bin");
			if (!ioHelper.FileExists(path))
			{
				return false;
			}
			return true;
		}

		public IDataSet LoadData(DataParams dataParams)
		{
			IDataSet dataSet = null;
			string arg = null;
			string text = null;
			DataId dataId = null;
			dataSet = null;
			dataId = dataParams.DataId;
			arg = dataId.ToNormalizedString() + ".bin";
			text = Path.Combine(dirStructure.PathDataCache, arg);
			// A locked cache file yields null, the same result as a failed load, so callers cannot
			// tell the two apart.
			if (ioHelper.IsFileLocked(text))
			{
				return null;
			}
			try
			{
				dataSet = ioHelper.LoadCachedDataFile(dataParams.DataId, text);
			}
			catch (Exception ex)
			{
				logger.LogError("Loading cache: {0} {1}", text, ex.Message);
			}
			return dataSet;
		}

		public void CacheData(IDataSet dataSet, DateTime lastWriteTime)
		{
			string fileName = null;
			string path = null;
			DataId dataId = null;
			LibRecord libRecord = null;
			dataId = dataSet.DataId;
			fileName = dataId.ToNormalizedString() + ".bin";
			path = Path.Combine(dirStructure.PathDataCache, fileName);
			try
			{
				// The file is written before the record is stored, so a failed write leaves no
				// index entry pointing at it.
				ioHelper.CacheDataFile(dataSet, path);
				LibRecord libRecord2 = new LibRecord();
				dataId = dataSet.DataId;
				libRecord2.SourceFileName = dataId.ToNormalizedString();
				libRecord2.SourceLastWriteTime = lastWriteTime;
				libRecord = libRecord2;
				SetRecord(libRecord);
			}
			catch (Exception ex)
			{
				logger.LogError("Caching: {0} {1}", path, ex.Message);
			}
		}

		public void ClearCachedData(string dataSourceName)
		{
			string pathDataCache = dirStructure.PathDataCache;
			try
			{
				// Matches by prefix, so clearing "EURUSD" also removes files such as
				// "EURUSD60.bin"; RemoveRecords applies the same prefix to the index.
				ioHelper.DeleteFile(pathDataCache, dataSourceName + "*.bin");
				RemoveRecords(dataSourceName);
			}
			catch (Exception ex)
			{
				logger.LogError("Deleting cache files: {0}", ex.Message);
			}
		}

		private LibRecord GetRecord(string key)
		{
			lock (syncRoot)
			{
				return records.ContainsKey(key) ? records[key] : null;
			}
		}

		private void SetRecord(LibRecord libRecord)
		{
			string text = null;
			lock (syncRoot)
			{
				text = libRecord.SourceFileName;
				if (records.ContainsKey(text))
				{
					records[text] = libRecord;
				}
				else
				{
					records.Add(text, libRecord);
				}
			}
		}

		private void RemoveRecords(string dataSourceName)
		{
			lock (syncRoot)
			{
				// ToList copies the matching keys first, because removing from a dictionary while
				// enumerating its Keys would throw.
				foreach (string current in records.Keys.Where(key => key.StartsWith(dataSourceName)).ToList())
				{
					records.Remove(current);
				}
			}
		}
	}
}
