/*
 * Gathers file system, XML and process operations behind one interface. These cover reading and
 * writing text and XML, checking and listing files and folders, and deleting files and folders.
 * They also cover caching and reloading data sets, exporting CSV, extracting files and starting
 * programs or folders.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIoHelper
    {
        bool IsContainsBadChar(string input);
        string NormalizeFileName(string input);
        void WriteTextFile(string path, string content);
        string ReadTextFile(string path);
        bool DirectoryExists(string directoryPath);
        bool FileExists(string path);
        FileInfo FileInfo(string path);
        void SaveXmlDocument(string path, XmlDocument document);
        XmlDocument LoadXmlDocument(string path);
        void CacheDataFile(IDataSet dataSet, string filePath);
        /// <summary>
        /// LoadCachedDataFile needs the DataId as well as the path, pairing with CacheDataFile,
        /// which writes an IDataSet to a path.
        /// </summary>
        IDataSet LoadCachedDataFile(DataId dataId, string filePath);
        /// <summary>
        /// One DeleteFile overload takes a folder and a search pattern, the other a single file
        /// path.
        /// </summary>
        void DeleteFile(string dirPath, string searchPattern);
        void DeleteFile(string filePath);
        string DesktopDirectory { get; }
        string ProgramFilesFolder { get; }
        string[] DirectoryGetFiles(string path);
        string[] DirectoryGetFiles(string path, string searchPattern);
        string GetExtension(string filePath);
        void RunFile(string path, string arguments);
        string AppDataFolder();
        void CreateDirectory(string dirPath);
        string PathCombine(string path1, string path2);
        void ProcessStart(string process);
        bool IsFileLocked(string filePath);
        void OpenFolder(string path);
        /// <summary> Writes the data set as SYMBOLPERIOD.csv into the folder and returns the file's path. </summary>
        string ExportCsvDataFile(IDataSet dataSet, string dataDirectory);
        string[] GetDirectories(string source);
        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);
        string GetTempFileName();
        string GetParentDir();
        void DeleteDir(string path);
        /// <summary>
        /// ExtractFile reports its outcome as a bool.
        /// </summary>
        bool ExtractFile(string filePath, string dir);
        /// <summary>
        /// This RunFile overload adds a folder and a window flag to the path and arguments of the
        /// shorter overload.
        /// </summary>
        void RunFile(string path, string dir, bool window, string arguments);
        XDocument LoadXDocument(string path);
    }
}
