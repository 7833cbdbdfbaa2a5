/*
 * Keeps the start page view in step with the settings, the recent strategies list and a folder of
 * strategy XML files. SetView must run first: it stores the view, fills the recent strategy names
 * and the option checkboxes, then scans the folder into icon DTOs and starts a file watcher whose
 * create, delete and rename events trigger a rescan. Commands from the view either raise events
 * through the aggregator or navigate through the page factory, and each command that opens a
 * strategy also closes the start page when the setting asks for it. View_Closing unhooks every
 * handler, stops the watcher and drops the view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    ///     Presenter that responds to the events that come from the view and acts upon the model, this presenter "coordinates"
    ///     the view and model objects in a separate class. The 'brain'
    /// </summary>
    public class StartPagePresenter : IStartPagePresenter
    {
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly IEventAggregator eventAggregator;
        private readonly IIoHelper ioHelper;
        private readonly ILastStrategiesManager lastStrategiesManager;
        private readonly IPageFactory pageFactory;
        private readonly ISettings settings;
        private readonly IStrategyHolder strategyHolder;
        private readonly IUtils utils;
        private readonly ITranslationManager translationManager;
        private readonly IAppInfo appInfo;
        private readonly IFileSystemWatcherService watcherService;

        /// <summary>
        /// Set by SetView and set back to null by View_Closing; the panel update helpers
        /// dereference it, so they must only run between those two calls.
        /// </summary>
        private IStartPage startPage;


        /// <summary>
        /// Any null dependency is rejected with an ArgumentNullException naming the parameter, so
        /// every field except the view is non-null once construction succeeds.
        /// </summary>
        public StartPagePresenter(ISettings settings,
            IPageFactory pageFactory,
            IEventAggregator eventAggregator,
            ILastStrategiesManager lastStrategiesManager,
            IDirStructure dirStructure,
            IIoHelper ioHelper,
            IStrategyHolder strategyHolder,
            IDialogService dialogService,
            IFileSystemWatcherService watcherService,
            IUtils utils,
            ITranslationManager translationManager,
            IAppInfo appInfo)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            if (pageFactory == null)
                throw new ArgumentNullException("pageFactory");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (lastStrategiesManager == null)
                throw new ArgumentNullException("lastStrategiesManager");

            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            if (watcherService == null)
                throw new ArgumentNullException("watcherService");

            if (utils == null)
                throw new ArgumentNullException("utils");

            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            if (appInfo == null)
                throw new ArgumentNullException("appInfo");

            this.settings = settings;
            this.pageFactory = pageFactory;
            this.eventAggregator = eventAggregator;
            this.lastStrategiesManager = lastStrategiesManager;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.strategyHolder = strategyHolder;
            this.dialogService = dialogService;
            this.watcherService = watcherService;
            this.utils = utils;
            this.translationManager = translationManager;
            this.appInfo = appInfo;
        }

        #region IPresenter Members

        public void SetView(IStartPage startPage)
        {
            if (startPage == null)
                throw new ArgumentNullException("startPage");

            this.startPage = startPage;

            // The view must already be stored above, because this helper writes straight to
            // startPage.
            UpdateLastUsedStrategyPanel();

            this.startPage.IsSaveAndRestoreLastSession = settings.SaveAndRestoreLastSession;
            this.startPage.IsCloseStartPageAtStrategyOpen = settings.CloseStartPageAtStrategyOpen;
            this.startPage.IsOpenStartPageAtStartup = settings.OpenStartPageAtStartup;

            // Subscribing after the first fill means later changes to the recent list refresh the
            // panel; View_Closing removes this handler again.
            lastStrategiesManager.LastStrategiesChanged += lastStrategiesManager_LastStrategiesChanged;
            this.startPage.SetVersion(appInfo.ProgramVersionText);
            // The scan may replace an empty or missing folder setting with the default strategies
            // folder, so the watcher started on the next line uses the folder that was actually
            // scanned.
            UpdateTemplateStrategiesPanel();
            // Only XML files are watched, which matches the "*.xml" pattern used for the scan.
            watcherService.StartWatcher(settings.StartPageStrategyFolder, "*.xml");
            watcherService.FileFolderChanged += watcherService_FileFolderChanged;
            watcherService.FileFolderRenamed += watcherService_FileFolderRenamed;
        }

        public void View_Load()
        {
        }

        public void View_Enter()
        {
        }

        public void View_Closing()
        {
            lastStrategiesManager.LastStrategiesChanged -= lastStrategiesManager_LastStrategiesChanged;
            watcherService.FileFolderChanged -= watcherService_FileFolderChanged;
            watcherService.FileFolderRenamed -= watcherService_FileFolderRenamed;
            watcherService.StopWatcher();
            // The view is cleared only after all handlers are removed, so these handlers are never
            // called while startPage is null.
            this.startPage = null;
        }

        public void CreateNewStrategy()
        {
            // The event is raised first, then the start page is closed; "Start Page" and
            // "CentralRegion" name the page and the region passed to the factory.
            eventAggregator.OnNewStrategyClicked();

            if (settings.CloseStartPageAtStrategyOpen)
                pageFactory.ClosePage("Start Page", "CentralRegion");
        }

        public void OpenStrategy()
        {
            eventAggregator.OnOpenStrategyClicked();

            if (settings.CloseStartPageAtStrategyOpen)
                pageFactory.ClosePage("Start Page", "CentralRegion");
        }

        public void GoStrategyRepo()
        {
            pageFactory.NavigateToPage("Strategies", "Repository", null);
        }

        public void OpenStrategyIndex(int index)
        {
            // The index refers to settings.LastUsedStrategies, the same list and order
            // UpdateLastUsedStrategyPanel sends to the view, so position 2 in the view is entry 2
            // here; an out-of-range index throws.
            string name = settings.LastUsedStrategies[index].StrategyName;

            // If a strategy with this name is already held, its page is brought forward instead of
            // loading the file from its stored path again.
            if (strategyHolder.IsStrategy(name))
                pageFactory.NavigateToPage(name, "CentralRegion", null);
            else
                eventAggregator.OnLoadStrategyClicked(settings.LastUsedStrategies[index].StrategyPath);

            if (settings.CloseStartPageAtStrategyOpen)
                pageFactory.ClosePage("Start Page", "CentralRegion");
        }

        public void IsSaveAndRestoreLastSession_CheckedChanged(bool isChecked)
        {
            settings.SaveAndRestoreLastSession = isChecked;
        }

        public void OpenStrategyPath(string strategyPath)
        {
            eventAggregator.OnLoadStrategyClicked(strategyPath);

            if (settings.CloseStartPageAtStrategyOpen)
                pageFactory.ClosePage("Start Page", "CentralRegion");
        }

        public void BrowseStrategyFolderClicked()
        {
            string initialDirectory = settings.StartPageStrategyFolder;
            // An empty setting is replaced by the default strategies folder, and that value is
            // saved before the dialog opens.
            if (string.IsNullOrEmpty(initialDirectory))
            {
                initialDirectory = dirStructure.PathStrategies;
                settings.StartPageStrategyFolder = initialDirectory;
            }

            string selectedFolder = dialogService.FolderBrowserDialog(initialDirectory);
            // The dialog result is stored as it comes back; if it names an empty or missing
            // folder, the scan below falls back to the default folder again.
            settings.StartPageStrategyFolder = selectedFolder;
            UpdateTemplateStrategiesPanel();
        }

        public void IsOpenStartPageAtStartup_CheckedChanged(bool isChecked)
        {
            settings.OpenStartPageAtStartup = isChecked;
        }

        public void IsCloseStatPage_CheckedChanged(bool isChecked)
        {
            settings.CloseStartPageAtStrategyOpen = isChecked;
        }

        #endregion

        #region Start page management

        private void UpdateLastUsedStrategyPanel()
        {
            // Only the names are passed to the view, and they stay in the settings order that
            // OpenStrategyIndex relies on.
            var lastUsedStrategies = new List<string>();
            foreach (StrategyMeta strategyInfo in settings.LastUsedStrategies)
                lastUsedStrategies.Add(strategyInfo.StrategyName);

            startPage.SetLastStrategies(lastUsedStrategies.ToArray());
        }

        private void UpdateTemplateStrategiesPanel()
        {
            //If the start page strategy folder is undefined or missing, set it to the default folder
            string folderPath = settings.StartPageStrategyFolder;
            // For example, if the saved folder has been deleted, the setting is rewritten to
            // dirStructure.PathStrategies and that folder is scanned.
            if (string.IsNullOrEmpty(folderPath) || !ioHelper.DirectoryExists(folderPath))
            {
                folderPath = dirStructure.PathStrategies;
                settings.StartPageStrategyFolder = folderPath;
            }
            string[] strategyPathList = ioHelper.DirectoryGetFiles(folderPath, "*.xml");

            // Populate the list
            var strategyIcons = new List<StrategyIconDto>();
            string[] fileList = strategyPathList;
            for (int i = 0; i < fileList.Length; i++)
            {
                string strategyPath = fileList[i];
                //  Load the strategy file as an XML document
                try
                {
                    // Any failure while loading or reading a file is caught below, so a file with
                    // a missing element or a bad number is left out and the other files still get
                    // icons.
                    XmlDocument xmlDocument = ioHelper.LoadXmlDocument(strategyPath);
                    //  Get the values of interest from the XML document.
                    int[] balanceData = GetValues(xmlDocument, "BalanceLine");
                    int[] equityData = GetValues(xmlDocument, "EquityLine");
                    // GetDouble reads only the first space-separated token, so "1250.5 USD" gives
                    // 1250.5; the cast to int further down truncates this to 1250, while the
                    // tooltip shows the raw text.
                    double balance = GetDouble(xmlDocument, "AccountBalance");
                    string symbol = GetString(xmlDocument, "instrumentSymbol");
                    // The element must hold an integer, which is cast to DataPeriod; the cast
                    // itself does not check that the number is a defined period.
                    var period = (DataPeriod) int.Parse(GetString(xmlDocument, "instrumentPeriod"));

                    // Each tooltip line is a translated label, a colon and the raw element text,
                    // one line per value.
                    var stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine(translationManager.T("Interface", "Profile") + ": " +
                                             GetString(xmlDocument, "profileName"));
                    stringBuilder.AppendLine(translationManager.T("Interface", "Data source") +
                                             ": " +
                                             GetString(xmlDocument, "dataSourceName"));
                    stringBuilder.AppendLine(translationManager.T("Statistics", "Chart") +
                                             ": " +
                                             symbol + " " + period);
                    stringBuilder.AppendLine(translationManager.T("Statistics", "Balance") +
                                             ": " +
                                             GetString(xmlDocument, "AccountBalance"));
                    stringBuilder.AppendLine(translationManager.T("Statistics", "Profit per day") +
                                             ": " +
                                             GetString(xmlDocument, "ProfitPerDay"));
                    stringBuilder.AppendLine(translationManager.T("Statistics", "Win/loss ratio") +
                                             ": " +
                                             GetString(xmlDocument, "WinLossRatio"));
                    //  Create a DTO for use by the view.
                    var strategyIcon = new StrategyIconDto
                    {
                        BalanceData = balanceData,
                        EquityData = equityData,
                        NetBalance = (int) balance,
                        StrategyName = Path.GetFileNameWithoutExtension(strategyPath),
                        StrategyPath = strategyPath,
                        ToolTip = stringBuilder.ToString()
                    };
                    strategyIcons.Add(strategyIcon);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            //  Tell the view to add the strategy icons to the page.
            startPage.ResetStrategyIcons();
            // The old icons are removed first, so every rescan replaces the whole set instead of
            // appending to it.
            startPage.AddStrategyIcon(strategyIcons.ToArray());
        }

        private string GetString(XmlDocument xmlDocument, string elementName)
        {
            // Only the first element with this tag is read; if there is none, the indexer yields
            // null and the resulting exception skips the file in the scan loop.
            return xmlDocument.GetElementsByTagName(elementName)[0].InnerText;
        }

        private double GetDouble(XmlDocument xmlDocument, string elementName)
        {
            // The text is split on spaces so that anything after the number, such as a unit, is
            // ignored.
            string[] array = xmlDocument.GetElementsByTagName(elementName)[0].InnerText.Split(new[] {' '});
            return utils.ParseDouble(array[0]);
        }

        private int[] GetValues(XmlDocument xmlDocument, string elementName)
        {
            // Every part must parse as an integer, so an empty part, for example from a trailing
            // semicolon, makes int.Parse throw and the whole file is skipped.
            string[] array = xmlDocument.GetElementsByTagName(elementName)[0].InnerText.Split(';');
            var iArray = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
                iArray[i] = int.Parse(array[i]);
            return iArray;
        }

        #endregion

        private void lastStrategiesManager_LastStrategiesChanged(object sender, EventArgs e)
        {
            UpdateLastUsedStrategyPanel();
        }

        private void watcherService_FileFolderRenamed(object sender, RenamedEventArgs e)
        {
            // Only renames trigger a rescan here.
            if (e.ChangeType == WatcherChangeTypes.Renamed)
                UpdateTemplateStrategiesPanel();
        }

        private void watcherService_FileFolderChanged(object sender, FileSystemEventArgs e)
        {
            // Only created and deleted files trigger a rescan; content changes to an existing file
            // do not refresh its icon.
            if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Deleted)
                UpdateTemplateStrategiesPanel();
        }
    }
}
