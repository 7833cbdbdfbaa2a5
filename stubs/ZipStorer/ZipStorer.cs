// Stand-in for the single-file zip library that the program's IoHelper calls, which cannot be had
// here. It hands the work on to the framework's ZipArchive.
namespace System.IO.Compression
{
    using System.Collections.Generic;
    using System.Linq;

    public class ZipStorer
    {
        private readonly ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        public static ZipStorer Open(string filename, FileAccess access)
        {
            Stream stream = new FileStream(filename, FileMode.Open, access);
            return new ZipStorer(new ZipArchive(stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update));
        }

        /// <summary> The archive's entries, folders left out. </summary>
        public List<ZipFileEntry> ReadCentralDir()
        {
            return archive.Entries.Where(entry => entry.Name.Length > 0)
                          .Select(entry => new ZipFileEntry(entry)).ToList();
        }

        /// <summary> Writes the entry to the file, making its folder; false when that fails. </summary>
        public bool ExtractFile(ZipFileEntry zipFileEntry, string filename)
        {
            try
            {
                string dir = Path.GetDirectoryName(filename);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                zipFileEntry.Entry.ExtractToFile(filename, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public void Close()
        {
            archive.Dispose();
        }

        public class ZipFileEntry
        {
            internal ZipFileEntry(ZipArchiveEntry entry)
            {
                Entry = entry;
                FilenameInZip = entry.FullName;
            }

            internal ZipArchiveEntry Entry { get; private set; }
            public string FilenameInZip { get; private set; }
        }
    }
}
