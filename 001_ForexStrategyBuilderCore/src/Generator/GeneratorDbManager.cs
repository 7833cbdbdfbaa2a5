/*
 * Owns the single GeneratorDb instance and persists it as indented JSON in a file under the system
 * path given by IDirStructure. LoadDataBase has to run before the other members, because it is
 * what creates the instance; until then generatorDb is null. GetRecord and SetRecord go through
 * one lock, so concurrent callers reach the database one at a time, while load, save and normalize
 * run without it. Read, parse, serialize and write errors are logged rather than thrown.
 */
namespace ForexStrategyBuilder.Core.Generator
{
    using System;
    using System.IO;
    using Entities;
    using Infrastructure.Entities;
    using Infrastructure.Interfaces;
    using Interfaces;
    using Newtonsoft.Json;

    public class GeneratorDbManager : IGeneratorDbManager
    {
        /// <summary>
        /// This is a file name only; each load and save combines it with dirStructure.PathSystem.
        /// </summary>
        private const string DataBaseName = "GeneratorDataBase.json";
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private GeneratorDb generatorDb;

        private readonly object lockDb = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneratorDbManager"/> class.
        /// </summary>
        /// <param name="dirStructure">The IDirStructure instance.</param>
        /// <param name="ioHelper">The IO helper.</param>
        /// <param name="logger">The logger.</param>
        public GeneratorDbManager(IDirStructure dirStructure, IIoHelper ioHelper, ILogger logger)
        {
            if (dirStructure == null)
            {
                throw new ArgumentNullException("dirStructure");
            }

            if (ioHelper == null)
            {
                throw new ArgumentNullException("ioHelper");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.logger = logger;
        }

        /// <summary>
        /// Gets record in the database.
        /// </summary>
        /// <param name="dataId">The data identifier.</param>
        /// <returns>The record.</returns>
        public GeneratorDbRecord GetRecord(DataId dataId)
        {
            GeneratorDbRecord dbRecord;

            // The lock makes a read and a write through this manager run one after the other
            // instead of overlapping inside GeneratorDb.
            lock (lockDb)
            {
                dbRecord = generatorDb.GetRecord(dataId);
            }

            return dbRecord;
        }

        /// <summary>
        /// Sets the specified db record to the Database
        /// </summary>
        /// <param name="dbRecord">The database record.</param>
        /// <param name="dataId">The data identifier.</param>
        public void SetRecord(GeneratorDbRecord dbRecord, DataId dataId)
        {
            lock (lockDb)
            {
                this.generatorDb.SetRecord(dbRecord, dataId);
            }
        }

        /// <summary>
        /// Normalizes records in database.
        /// </summary>
        public void NormalizeDataBase()
        {
            // 10 is the maxRate passed to every stored record's Normalize.
            this.generatorDb.Normalize(10);
        }

        /// <summary>
        /// Loads the database.
        /// </summary>
        public void LoadDataBase()
        {
            // The reset comes first, so a missing file leaves an empty database. If reading or
            // parsing throws, this instance also remains, because the deserialized assignment
            // never completes.
            this.generatorDb = new GeneratorDb();

            string dbPath = Path.Combine(this.dirStructure.PathSystem, DataBaseName);
            if (!this.ioHelper.FileExists(dbPath))
            {
                return;
            }

            Exception exception = null;
            string dbString = string.Empty;
            try
            {
                dbString = this.ioHelper.ReadTextFile(dbPath);
                this.generatorDb = JsonConvert.DeserializeObject<GeneratorDb>(dbString);
            }
            catch (Exception ex)
            {
                exception = ex;
                this.logger.LogError("Loading Generator DB: {0}", exception.Message);
            }

            // DeserializeObject returns null for empty or "null" content, so the empty instance is
            // restored to keep later calls from dereferencing null.
            if (this.generatorDb == null)
            {
                this.generatorDb = new GeneratorDb();
            }
        }

        /// <summary>
        /// Saves the database.
        /// </summary>
        public void SaveDataBase()
        {
            string dbPath = Path.Combine(this.dirStructure.PathSystem, DataBaseName);

            Exception exception = null;
            string dbString = string.Empty;
            try
            {
                // Indented output is written to the same path that LoadDataBase reads. Any
                // exception from serializing or writing is logged, and the method returns
                // normally.
                dbString = JsonConvert.SerializeObject(this.generatorDb, Formatting.Indented);
                this.ioHelper.WriteTextFile(dbPath, dbString);
            }
            catch (Exception ex)
            {
                exception = ex;
                this.logger.LogError("Saving Generator DB: {0}", exception.Message);
            }
        }
    }
}
