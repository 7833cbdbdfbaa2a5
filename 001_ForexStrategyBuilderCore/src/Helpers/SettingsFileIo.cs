/*
 * Reads and writes JSON settings, profiles and data sources in the system directory given by the
 * directory-structure dependency, using Json.NET and routing reads, writes and existence checks
 * through the IO helper. Each loader combines the system path with a file name, checks that the
 * file exists, reads the text and deserializes it. Errors during reading are logged rather than
 * thrown, so callers get a default or partly built object. Generic system files are created with
 * default contents on first load, while profiles and data sources return null when absent.
 * Deleting files and creating directories use File and Directory directly.
 */
using System;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;

namespace ForexStrategyBuilder.Core.Helpers
{
    public class SettingsFileIo : ISettingsFileIo
    {
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;

        /// <summary>
        /// Rejects null dependencies up front so the other methods can use them without checks.
        /// </summary>
        public SettingsFileIo(IDirStructure dirStructure, ILogger logger, IIoHelper ioHelper)
        {
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            this.dirStructure = dirStructure;
            this.logger = logger;
            this.ioHelper = ioHelper;
        }

        public T LoadJsonSystemFile<T>(string fileName)
        {
            string jsonString;

            // The default comes from T's parameterless constructor; a type without one makes
            // Activator throw before any file is touched.
            T instance = (T) Activator.CreateInstance(typeof(T));

            try
            {
                string path = Path.Combine(dirStructure.PathSystem, fileName);

                if (!ioHelper.FileExists(path))
                {
                    // A missing file is first written with the freshly constructed default so the
                    // read below finds it; if that save fails it is only logged, the read then
                    // fails and is logged too, and the default is returned.
                    SaveJsonSystemFile(instance, fileName); //  Creating a default file
                }
                try
                {
                    jsonString = ioHelper.ReadTextFile(path);
                    instance = JsonConvert.DeserializeObject<T>(jsonString);
                }
                catch (Exception ex)
                {
                    logger.LogError("Cannot load file: " + ex.Message);
                }
                // Deserializing text such as the JSON literal null yields null, so a new default
                // replaces it; a read or parse exception instead leaves the earlier default in
                // place.
                if (instance == null)
                    instance = (T) Activator.CreateInstance(typeof(T));
                return instance;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SaveJsonSystemFile<T>(T instance, string fileName)
        {
            string path, jsonString;
            try
            {
                path = Path.Combine(dirStructure.PathSystem, fileName);
                jsonString = JsonConvert.SerializeObject(instance, Formatting.Indented); //  Creating json string
                ioHelper.WriteTextFile(path, jsonString);
            }
            catch (Exception ex)
            {
                logger.LogError("File saving: " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike LoadJsonSystemFile, a missing profile is not created; the name is logged and null
        /// is returned.
        /// </summary>
        public IProfile LoadProfile(string fileName)
        {
            string path;
            IProfile profile;

            try
            {
                path = Path.Combine(dirStructure.PathSystem, fileName);
                if (!ioHelper.FileExists(path))
                {
                    logger.LogError("File does not exist \"{0}\".", fileName);
                    return null;
                }

                // Starting from an empty Profile means a read or parse error returns that empty
                // profile rather than null.
                profile = new Profile();
                try
                {
                    string jsonString = ioHelper.ReadTextFile(path);
                    profile = JsonConvert.DeserializeObject<Profile>(jsonString);
                }
                catch (Exception ex)
                {
                    logger.LogError("Profile loading: " + ex.Message);
                }
                return profile;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Overwrites the file; a serialization or write error is logged and the call returns
        /// normally, so callers cannot tell that the save failed.
        /// </summary>
        public void SaveProfile(IProfile profile, string fileName)
        {
            string path, jsonString;

            try
            {
                path = Path.Combine(dirStructure.PathSystem, fileName);
                jsonString = JsonConvert.SerializeObject(profile, Formatting.Indented); // Creating json string
                ioHelper.WriteTextFile(path, jsonString);
            }
            catch (Exception ex)
            {
                logger.LogError("Profile saving: " + ex.Message);
            }
        }

        public IDataSource LoadDataSource(string fileName)
        {
            string path;
            IDataSource dataSource;

            try
            {
                path = Path.Combine(dirStructure.PathSystem, fileName);
                if (!ioHelper.FileExists(path))
                {
                    logger.LogError("File does not exist \"{0}\".", fileName);
                    return null;
                }

                dataSource = new DataSource();
                try
                {
                    string jsonString = ioHelper.ReadTextFile(path);
                    dataSource = JsonConvert.DeserializeObject<DataSource>(jsonString);
                    // Rates whose absolute value is below 0.00001 count as unset and get
                    // fallbacks: RateToGBP becomes 1 and RateToJPY becomes 0.01, so a stored
                    // RateToJPY of 0 loads as 0.01. If deserialization returned null, this access
                    // throws, the error is logged, and null is returned.
                    dataSource.InstrumentProperties.ToList().ForEach(keyValuePair =>
                    {
                        if (Math.Abs(keyValuePair.Value.RateToGBP) < 0.00001)
                            keyValuePair.Value.RateToGBP = 1;
                        if (Math.Abs(keyValuePair.Value.RateToJPY) < 0.00001)
                            keyValuePair.Value.RateToJPY = 1/100.0;
                    });
                }
                catch (Exception ex)
                {
                    logger.LogError("Data source loading: " + ex.Message);
                }
                return dataSource;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SaveDataSource(IDataSource dataSource, string fileName)
        {
            string path, jsonString;

            try
            {
                path = Path.Combine(dirStructure.PathSystem, fileName);
                try
                {
                    jsonString = JsonConvert.SerializeObject(dataSource, Formatting.Indented); // Creating json string
                    ioHelper.WriteTextFile(path, jsonString);
                }
                catch (Exception ex)
                {
                    logger.LogError("SaveDataSource: " + ex.Message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes a full path, not a name under the system directory; a missing file is logged and
        /// nothing is thrown.
        /// </summary>
        public void DeleteFile(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    logger.LogError(string.Format("File \"{0}\" does not exist!", path));
                    return;
                }
                File.Delete(path);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when this call created the directory; an existing directory returns
        /// false, and a failure is logged and also returns false.
        /// </summary>
        public bool CreateDirIfDoesNotExist(string dirPath)
        {
            bool wascreated = false;

            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                    wascreated = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
            }
            return wascreated;
        }
    }
}
