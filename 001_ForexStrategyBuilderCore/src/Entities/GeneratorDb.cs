/*
 * Keeps generator records in a thread-safe dictionary keyed by the short string form of a data
 * identifier, and this dictionary is the only thing serialized to JSON. GetRecord and SetRecord
 * both add an empty record for an unknown key first, so their later indexer reads of that key
 * always find it. Reads return a separate record built slot by slot from copies. Writes merge the
 * four slot maps of the incoming record into the stored record through AddData. Normalize hands
 * one rate to every stored record.
 */
namespace ForexStrategyBuilder.Core.Entities
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using Infrastructure.Entities;
    using Infrastructure.Enums;
    using Newtonsoft.Json;

    /// <summary>
    /// With opt-in serialization, only members marked JsonProperty are written and read, so the
    /// private DataBase property below is the whole persisted state.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GeneratorDb
    {
        private ConcurrentDictionary<string, GeneratorDbRecord> dataBase;

        public GeneratorDb()
        {
            this.DataBase = new ConcurrentDictionary<string, GeneratorDbRecord>();
        }

        /// <summary>
        ///     Gets or sets the Date Base
        /// </summary>
        [JsonProperty]
        private ConcurrentDictionary<string, GeneratorDbRecord> DataBase
        {
            get
            {
                return this.dataBase;
            }

            set
            {
                this.dataBase = value; // Don't delete!
            }
        }

        /// <summary>
        /// Gets record in the database.
        /// </summary>
        /// <param name="recordId">The record id</param>
        /// <returns>The record</returns>
        public GeneratorDbRecord GetRecord(DataId recordId)
        {
            string dataKey = recordId.ToShortString();
            // The key is ensured here so that the DataBase[dataKey] lookups in CopyDataInRecord
            // succeed even for an id that was never stored.
            if (!this.DataBase.ContainsKey(dataKey))
            {
                // If TryAdd returns false because another caller added the key first, the key is
                // still present, and nothing in this class removes keys.
                this.DataBase.TryAdd(dataKey, new GeneratorDbRecord());
            }

            // The caller gets a new record filled with copies, so changes to it leave the stored
            // record unchanged until SetRecord is called.
            var record = new GeneratorDbRecord();

            this.CopyDataInRecord(recordId, SlotTypes.Open, record);
            this.CopyDataInRecord(recordId, SlotTypes.OpenFilter, record);
            this.CopyDataInRecord(recordId, SlotTypes.Close, record);
            this.CopyDataInRecord(recordId, SlotTypes.CloseFilter, record);

            return record;
        }

        /// <summary>
        /// Sets the record.
        /// </summary>
        /// <param name="record">The record data</param>
        /// <param name="dataId">The data identifier.</param>
        public void SetRecord(GeneratorDbRecord record, DataId dataId)
        {
            string dataKey = dataId.ToShortString();
            // This is the same key guarantee as in GetRecord, so every DataBase[dataKey] read in
            // the loops below finds the entry.
            if (!this.DataBase.ContainsKey(dataKey))
            {
                this.DataBase.TryAdd(dataKey, new GeneratorDbRecord());
            }

            // The Open, OpenFilter, Close and CloseFilter maps of the incoming record are merged
            // entry by entry into the stored record; AddData decides how an existing key is
            // combined.
            foreach (var indicatorData in record.DbRecord[SlotTypes.Open])
            {
                this.DataBase[dataKey].AddData(SlotTypes.Open, indicatorData.Key, indicatorData.Value);
            }

            foreach (var indicatorData in record.DbRecord[SlotTypes.OpenFilter])
            {
                this.DataBase[dataKey].AddData(SlotTypes.OpenFilter, indicatorData.Key, indicatorData.Value);
            }

            foreach (var indicatorData in record.DbRecord[SlotTypes.Close])
            {
                this.DataBase[dataKey].AddData(SlotTypes.Close, indicatorData.Key, indicatorData.Value);
            }

            foreach (var indicatorData in record.DbRecord[SlotTypes.CloseFilter])
            {
                this.DataBase[dataKey].AddData(SlotTypes.CloseFilter, indicatorData.Key, indicatorData.Value);
            }
        }

        /// <summary>
        /// Copies the data in record.
        /// </summary>
        /// <param name="dataId">The data identifier</param>
        /// <param name="indicatorType">Type of the indicator</param>
        /// <param name="dbRecord">The database record</param>
        private void CopyDataInRecord(DataId dataId, SlotTypes indicatorType, GeneratorDbRecord dbRecord)
        {
            string dataKey = dataId.ToShortString();
            Dictionary<string, int> originalData = this.DataBase[dataKey].GetData(indicatorType);

            // The new dictionary of copied pairs keeps the returned record from sharing the stored
            // dictionary; keys are strings and values are ints, so this shallow copy fully
            // separates the two.
            var newData = new Dictionary<string, int>(originalData.Count);
            foreach (var originalDatum in originalData)
            {
                newData.Add(originalDatum.Key, originalDatum.Value);
            }

            dbRecord.DbRecord[indicatorType] = newData;
        }

        /// <summary>
        /// Normalizes records in database.
        /// </summary>
        /// <param name="maxRate">The max rate</param>
        public void Normalize(int maxRate)
        {
            // Each stored record is normalized in place with the same maxRate; GeneratorDbManager
            // passes 10.
            foreach (var dbRecord in this.DataBase)
            {
                dbRecord.Value.Normalize(maxRate);
            }
        }
    }
}
