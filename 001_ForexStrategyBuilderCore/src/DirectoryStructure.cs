using System;
using System.Collections.Generic;
using System.IO;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.RedLine;
using Microsoft.Win32;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Holds the structure of the user directories. 
    /// </summary>
    public class DirectoryStructure : IDirStructure
    {
        public DirectoryStructure()
        {
            InitialiseDirectories();
        }

        //--------------------------------------------
        // Properties

        /// <summary>
        /// Path to the settings file, \System\Settings.json
        /// </summary>
        public string PathSettingsFile { get; private set; }

        /// <summary>
        /// Path to the loadable indicators, \Code
        /// </summary>
        public string PathCode { get; private set; }

        /// <summary>
        /// Path to the quote data files, \Data
        /// </summary>
        public string PathData { get; private set; }

        /// <summary>
        /// Path to the quote cache files, \Data\Data Cache
        /// </summary>
        public string PathDataCache { get; private set; }

        /// <summary>
        /// Path to XML indicator definition files, \Indicators
        /// </summary>
        public string PathIndicators { get; private set; }

        /// <summary>
        /// Path to the C# collections of indicators, \Libraries
        /// </summary>
        public string PathLibraries { get; private set; }

        /// <summary>
        /// Path to the Log files, \Logs
        /// </summary>
        public string PathLogFiles { get; private set; }

        /// <summary>
        /// Path to the System directory, \System
        /// </summary>
        public string PathSystem { get; private set; }

        /// <summary>
        /// Path to the exported strategies, \Strategies
        /// </summary>
        public string PathStrategies { get; private set; }

        /// <summary>
        /// Path to the user files directory, containing all the above
        /// </summary>
        public string PathUserFiles { get; private set; }

        public string PathLangFiles { get; private set; }

        /// <summary>
        /// Deploys the default user file structure. 
        /// </summary>
        public void DeployDirectories()
        {
            try
            {
                // The root is created first so that the subfolders, including the nested Data
                // Cache and System\Languages, have a parent.
                CreateDirectory(PathUserFiles);

                var paths = new List<string>
                                {
                                    PathCode,
                                    PathData,
                                    PathDataCache,
                                    PathIndicators,
                                    PathLibraries,
                                    PathLogFiles,
                                    PathSystem,
                                    PathStrategies,
                                    PathLangFiles
                                };
                // Every path must already be set by InitialiseDirectories in the constructor.
                // CreateDirectory itself would make any missing parents.
                paths.ForEach(CreateDirectory);
            }
            catch
            {
                throw;
            }
        }

        private void InitialiseDirectories()
        {
            try
            {
                // 1st Priority: Current Executable Directory
                var uri = new Uri(Path.Combine(Environment.CurrentDirectory, @"..\..\User Files"));
                // LocalPath gives the unescaped file system path, keeping the server part of a
                // network share.
                string defaultPath = Path.GetFullPath(uri.LocalPath);

                // 2nd Priority: Registry
                string registryPath = string.Empty;
                // The key is opened read-only and never disposed. A missing key leaves
                // registryPath empty.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(Configuration.RegistryBaseKey, false);
                if (rk != null)
                    registryPath = rk.GetValue("UserFilesPath")?.ToString() ?? string.Empty;

                // The folder two levels above the working directory wins whenever it exists. The
                // registry path is used only when it is missing. When neither exists, the default
                // is kept so that DeployDirectories can create it.
                if (Directory.Exists(defaultPath))
                {
                    PathUserFiles = defaultPath;
                }
                else if (!(string.IsNullOrEmpty(registryPath)) && Directory.Exists(registryPath))
                {
                    PathUserFiles = registryPath;
                }
                else
                {
                    PathUserFiles = defaultPath;
                }

                // Sets the paths to the specific directories based on the new User Files path that is used
                PathCode = Path.Combine(PathUserFiles, "Code");
                PathData = Path.Combine(PathUserFiles, "Data");
                // Data Cache and Languages are nested, under Data and System respectively, unlike
                // the other folders, which sit directly under the root.
                PathDataCache = Path.Combine(PathData, "Data Cache");
                PathIndicators = Path.Combine(PathUserFiles, "Indicators");
                PathLibraries = Path.Combine(PathUserFiles, "Libraries");
                PathSystem = Path.Combine(PathUserFiles, "System");
                PathLogFiles = Path.Combine(PathUserFiles, "Logs");
                PathStrategies = Path.Combine(PathUserFiles, "Strategies");

                PathSettingsFile = Path.Combine(PathSystem, "Settings.json");
                PathLangFiles = Path.Combine(PathSystem, "Languages");
            }
            catch
            {
                throw;
            }
        }

        private void CreateDirectory(string path)
        {
            try
            {
                if (Directory.Exists(path))
                    return;

                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    // Creation failures are only written to the console, so later file access can
                    // fail on a missing folder.
                    Console.WriteLine(ex.Message);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
