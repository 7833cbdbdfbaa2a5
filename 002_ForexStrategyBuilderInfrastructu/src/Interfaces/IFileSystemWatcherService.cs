/*
 * Declares a folder watcher: StartWatcher takes a folder and a file filter, StopWatcher takes
 * nothing, and changes and renames arrive as System.IO event args.
 */
using System;
using System.IO;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IFileSystemWatcherService
    {
        void StartWatcher(string folder, string filter);
        void StopWatcher();

        event EventHandler<FileSystemEventArgs> FileFolderChanged;
        event EventHandler<RenamedEventArgs> FileFolderRenamed;
    }
}
