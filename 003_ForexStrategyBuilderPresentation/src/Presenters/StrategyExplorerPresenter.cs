/*
 * Keeps a folder-browsing view in step with the strategy folder stored in settings and with the
 * active strategy. Each navigation action writes a folder into
 * settings.ExplorerPageStrategyFolder, UpdateFolderContent re-reads the subfolders and .xml files
 * there, and the file watcher is restarted on that folder so that created, deleted or renamed
 * entries refresh the listing. SetView must run before any member that refreshes or selects,
 * because those use the view it stores. View_Closing stops the watcher and detaches the handlers
 * that SetView attached. The highlighted item follows the active strategy by its file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class StrategyExplorerPresenter : IStrategyExplorerPresenter
    {
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly IEventAggregator eventAggregator;
        private readonly IIoHelper ioHelper;
        private readonly ISettings settings;
        private readonly IStrategyHolder strategyHolder;
        private readonly IFileSystemWatcherService watcherService;
        /// <summary>
        /// Set only by SetView. UpdateFolderContent and SelectStrategy dereference it, so they
        /// throw a null reference if they are reached before SetView.
        /// </summary>
        private IStrategyExplorerPage explorerPage;

        public StrategyExplorerPresenter(IStrategyHolder strategyHolder, IEventAggregator eventAggregator,
                                         IDirStructure dirStructure, ISettings settings, IDialogService dialogService,
                                         IIoHelper ioHelper, IFileSystemWatcherService watcherService)
        {
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (settings == null)
                throw new ArgumentNullException("settings");

            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            if (watcherService == null)
                throw new ArgumentNullException("watcherService");

            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            this.dirStructure = dirStructure;
            this.settings = settings;
            this.dialogService = dialogService;
            this.ioHelper = ioHelper;
            this.watcherService = watcherService;
        }

        #region IStrategyExplorerPresenter Members

        public void SetView(IStrategyExplorerPage strategyExplorerPage)
        {
            if (strategyExplorerPage == null)
                throw new ArgumentNullException("strategyExplorerPage");

            explorerPage = strategyExplorerPage;

            // The folder is listed before the watcher starts, because UpdateFolderContent may
            // replace an empty or missing folder setting with the home strategies folder, and the
            // watcher below should use that corrected value.
            UpdateFolderContent();

            strategyHolder.ActiveStrategyNameChanged += OnActiveStrategyNameChanged;
            strategyHolder.StrategyRemoved += OnStrategyRemoved;
            // The "*" filter covers every entry, not only .xml files, so creating or deleting a
            // subfolder also refreshes the listing.
            watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
            watcherService.FileFolderChanged += OnFileFolderChanged;
            watcherService.FileFolderRenamed += OnFileFolderRenamed;
        }

        /// <summary>
        /// Reverses the subscriptions made in SetView so the closed view no longer receives
        /// strategy or file-system events.
        /// </summary>
        public void View_Closing()
        {
            watcherService.StopWatcher();
            strategyHolder.ActiveStrategyNameChanged -= OnActiveStrategyNameChanged;
            strategyHolder.StrategyRemoved -= OnStrategyRemoved;
            watcherService.FileFolderChanged -= OnFileFolderChanged;
            watcherService.FileFolderRenamed -= OnFileFolderRenamed;
        }

        public void BrowseFolderClicked()
        {
            string folder = settings.ExplorerPageStrategyFolder;
            // An empty setting is seeded with the home strategies folder so the dialog has a
            // starting point.
            if (string.IsNullOrEmpty(folder))
            {
                folder = dirStructure.PathStrategies;
                settings.ExplorerPageStrategyFolder = folder;
            }
            string selectedFolder = dialogService.FolderBrowserDialog(folder);
            // The dialog result is stored as returned. If it is empty or not an existing
            // directory, UpdateFolderContent falls back to the home folder.
            settings.ExplorerPageStrategyFolder = selectedFolder;
            UpdateFolderContent();
            watcherService.StopWatcher();
            watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
        }

        public void RefreshClicked()
        {
            UpdateFolderContent();
            string strategyName = strategyHolder.ActiveStrategyName;
            SelectStrategy(strategyName);
        }

        public void SyncClicked()
        {
            string strategyName = strategyHolder.ActiveStrategyName;
            if (string.IsNullOrEmpty(strategyName))
                return;
            // The folder comes from the active strategy's file path; for example, a path ending in
            // "Trend\MyStrategy.xml" gives the folder that ends in "Trend".
            string folder = Path.GetDirectoryName(strategyHolder.StrategyPath(strategyName));
            // This is an ordinal string comparison, so the same folder written with different case
            // reloads needlessly. Selection happens in either case.
            if (settings.ExplorerPageStrategyFolder != folder)
            {
                settings.ExplorerPageStrategyFolder = folder;
                UpdateFolderContent();
                watcherService.StopWatcher();
                watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
            }
            SelectStrategy(strategyName);
        }

        public void FolderUpClicked()
        {
            try
            {
                // Directory.GetParent returns null at a drive root, so FullName throws there. The
                // catch then keeps the current folder, and the code still reselects and restarts
                // the watcher.
                string parentFolder = Directory.GetParent(settings.ExplorerPageStrategyFolder).FullName;
                settings.ExplorerPageStrategyFolder = parentFolder;
                UpdateFolderContent();
            } catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
            string strategyName = strategyHolder.ActiveStrategyName;
            SelectStrategy(strategyName);
            watcherService.StopWatcher();
            watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
        }

        public void GoHomeClicked()
        {
            string homeFolder = dirStructure.PathStrategies;
            settings.ExplorerPageStrategyFolder = homeFolder;
            UpdateFolderContent();
            string strategyName = strategyHolder.ActiveStrategyName;
            SelectStrategy(strategyName);
            watcherService.StopWatcher();
            watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
        }

        public void OpenFolderClicked()
        {
            ioHelper.OpenFolder(settings.ExplorerPageStrategyFolder);
        }

        /// <summary>
        /// Items are names relative to the current folder. Each .xml item raises a load request and
        /// the loop continues. The first other item is treated as a subfolder: the view moves into
        /// it and the loop stops. For example, the selection {"a.xml", "Sub", "b.xml"} loads a.xml,
        /// opens Sub, and never loads b.xml.
        /// </summary>
        public void ListView_Action(IEnumerable<string> selectedItems)
        {
            foreach (string item in selectedItems)
            {
                string path = Path.Combine(settings.ExplorerPageStrategyFolder, item);
                // The extension check ignores case, so "A.XML" also counts as a strategy file.
                if (item.ToLower().EndsWith(".xml"))
                {
                    eventAggregator.OnLoadStrategyClicked(path);
                    continue;
                }
                // Entering a folder changes the base path used by Path.Combine, which is why the
                // loop must stop after this step.
                settings.ExplorerPageStrategyFolder = path;
                UpdateFolderContent();
                watcherService.StopWatcher();
                watcherService.StartWatcher(settings.ExplorerPageStrategyFolder, "*");
                break;
            }
            // Reselects after any loads or navigation so the active strategy stays highlighted
            // when its file is in the new listing.
            string strategyName = strategyHolder.ActiveStrategyName;
            SelectStrategy(strategyName);
        }

        #endregion IStrategyExplorerPresenter Members

        #region Private Methods

        private void OnFileFolderRenamed(object sender, RenamedEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Renamed)
                UpdateFolderContent();
        }

        private void OnFileFolderChanged(object sender, FileSystemEventArgs e)
        {
            // Changed events, such as content edits, are ignored because they do not change the
            // list of names.
            if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Deleted)
                UpdateFolderContent();
        }

        private void UpdateFolderContent()
        {
            explorerPage.ResetStrategyIcons();
            string folder = settings.ExplorerPageStrategyFolder;
            // A missing folder, for example one deleted while it was shown, falls back to
            // dirStructure.PathStrategies. The fallback is written back to settings so that later
            // watcher restarts use it.
            if (string.IsNullOrEmpty(folder) || !ioHelper.DirectoryExists(folder))
            {
                folder = dirStructure.PathStrategies;
                settings.ExplorerPageStrategyFolder = folder;
            }
            // Full paths are reduced to bare names. ListView_Action later rebuilds full paths by
            // combining these names with the folder setting.
            string[] directories = ioHelper.GetDirectories(folder).ToList().Select(Path.GetFileName).ToArray();
            string[] strategies = ioHelper.DirectoryGetFiles(folder, "*.xml").ToList().Select(Path.GetFileName).ToArray();
            explorerPage.SetDirectories(directories);
            explorerPage.SetStrategies(strategies);
        }

        private void OnActiveStrategyNameChanged(object sender, StrategyChangedEventArgs e)
        {
            string strategyName = e.StrategyName;
            SelectStrategy(strategyName);
        }

        /// <summary>
        /// A null or empty name clears the selection. Otherwise the item matching the file name of
        /// the strategy's path is selected; for example, a path ending in "MyStrategy.xml" selects
        /// "MyStrategy.xml".
        /// </summary>
        private void SelectStrategy(string strategyName)
        {
            if (string.IsNullOrEmpty(strategyName))
            {
                explorerPage.SelectItem(string.Empty);
                return;
            }
            string fileName = Path.GetFileName(strategyHolder.StrategyPath(strategyName));
            explorerPage.SelectItem(fileName);
        }

        private void OnStrategyRemoved(object sender, StrategyChangedEventArgs e)
        {
            // The selection is cleared only when no strategies remain, so removing one of several
            // leaves the highlight unchanged.
            if (strategyHolder.StrategyNames.Length == 0)
                explorerPage.SelectItem(string.Empty);
        }

        #endregion Private Methods
    }
}
