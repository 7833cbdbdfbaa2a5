/*
 * Keeps the installed program and its companion files current in two ways: by comparing integer
 * version numbers in small text files against numbers downloaded from an update server, and by
 * treating sibling directories whose names parse as System.Version as installed program versions.
 * The directory logic relies on one layout: the program directory returned by the IO helper is
 * named after its version and sits beside other version-named directories. DeleteOlderVersions
 * removes the lower siblings, and StartUpdater launches an updater file from the shared folder
 * unless a higher sibling exists. The Expert Advisor, bridge and language updaters compare a
 * remote version file with a local one and, on a higher number, download a zip, extract it and
 * report the result. Most methods hand any exception to ExceptionManager.Publish with their locals
 * and rethrow it, but download and local-read errors are logged and turned into false or zero.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.RedLine;
    using ns0;

    /// <summary>
    ///     Helpers for Update and Upgrades
    /// </summary>
    public class UpdateHelper : IUpdateHelper
    {
        /// <summary>
        /// Every dependency is injected and checked for null in the constructor, so the methods
        /// below never test these fields again.
        /// </summary>
        private readonly IDirStructure _dirStructure;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITranslationManager _translationManager;
        private readonly IAppInfo _appInfo;
        private readonly IIoHelper _ioHelper;
        private readonly ILogger _logger;
        private readonly ISettings _settings;
        private readonly IWebService _webService;

        public UpdateHelper(ISettings settings, IIoHelper ioHelper, IDirStructure dirStructure, IWebService webService, 
            ILogger logger, IEventAggregator eventAggregator, ITranslationManager tm, IAppInfo appInfo)
        {
            // Each guard throws ArgumentNullException carrying the parameter's own name, so a
            // missing registration fails at construction and not on first use.
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (webService == null)
                throw new ArgumentNullException("webService");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (eventAggregator == null) 
                throw new ArgumentNullException("eventAggregator");
            if (tm == null) 
                throw new ArgumentNullException("tm");
            if (appInfo == null)
                throw new ArgumentNullException("appInfo");

            _settings = settings;
            _ioHelper = ioHelper;
            _dirStructure = dirStructure;
            _webService = webService;
            _logger = logger;
            _eventAggregator = eventAggregator;
            _translationManager = tm;
            _appInfo = appInfo;
        }

        /// <summary>
        ///     The update server: the UpdateUrl setting, or the program's own address when it is unset.
        /// </summary>
        private string UpdateServer
        {
            // A null UpdateUrl falls back to the built-in server, but an empty string is kept,
            // which leaves relative paths such as "/updates/MQL.zip".
            get { return _settings.UpdateUrl ?? "https://updates.example"; }
        }

        /// <summary>
        ///     Deletes the older versions of the program.
        /// </summary>
        public void DeleteOlderVersions()
        {
            // These locals are declared outside the try so that the catch block can pass whatever
            // values were reached to ExceptionManager.Publish.
            var parrentDir = String.Empty;
            IEnumerable<string> dirs = null;
            string[] array = null;

            try
            {
                parrentDir = _ioHelper.GetParentDir();

                // A null result covers every case where nothing can be judged: a root directory, a
                // name that is not a version, a missing parent, or no older siblings.
                dirs = GetOlderVersionDirs(parrentDir);
                if (dirs == null)
                    return;

                array = dirs as string[] ?? dirs.ToArray();

                if (array.Length == 0)
                    return;

                // Deletions run in order, and because DeleteDirectory rethrows, the first
                // directory that cannot be removed stops the rest.
                array.ToList().ForEach(DeleteDirectory);
            }
            catch (Exception ex)
            {
                // The exception is published together with the paths found so far and is then
                // rethrown to the caller.
                ExceptionManager.Publish(ex, this, parrentDir, dirs, array);
                throw;
            }
        }

        /// <summary>
        ///     Calls updater.
        /// </summary>
        public void StartUpdater()
        {
            var dirFolderPath = String.Empty;
            var updaterPath = String.Empty;

            try
            {
                // A sibling directory with a higher version means a newer build is already
                // installed, so the updater is not launched from this older copy.
                if (IsNewerVersionInstalled())
                    return;

                if (!_settings.IsInstallUpdatesAutomatically)
                    return;

                // This step moves up one level from the version directory to the folder that holds
                // all the version directories, which is where the updater file is expected to be.
                dirFolderPath = Path.GetDirectoryName(_ioHelper.GetParentDir());
                if (dirFolderPath == null) 
                    return;

                updaterPath = Path.Combine(dirFolderPath, Configuration.UpdaterFile);

                // A missing updater file is skipped silently. The running program's version is
                // passed as the updater's argument.
                if (_ioHelper.FileExists(updaterPath))
                    _ioHelper.RunFile(updaterPath, _appInfo.ProgramVersion);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dirFolderPath, updaterPath);
                throw;
            }
        }

        /// <summary>
        ///     Starts Expert Advisor source updater.
        /// </summary>
        public void StartMTFilesUpdater()
        {
            var expertVersionPath = String.Empty;
            var bridgeVersionPath = String.Empty;

            try
            {
                // Both companion checks are skipped when automatic updates are switched off.
                if (!_settings.IsInstallUpdatesAutomatically)
                    return;

                // The Expert Advisor and the bridge are versioned independently, so either one,
                // both or neither may be downloaded in one call.
                expertVersionPath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files", "MQL", "Expert_version.txt");
                if (IsNewVersionAvailable(expertVersionPath, UpdateServer + "/updates/Expert_version.txt"))
                    DownloadExpertAdvisorFiles();

                // The bridge check runs even when the Expert Advisor download failed, because
                // DownloadAndExtract reports failure as false rather than throwing.
                bridgeVersionPath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files", "Bridge_version.txt");
                if (IsNewVersionAvailable(bridgeVersionPath, UpdateServer + "/updates/Bridge_version.txt"))
                    DownloadBridgeFiles();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, expertVersionPath, bridgeVersionPath);
                throw;
            }
        }

        /// <summary>
        /// Starts Languages updater.
        /// </summary>
        public void StartLanguageUpdater()
        {
            var languagesVersionPath = String.Empty;

            try
            {
                if (!_settings.IsInstallUpdatesAutomatically)
                    return;

                // The local language version file sits in the same folder the language archive
                // extracts into, under PathSystem.
                languagesVersionPath = Path.Combine(_dirStructure.PathSystem, "Languages", "Languages_version.txt");

                if (IsNewVersionAvailable(languagesVersionPath, UpdateServer + "/updates/Languages_version.txt"))
                    DownloadLanguageFiles();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, languagesVersionPath);
                throw;
            }
        }

        /// <summary>
        /// Downloads the files for the new languages.
        /// </summary>
        private void DownloadLanguageFiles()
        {
            var zipFilePath = String.Empty;
            var extractDirPath = String.Empty;

            try
            {
                // The zip is saved beside the extraction target, and DownloadAndExtract deletes it
                // only after a successful extraction.
                zipFilePath = Path.Combine(_dirStructure.PathSystem, "Languages.zip");
                extractDirPath = _dirStructure.PathSystem;

                if (!DownloadAndExtract(UpdateServer + "/updates/Languages.zip", zipFilePath, extractDirPath))
                    return;

                // A failed download returns earlier, so the user is told about new languages and
                // the aggregator gets its message only when extraction succeeded.
                _logger.LogInfo(_translationManager.T("General", "New languages are downloaded. You can change the language from VIEW menu."));
                _eventAggregator.PostMessage("Language files updated.");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, zipFilePath, extractDirPath);
                throw;
            }
        }

        /// <summary>
        ///     Downloads the updated version of the expert advisor source.
        /// </summary>
        private void DownloadExpertAdvisorFiles()
        {
            var zipFilePath = String.Empty;
            var extractDirPath = String.Empty;
            WarningMessageEventArgs e = null;

            try
            {
                // The archive is extracted into "MT4 Files" itself, so it is expected to bring its
                // own "MQL" folder, which holds the Expert_version.txt read by
                // StartMTFilesUpdater.
                zipFilePath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files", "MQL.zip");
                extractDirPath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files");

                if (!DownloadAndExtract(UpdateServer + "/updates/MQL.zip", zipFilePath, extractDirPath))
                    return;

                e = new WarningMessageEventArgs(
                    _translationManager.T("General", "Expert Advisor"),
                    _translationManager.T("General",
                                            "The local Expert Advisor source files were updated successfully."),
                    WarningType.MessageBox);
                // A release-notes link is attached to the message box through LinkText and the
                // "blog" tag. The log entry afterwards repeats the message text.
                e.LinkText = _translationManager.T("General", "Release Notes");
                e.LinkTag = "blog";
                _eventAggregator.OnWarningMessageSend(e);
                _logger.LogInfo(_translationManager.T("General",
                                            "The local Expert Advisor source files were updated successfully."));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, zipFilePath, extractDirPath, e);
                throw;
            }
        }

        /// <summary>
        /// Downloads the updated version of the FSB-MT4 Bridge.
        /// </summary>
        private void DownloadBridgeFiles()
        {
            var zipFilePath = String.Empty;
            var extractDirPath = String.Empty;
            WarningMessageEventArgs e = null;

            try
            {
                // The bridge uses the same download-and-extract pattern as the Expert Advisor,
                // targeting the same "MT4 Files" folder.
                zipFilePath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files", "Bridge.zip");
                extractDirPath = Path.Combine(_dirStructure.PathUserFiles, "MT4 Files");

                if (!DownloadAndExtract(UpdateServer + "/updates/Bridge.zip", zipFilePath, extractDirPath))
                    return;

                e = new WarningMessageEventArgs(
                    "FSB-MT4 Bridge",
                    _translationManager.T("General",
                                            "The FSB-MT4 Bridge files were updated successfully."),
                    WarningType.MessageBox);
                e.LinkText = _translationManager.T("General", "Release Notes");
                e.LinkTag = "blog";
                _eventAggregator.OnWarningMessageSend(e);

                // After extraction the bridge installer from the archive is started with no
                // arguments. The success message is posted before the installer is started.
                _ioHelper.RunFile(Path.Combine(extractDirPath, "Bridge Installer.exe"), string.Empty);

                _logger.LogInfo(_translationManager.T("General",
                                            "The FSB-MT4 Bridge files were updated successfully."));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, zipFilePath, extractDirPath, e);
                throw;
            }
        }

        /// <summary>
        ///     Downloads an archive and extracts it into the target directory.
        /// </summary>
        private bool DownloadAndExtract(string newFileURL, string newFileName, string extractDirPath)
        {
            // The outer try only catches what escapes the inner catch, such as a failure inside
            // LogError, and then publishes and rethrows it.
            OperationResult<byte[]> downloadResult = null;
            byte[] fileBytes = null;
            bool result = false;
            FileStream stream = null;
            Exception exception = null;

            try
            {
                try
                {
                    // An unsuccessful web result or an empty body both return false without
                    // touching the disk.
                    downloadResult = _webService.DownloadData(newFileURL);
                    if (!downloadResult.Success)
                    {
                        result = false;
                        return result;
                    }

                    fileBytes = downloadResult.Result;

                    if (fileBytes.Length == 0)
                    {
                        result = false;
                        return result;
                    }

                    // FileMode.Create truncates any leftover archive from an earlier attempt, so
                    // stale bytes never trail the new content.
                    using (stream = new FileStream(newFileName, FileMode.Create))
                    {
                        stream.Seek(0L, SeekOrigin.Begin);
                        stream.Write(fileBytes, 0, fileBytes.Length);
                        stream.Flush();
                        // The stream is flushed and closed before ExtractFile so the archive is
                        // fully on disk and no write handle is held while the helper reads it.
                        stream.Close();

                        // The archive is deleted only on success, so a file that failed to extract
                        // stays on disk and is overwritten by the next attempt.
                        bool extracted = _ioHelper.ExtractFile(newFileName, extractDirPath);
                        if (extracted == true)
                            _ioHelper.DeleteFile(newFileName);
                        result = extracted;
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    // Any download, write or extract error is logged with the target file name and
                    // turned into a false result instead of propagating.
                    exception = ex;
                    _logger.LogError("Updating file: {0} - {1}", newFileName, exception.Message);
                }

                // This line is reached only after the inner catch, because every successful path
                // returns inside the inner try.
                result = false;
                return result;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, newFileURL, newFileName, extractDirPath, downloadResult, fileBytes, result,
                    stream, exception);
                throw;
            }
        }

        /// <summary>
        /// Checks if there is a new version.
        /// </summary>
        private bool IsNewVersionAvailable(string localFilePath, string webFileUrl)
        {
            int actualVersion = 0;
            int currentVersion = 0;

            try
            {
                // Both readers report 0 when their source is missing or not an integer, so a
                // failed web check (0) can never count as newer.
                GetWebVersion(webFileUrl, out actualVersion);
                GetLocalVersion(localFilePath, out currentVersion);

                // The comparison is strictly greater. Example: web "12" with no local file gives
                // 12 > 0, so the download runs; web "12" with a local "12" does not.
                return actualVersion > currentVersion;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, localFilePath, webFileUrl, actualVersion, currentVersion);
                throw;
            }
        }

        /// <summary>
        /// Gets the actual version from the web.
        /// </summary>
        private void GetWebVersion(string webFileUrl, out int actualVersion)
        {
            OperationResult<string> getResult = null;
            int version = 0;

            // The out value is set to 0 before any work, so every early return leaves it at 0.
            actualVersion = 0;
            try
            {
                getResult = _webService.DownloadString(webFileUrl);
                if (!getResult.Success)
                    return;
                // Surrounding whitespace and newlines are trimmed first, so content such as
                // "12\r\n" still parses as 12.
                if (!int.TryParse(getResult.Result.Trim(), out version))
                    return;

                actualVersion = version;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, webFileUrl, actualVersion, getResult, version);
                throw;
            }
        }

        private void GetLocalVersion(string localFilePath, out int currentVersion)
        {
            int version = 0;
            Exception exception = null;

            // A missing, unreadable or non-numeric local file leaves this at 0, which makes any
            // positive web version count as an update.
            currentVersion = 0;
            try
            {
                try
                {
                    //File has to exist.
                    if (!_ioHelper.FileExists(localFilePath))
                        return;
                    if (!Int32.TryParse(_ioHelper.ReadTextFile(localFilePath).Trim(), out version))
                        return;

                    currentVersion = version;
                }
                catch (Exception ex)
                {
                    // Read errors are logged and swallowed, so the outer catch here is reached
                    // only if logging itself fails.
                    exception = ex;
                    _logger.LogError("Cannot load file: {0} - {1}", localFilePath, exception.Message);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, localFilePath, currentVersion, version, exception);
                throw;
            }
        }

        #region Version directories

        /// <summary>
        ///     Returns a list of the directories with older versions.
        /// </summary>
        private IEnumerable<string> GetOlderVersionDirs(string ProgramDir)
        {
            VersionDirBuilder dirBuilder = null;
            Version[] programVersion = null;
            Version programMainVersion = null;
            string[] dirs = null;
            Version[] versions = null;
            Version[] olderVersions = null;
            int i = 0;

            try
            {
                dirBuilder = new VersionDirBuilder();

                // Path.GetDirectoryName returns null for a root path, and in that case there is no
                // folder whose siblings could be compared.
                dirBuilder.parrentDir = Path.GetDirectoryName(ProgramDir);
                if (dirBuilder.parrentDir == null)
                    return null;

                // The program directory's own name must parse as exactly one version. Otherwise
                // nothing is treated as older.
                programVersion = ParseVersions(new[] { Path.GetFileName(ProgramDir) });
                if (programVersion == null)
                    return null;
                if (programVersion.Length != 1)
                    return null;
                programMainVersion = programVersion[0];

                if (!_ioHelper.DirectoryExists(dirBuilder.parrentDir))
                    return null;

                dirs = _ioHelper.GetDirectories(dirBuilder.parrentDir);
                if (dirs == null || dirs.Length == 0)
                    return null;

                // GetDirectories yields full paths, so they are reduced in place to bare names,
                // which are what Version.TryParse and GetVersionDir expect.
                for (i = 0; i < dirs.Length; i++)
                    dirs[i] = Path.GetFileName(dirs[i]);
                // Check for valid versions
                versions = ParseVersions(dirs);
                if (versions == null || versions.Length == 0)
                    return null;

                // The program's own directory is among the parsed versions but is excluded because
                // it is not strictly older.
                olderVersions = GetOlderVersions(versions, programMainVersion);
                if (olderVersions == null || olderVersions.Length == 0)
                    return null;

                // This is a deferred query: the combined paths are built when DeleteOlderVersions
                // enumerates it.
                return olderVersions.Select(dirBuilder.GetVersionDir);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, ProgramDir, dirBuilder, programVersion, programMainVersion, dirs, versions,
                    olderVersions, i);
                throw;
            }
        }

        /// <summary>
        ///     Gets a collection of valid versions.
        /// </summary>
        /// <param name="dirsversion"> Represents all names of the directories </param>
        /// <returns> The array of Versions </returns>
        private Version[] ParseVersions(IEnumerable<string> dirsversion)
        {
            List<Version> list = null;
            Version mainVersion = null;

            try
            {
                list = new List<Version>();

                foreach (string dirName in dirsversion)
                {
                    if (Version.TryParse(dirName, out mainVersion))
                        list.Add(mainVersion);
                }
                return list.ToArray();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dirsversion, list, mainVersion);
                throw;
            }
        }

        /// <summary>
        ///     Returns an array of the versions older than the current one.
        /// </summary>
        private Version[] GetOlderVersions(Version[] versions, Version currentVersion)
        {
            OlderVersionFilter olderFilter = null;

            try
            {
                olderFilter = new OlderVersionFilter();

                olderFilter.currentVersion = currentVersion;
                // With one parsed version, which is normally the program's own directory, no
                // candidate is returned, even if that single version happens to be lower.
                if (versions.Length == 0)
                    return null;
                if (versions.Length == 1)
                    return null;

                // The filter object carries the current version into the method group used by
                // Where.
                return versions.Where(olderFilter.IsOlder).ToArray();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, versions, currentVersion, olderFilter);
                throw;
            }
        }

        /// <summary>
        ///     Checks if newer versions are found.
        /// </summary>
        private bool IsNewerVersionInstalled()
        {
            NewerVersionFilter newerFilter = null;
            string ParrentDir = null;
            string parentDir = null;
            Version[] programVersion = null;
            string[] dirs = null;
            Version[] versions = null;
            int i = 0;

            try
            {
                newerFilter = new NewerVersionFilter();

                // The same layout rules as GetOlderVersionDirs apply here, but every early exit
                // answers false, so an unusual layout lets the updater run.
                ParrentDir = _ioHelper.GetParentDir();
                parentDir = Path.GetDirectoryName(ParrentDir);
                if (parentDir == null)
                    return false;

                // Gets the main version
                programVersion = ParseVersions(new[] { Path.GetFileName(ParrentDir) });
                if (programVersion == null)
                    return false;
                if (programVersion.Length != 1)
                    return false;
                // The current version must be set on the filter before the Any call below, which
                // reads it for every sibling.
                newerFilter.currentVersion = programVersion[0];

                // Checks the parent directory
                if (!_ioHelper.DirectoryExists(parentDir))
                    return false;

                // Gets the subdirectories names in the ParentDir
                dirs = _ioHelper.GetDirectories(parentDir);
                if (dirs == null || dirs.Length == 0)
                    return false;

                for (i = 0; i < dirs.Length; i++)
                    dirs[i] = Path.GetFileName(dirs[i]);
                // Check for valid versions
                versions = ParseVersions(dirs);
                if (versions == null || versions.Length == 0)
                    return false;

                return versions.Any(newerFilter.IsNewer);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, newerFilter, ParrentDir, parentDir, programVersion, dirs, versions, i);
                throw;
            }
        }

        /// <summary>
        ///     Deletes the directory with all subdirectories and files.
        /// </summary>
        private void DeleteDirectory(string dirName)
        {
            try
            {
                // Removal of the whole tree is left to the IO helper. Failures are published and
                // rethrown, which stops DeleteOlderVersions.
                _ioHelper.DeleteDir(dirName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dirName);
                throw;
            }
        }

        #endregion Version directories

        #region Nested Classes

        /// <summary>
        /// Holds the shared parent folder so that GetVersionDir can be passed as a method group to
        /// Select. The parrentDir field must be set before the first call.
        /// </summary>
        private sealed class VersionDirBuilder
        {
            public string parrentDir;
            /// <summary>
            ///     Represents the directory for the specified version
            /// </summary>
            internal string GetVersionDir(Version version)
            {
                try
                {
                    return Path.Combine(parrentDir, version.ToString());
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, version);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds the current version so that IsOlder can be passed to Where. The currentVersion
        /// field must be set before filtering.
        /// </summary>
        private sealed class OlderVersionFilter
        {
            public Version currentVersion;

            internal bool IsOlder(Version version)
            {
                try
                {
                    return version < currentVersion;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, version);
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirrors OlderVersionFilter for the Any check in IsNewerVersionInstalled. The
        /// currentVersion field must be assigned first.
        /// </summary>
        private sealed class NewerVersionFilter
        {
            public Version currentVersion;

            internal bool IsNewer(Version version)
            {
                try
                {
                    // A strict comparison, so the program's own directory never counts as newer
                    // than itself.
                    return version > currentVersion;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, version);
                    throw;
                }
            }
        }

        #endregion Nested Classes
    }
}
