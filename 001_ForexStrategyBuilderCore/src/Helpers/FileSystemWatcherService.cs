/*
 * Watches one folder for file and directory changes and republishes them as its own two events,
 * with itself as the sender. StartWatcher builds a FileSystemWatcher and routes its Created,
 * Changed and Deleted events to FileFolderChanged and its Renamed event to FileFolderRenamed.
 * StopWatcher turns off raising, unhooks those same handlers and disposes the watcher held in the
 * single watcher field.
 */
namespace ForexStrategyBuilder.Core.Helpers
{
    using System;
    using System.IO;
    using ForexStrategyBuilder.Infrastructure.Interfaces;

    public class FileSystemWatcherService : IFileSystemWatcherService
    {
        private FileSystemWatcher watcher;

        public event EventHandler<FileSystemEventArgs> FileFolderChanged;

        public event EventHandler<RenamedEventArgs> FileFolderRenamed;

        public void StartWatcher(string folder, string filter)
        {
            try
            {
                // Only the given folder is watched, not its subfolders, and the last-write and
                // last-access flags make content and access updates arrive as Changed.
                this.watcher = new FileSystemWatcher
                {
                    Path = folder,
                    Filter = filter,
                    IncludeSubdirectories = false,
                    NotifyFilter = (NotifyFilters.FileName | NotifyFilters.DirectoryName) | (NotifyFilters.LastWrite | NotifyFilters.LastAccess)
                };
                this.watcher.Created += this.OnWatcherChanged;
                this.watcher.Changed += this.OnWatcherChanged;
                this.watcher.Deleted += this.OnWatcherChanged;
                this.watcher.Renamed += this.OnWatcherRenamed;
                // Events start only once this is set, so every handler is attached before any
                // notification can arrive.
                this.watcher.EnableRaisingEvents = true;
            }
            catch
            {
                throw;
            }
        }

        public void StopWatcher()
        {
            try
            {
                if (this.watcher != null)
                {
                    // Raising is switched off first, so the watcher stops reporting before its
                    // handlers are removed and it is disposed.
                    this.watcher.EnableRaisingEvents = false;
                    this.watcher.Created -= this.OnWatcherChanged;
                    this.watcher.Changed -= this.OnWatcherChanged;
                    this.watcher.Deleted -= this.OnWatcherChanged;
                    this.watcher.Renamed -= this.OnWatcherRenamed;
                    this.watcher.Dispose();
                }
            }
            catch
            {
                throw;
            }
        }

        private void OnWatcherChanged(object sender, FileSystemEventArgs e)
        {
            EventHandler<FileSystemEventArgs> eventHandler;
            try
            {
                // The delegate is copied to a local before the null check, so an unsubscribe on
                // another thread between the check and the call cannot leave a null to invoke.
                eventHandler = this.FileFolderChanged;
                if (eventHandler != null)
                {
                    eventHandler(this, e);
                }
            }
            catch
            {
                throw;
            }
        }

        private void OnWatcherRenamed(object sender, RenamedEventArgs e)
        {
            EventHandler<RenamedEventArgs> eventHandler;
            try
            {
                eventHandler = this.FileFolderRenamed;
                if (eventHandler != null)
                {
                    eventHandler(this, e);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
