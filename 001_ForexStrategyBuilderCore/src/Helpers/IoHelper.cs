/*
 * Wraps file, directory, process, XML and zip operations behind one interface, so callers can be
 * tested without touching the disk. Many methods catch every exception, write it to the console
 * and return a default such as an empty string or an empty array, while others let exceptions
 * reach the caller. CacheDataFile and LoadCachedDataFile share a binary layout and must stay in
 * step. Zip extraction checks each entry's target path against the destination folder before
 * writing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO.Compression;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;


namespace ForexStrategyBuilder.Core.Helpers
{
    public class IoHelper : IIoHelper
    {
        #region Invalid Chars
        /// <summary>
        /// Quotes, angle brackets, pipe, semicolon and the control characters 0x00 to 0x1F are all
        /// listed, and every one is replaced with an underscore by NormalizeFileName.
        /// </summary>
        private readonly char[] invalidChars = new[]
        {
            '\"', '<', '>', '|', ';', '\0', '\x1', '\x2', '\x3', '\x4',
            '\x5', '\x6', '\a', '\b', '\t', '\n', '\v', '\f', '\r', '\x000E',
            '\x000F', '\x0010', '\x0011', '\x0012', '\x0013', '\x0014', '\x0015',
            '\x0016', '\x0017', '\x0018', '\x0019', '\x001A', '\x001B', '\x001C',
            '\x001D', '\x001E', '\x001F'
        };
        #endregion

        #region IIoHelper Memebers

        /// <summary>
        /// Whether the name holds one of the characters that NormalizeFileName replaces.
        /// </summary>
        public bool IsContainsBadChar(string input)
        {
            return input.IndexOfAny(invalidChars) >= 0;
        }

        /// <summary>
        /// Replaces each listed character in turn, e.g. "a&lt;b&gt;|c.txt" becomes "a_b__c.txt";
        /// other characters, including path separators, are kept.
        /// </summary>
        public string NormalizeFileName(string input)
        {
            return invalidChars.Aggregate(input, (string current, char invalidChar) => current.Replace(invalidChar, '_'));
        }

        public void WriteTextFile(string path, string content)
        {
            File.WriteAllText(path, content);
        }

        public string ReadTextFile(string path)
        {
            return File.ReadAllText(path);
        }

        public bool DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public FileInfo FileInfo(string path)
        {
            return new FileInfo(path);
        }

        public void SaveXmlDocument(string path, XmlDocument document)
        {
            document.Save(path);
        }

        public XmlDocument LoadXmlDocument(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document;
        }

        /// <summary>
        /// Layout: an Int32 bar count, then for each bar the time as a ToBinary Int64, open, high,
        /// low, close, and volume. Any change here must be matched in LoadCachedDataFile.
        /// </summary>
        public void CacheDataFile(IDataSet dataSet, string filePath)
        {
            // FileMode.Create overwrites an existing cache file, so a shorter data set leaves no
            // trailing old bytes.
            using (var f = new FileStream(filePath, FileMode.Create))
            using (var wrt = new BinaryWriter(f))
            {
                wrt.Write(dataSet.Bars);
                for (int i = 0; i < dataSet.Bars; i++)
                {
                    // ToBinary keeps the DateTimeKind, so FromBinary restores local or UTC times
                    // as they were.
                    wrt.Write(dataSet.Time[i].ToBinary());
                    wrt.Write(dataSet.Open[i]);
                    wrt.Write(dataSet.High[i]);
                    wrt.Write(dataSet.Low[i]);
                    wrt.Write(dataSet.Close[i]);
                    wrt.Write(dataSet.Volume[i]);
                }
            }
        }

        /// <summary>
        /// The symbol and period come from dataId, not from the file, so loading a cache with the
        /// wrong DataId attaches it to the wrong instrument.
        /// </summary>
        public IDataSet LoadCachedDataFile(DataId dataId, string filePath)
        {
            using (var f = new FileStream(filePath, FileMode.Open))
            using (var reader = new BinaryReader(f))
            {
                int bars = reader.ReadInt32();
                var dataSet = new DataSet(dataId.Symbol, dataId.Period, bars) { DataId = dataId };
                for (int i = 0; i < bars; i++)
                {
                    dataSet.Time[i] = DateTime.FromBinary(reader.ReadInt64());
                    dataSet.Open[i] = reader.ReadDouble();
                    dataSet.High[i] = reader.ReadDouble();
                    dataSet.Low[i] = reader.ReadDouble();
                    dataSet.Close[i] = reader.ReadDouble();
                    // Volume is read as an Int32, so the value written for it must take exactly
                    // four bytes, or every bar after the first is misread.
                    dataSet.Volume[i] = reader.ReadInt32();
                }
                return dataSet;
            }
        }

        /// <summary>
        /// Deletes every file matching the pattern in the top folder only. A failure on one file
        /// stops the loop, and files already deleted stay deleted.
        /// </summary>
        public void DeleteFile(string dirPath, string searchPattern)
        {
            try
            {
                string[] files = Directory.GetFiles(dirPath, searchPattern);
                foreach (string file in files)
                    File.Delete(file);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        public void DeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        public string DesktopDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }

        public string ProgramFilesFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }

        public string[] DirectoryGetFiles(string path)
        {
            return Directory.GetFiles(path);
        }

        public string[] DirectoryGetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern);
        }

        public string GetExtension(string filePath)
        {
            string str = string.Empty;
            try
            {
                str = Path.GetExtension(filePath);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            return str;
        }

        /// <summary>
        /// The working directory is the folder that holds the executable, so relative paths inside
        /// the started program resolve there.
        /// </summary>
        public void RunFile(string path, string arguments)
        {
            try
            {
                var startInfo = new ProcessStartInfo
                {
                    FileName = path,
                    Arguments = arguments,
                    WorkingDirectory = Path.GetDirectoryName(path)
                };
                var process = new Process { StartInfo = startInfo };
                process.Start();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// The window flag goes straight to CreateNoWindow, so true asks for no console window.
        /// </summary>
        public void RunFile(string path, string dir, bool window, string arguments)
        {
            try
            {
                var startInfo = new ProcessStartInfo
                {
                    FileName = path,
                    Arguments = arguments,
                    WorkingDirectory = dir,
                    CreateNoWindow = window
                };
                var process = new Process { StartInfo = startInfo };
                process.Start();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        public XDocument LoadXDocument(string path)
        {
            return XDocument.Load(path);
        }

        public void SaveXDocument(string path, XDocument doc)
        {
            doc.Save(path);
        }

        #region Compression and Zip

        /// <summary>
        /// True only if every entry passes the path check and extracts. All stops at the first
        /// failure, and entries extracted before it stay on disk.
        /// </summary>
        public bool ExtractFile(string filePath, string dir)
        {
            var fileStorer = ZipStorer.Open(filePath, FileAccess.Read);
            var zipFileEntries = fileStorer.ReadCentralDir();
            bool result = zipFileEntries.All(zipFileEntry =>
            {
                string targetPath = Path.Combine(dir, zipFileEntry.FilenameInZip);
                // An entry name with ".." segments or an absolute path could resolve outside dir,
                // so the target is checked before anything is written.
                return IsPathInsideDirectory(dir, targetPath) && fileStorer.ExtractFile(zipFileEntry, targetPath);
            });
            fileStorer.Close();
            return result;
        }

        private static bool IsPathInsideDirectory(string dir, string path)
        {
            // An empty dir means the current directory. The trailing separator stops a sibling
            // such as "C:\data2\x" from matching the base "C:\data".
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "." : dir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case, as file paths on Windows do.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        public string AppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        public void CreateDirectory(string dirPath)
        {
            try
            {
                Directory.CreateDirectory(dirPath);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return;
            }
        }

        public string PathCombine(string path1, string path2)
        {
            try
            {
                return Path.Combine(path1, path2);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return string.Empty;
            }
        }

        public void ProcessStart(string process)
        {
            try
            {
                Process.Start(process);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return;
            }
        }

        /// <summary>
        /// Opening for read and write with FileShare.None fails whenever another handle is open. A
        /// missing file also reports true, since FileNotFoundException is an IOException. Other
        /// exceptions, such as denied access, are not caught.
        /// </summary>
        public bool IsFileLocked(string filePath)
        {
            FileStream fileStream = null;
            try
            {
                fileStream = File.Open(
                    filePath,
                    FileMode.Open,
                    FileAccess.ReadWrite,
                    FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                fileStream?.Close();
            }

            return false;
        }

        public void OpenFolder(string path)
        {
            try
            {
                Process.Start(path);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return;
            }
        }

        /// <summary>
        /// The file name is the symbol followed by the period's integer value, e.g. symbol EURUSD
        /// with period value 60 gives "EURUSD60.csv", and an existing file is overwritten.
        /// </summary>
        public string ExportCsvDataFile(IDataSet dataSet, string dataDirectory)
        {
            string fileName = string.Format("{0}{1}.csv", dataSet.Symbol, (int)dataSet.Period);
            string path = Path.Combine(dataDirectory, fileName);
            WriteTextFile(path, dataSet.ToCsvString());
            return path;
        }

        public string[] GetDirectories(string source)
        {
            try
            {
                return Directory.GetDirectories(source);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return new string[0];
            }
        }

        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetDirectories(path, searchPattern, searchOption);
        }

        /// <summary>
        /// Path.GetTempFileName also creates an empty file at the returned path, so the caller owns
        /// its deletion.
        /// </summary>
        public string GetTempFileName()
        {
            try
            {
                return Path.GetTempFileName();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// The folder of the entry assembly is returned, not the current working directory.
        /// </summary>
        public string GetParentDir()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
        }

        public void DeleteDir(string path)
        {
            try
            {
                var dir = new DirectoryInfo(path);
                // The recursive delete removes all contents, and failures are only written to the
                // console.
                dir.Delete(true); // works also on non-empty folders
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return;
            }
        }

        #endregion
    }
}
