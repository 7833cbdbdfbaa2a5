/*
 * Tracks which source files have been compiled to library DLLs, using a dictionary of LibRecord
 * keyed by source file name and persisted as indented JSON. LoadSettings creates the dictionary,
 * so it must be called before AddRecord or IsSourceCompiled, which use it directly. A source
 * counts as compiled only if its record exists, its stored write time still matches the file, and
 * the DLL is present. Load and save failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;


namespace ForexStrategyBuilder.Core.Helpers
{
    public class Libraries : ILibraries
    {
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        /// <summary>
        /// Stays null until LoadSettings runs, after which it is never null.
        /// </summary>
        private Dictionary<string, LibRecord> records;

        public Libraries(IIoHelper ioHelper, ILogger logger)
        {
            if ((object)ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if ((object)logger == null)
                throw new ArgumentNullException("logger");

            this.ioHelper = ioHelper;
            this.logger = logger;
        }

        #region ILibraries Members

        /// <summary>
        /// E.g. "Indicators/MyInd.cs" is looked up as "MyInd" and needs "libDir/MyInd.dll", so
        /// records must be keyed by the name without extension to be found.
        /// </summary>
        public bool IsSourceCompiled(string sourcePath, string libDirPath)
        {
            string str = Path.GetFileNameWithoutExtension(sourcePath);
            LibRecord record = FindRecord(str);
            if (record == null)
                return false;

            var fileInfo = ioHelper.FileInfo(sourcePath);
            // An exact match of write times is required, so any edit or touch of the source marks
            // it as not compiled.
            if (record.SourceLastWriteTime != fileInfo.LastWriteTime)
                return false;

            string dllPath = Path.Combine(libDirPath, str + ".dll");
            if (!ioHelper.FileExists(dllPath))
                return false;

            return true;
        }

        /// <summary>
        /// A record with the same SourceFileName replaces the old one, so each source file keeps at
        /// most one entry.
        /// </summary>
        public void AddRecord(LibRecord record)
        {
            string sourceFileName = record.SourceFileName;
            if (records.ContainsKey(sourceFileName))
            {
                records[sourceFileName] = record;
                return;
            }
            records.Add(sourceFileName, record);
        }

        public void LoadSettings(string path)
        {
            string contents = null;
            Exception exception = null;
            // The dictionary is reset first, so a missing file or a parse failure leaves an empty
            // registry and not stale records.
            records = new Dictionary<string, LibRecord>();
            if (!ioHelper.FileExists(path))
                return;

            try
            {
                contents = ioHelper.ReadTextFile(path);
                records = JsonConvert.DeserializeObject<Dictionary<string, LibRecord>>(contents);
            }
            catch (Exception ex)
            {
                exception = ex;
                logger.LogError("Loading libraries: {0}", new object[]
                {
                    exception.Message
                });
            }

            // Deserializing the JSON literal "null" returns null, and this keeps the field usable.
            if (records == null)
                records = new Dictionary<string, LibRecord>();
        }

        /// <summary>
        /// The current dictionary is written in full, so records loaded earlier are kept only if
        /// LoadSettings read them successfully.
        /// </summary>
        public void SaveSettings(string path)
        {
            string contents = null;
            Exception exception = null;
            try
            {
                contents = JsonConvert.SerializeObject(records, Formatting.Indented);
                ioHelper.WriteTextFile(path, contents);
            }
            catch (Exception ex)
            {
                exception = ex;
                logger.LogError("Saving libraries: {0}", new object[]
                {
                    exception.Message
                });
            }
        }

        #endregion

        private LibRecord FindRecord(string sourceFileName)
        {
            if (!records.ContainsKey(sourceFileName))
                return null;
            return records[sourceFileName];
        }
    }
}
