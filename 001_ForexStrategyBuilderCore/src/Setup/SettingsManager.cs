/*
 * Loads and saves the shared ISettings object as indented JSON in the settings file, and can reset
 * it to defaults. LoadSettings deserializes a new Settings and copies its properties onto the
 * injected instance, so every holder of that instance sees the loaded values. SaveSettings marks
 * the first run as over and trims the remembered collection names before writing. Read and write
 * errors are logged rather than thrown. After ResetSettings, later SaveSettings calls write
 * nothing for the rest of this instance's life.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using Newtonsoft.Json;

    public class SettingsManager : ISettingsManager
    {
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private readonly IPropertiesCopier propertiesCopier;
        private readonly ISettings settings;
        /// <summary>
        /// Set by ResetSettings and never cleared; while it is true, SaveSettings skips writing, so
        /// the defaults just saved stay on disk.
        /// </summary>
        private bool isReset;

        public SettingsManager(IDirStructure dirStructure, ISettings settings, ILogger logger, IIoHelper ioHelper, IPropertiesCopier copier)
            {
                if (dirStructure == null) throw new ArgumentNullException("dirStructure");
                if (settings == null) throw new ArgumentNullException("settings");
                if (logger == null) throw new ArgumentNullException("logger");
                if (ioHelper == null) throw new ArgumentNullException("ioHelper");
                if (copier == null) throw new ArgumentNullException("copier");
                this.dirStructure = dirStructure;
                this.settings = settings;
                this.logger = logger;
                this.ioHelper = ioHelper;
                this.propertiesCopier = copier;
            }

        public void LoadSettings()
        {
            Settings loadedSettings;
            Exception e;
            try
            {
                // A missing file leaves the current settings values as they are, and nothing is
                // logged.
                if (!File.Exists(this.dirStructure.PathSettingsFile))
                {
                    return;
                }
                try
                {
                    loadedSettings = JsonConvert.DeserializeObject<Settings>(this.ioHelper.ReadTextFile(this.dirStructure.PathSettingsFile));
                    // The target field is readonly, so values are copied onto the existing object
                    // rather than replacing it.
                    this.propertiesCopier.CopyProperties(loadedSettings, this.settings);
                }
                catch (Exception exception1)
                {
                    e = exception1;
                    this.logger.LogError("Loading settings: " + e.Message);
                }
            }
            catch
            {
                throw;
            }
        }

        public void SaveSettings()
        {
            string str;
            Exception e;
            try
            {
                if (!this.isReset)
                {
                    // Cleared before serializing, so the saved file records that the first run has
                    // passed.
                    this.settings.IsFirstRun = false;
                    this.TrimCollectionNames(this.settings.MaxCollectionNamesToRemember);
                    try
                    {
                        str = JsonConvert.SerializeObject(this.settings, Formatting.Indented);
                        this.ioHelper.WriteTextFile(this.dirStructure.PathSettingsFile, str);
                    }
                    catch (Exception exception1)
                    {
                        e = exception1;
                        this.logger.LogError("Saving settings: " + e.Message);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public void ResetSettings()
        {
            try
            {
                this.settings.SetDefaults();
                this.logger.LogInfo("Settings was reset.");
                // The defaults are saved before isReset is set, because SaveSettings writes only
                // while isReset is false; swapping these two steps would leave the old file in
                // place.
                this.SaveSettings();
                this.isReset = true;
            }
            catch
            {
                throw;
            }
        }

        private void TrimCollectionNames(int maxNames)
        {
            int count;
            try
            {
                count = this.settings.CollectionNames.Count;
                if (count > maxNames)
                {
                    // Keeps the last maxNames entries in enumeration order: with 12 names and a
                    // limit of 10, the first 2 are skipped. ToList copies the kept entries before
                    // Clear, because Skip is lazy and would otherwise read the emptied collection.
                    List<KeyValuePair<string, string>> kept = this.settings.CollectionNames.Skip<KeyValuePair<string, string>>(count - maxNames).ToList<KeyValuePair<string, string>>();
                    this.settings.CollectionNames.Clear();
                    kept.ForEach(new Action<KeyValuePair<string, string>>(this.AddCollectionName));
                }
            }
            catch
            {
                throw;
            }
        }

        private void AddCollectionName(KeyValuePair<string, string> pair)
        {
            try
            {
                this.settings.CollectionNames.Add(pair.Key, pair.Value);
            }
            catch
            {
                throw;
            }
        }
    }
}
