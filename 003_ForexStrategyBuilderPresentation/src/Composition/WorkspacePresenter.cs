/*
 * Coordinates the main window of the strategy builder. It routes page navigation and close
 * requests from the page factory into the left, lower, right and central tab regions of the
 * IWorkspace view. It also turns application events about strategies (new, open, load, import,
 * paste, template, expert advisor export, save, clone) into calls on the strategy manager and
 * holder, usually followed by a new strategy tab. SetView must run before OnLoad, which subscribes
 * every handler and then restores the last session; MainFormClosing saves the session and
 * MainFormClosed detaches the same handlers. Shared state lives in the view's tab controls and in
 * _settings.UiSession, which records open side pages, central pages, strategy file paths and the
 * focused page. Each member wraps its body in a try/catch that publishes the exception with its
 * locals through ExceptionManager and rethrows, which is why locals are declared with default
 * values before the try.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ForexStrategyBuilder.Core.Interfaces;

using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Composition
{
    /// <summary>
    ///     Responsible for coordinating the Views presentation logic.
    ///     The workspace presenter works in conjunction with the navigation presenter to coordinate
    ///     the state of the User Experience.
    /// </summary>
    public class WorkspacePresenter : IWorkspacePresenter
    {
        #region Private Fields

        private readonly IDataSourceManager _dataSourceManager;                 // Data source manager object
        private readonly IDialogService _dialogService;                         // Dialogs service object
        private readonly IDirStructure _dirStructure;                           // Directory structure object
        private readonly IEaManager _eaManager;                                 // The EA mananager object
        private readonly IEventAggregator _eventAggregator;                     // Application events
        private readonly IFunctions _functions;                                 // The functions object
        private readonly IIoHelper _ioHelper;                                   // File operations
        private readonly ILogger _logger;                                       // The Logger object
        private readonly IPageFactory _pageFactory;                             // The page factory object
        private readonly IProfileManager _profileManager;                       // Profile manager
        private readonly ISettings _settings;                                   // The program settings
        private readonly ISplashScreenManager _splashScreenManager;             // Splash screen manager object
        private readonly IStrategyHolder _strategyHolder;                       // The strategy holder object
        private readonly IStrategyManager _strategyManager;                     // The strategy manager object
        private readonly ITraderManager _traderManager;                         // The trader manager object
        private readonly ITranslationManager _translationManager;               // The translation manager object
        private readonly IUndoManager _undoManager;                             // The undo object
        private readonly IUpdateHelper _updateHelper;                           // The expert advisor and language updaters
        private readonly IWebService _webService;                               // Web service functionality
        /// <summary>
        /// The only dependency not given to the constructor. SetView assigns it, and most members
        /// dereference it, so SetView has to run before OnLoad or any event handler.
        /// </summary>
        private IWorkspace _workspace;                                          // The view being controlled

        /// <summary>
        /// These three sizes are written by the view through the public properties and copied into
        /// _settings when the main form closes. The startup sizes go from _settings straight to the
        /// view in PageFactory_MainFormShown and never pass through these fields.
        /// </summary>
        private int _leftSidebarWidth;                                          // Left sidebar width
        private int _rightSidebarWidth;                                         // Right sidebar width
        private int _lowerRegionHeight;                                         // Lower region height

        #endregion Private Fields


        #region Initializing & Final

        /// <summary>
        ///     Constructor of the presenter
        /// </summary>
        /// <param name="pageFactory">The page factory object.</param>
        /// <param name="eventAggregator">Application events aggregator</param>
        /// <param name="logger">The logger object.</param>
        /// <param name="strategyManager">StrategyManager object</param>
        /// <param name="strategyHolder">StrategyHolder object.</param>
        /// <param name="profileManager">ProfileManager object</param>
        /// <param name="dataSourceManager">DataSourceManager object</param>
        /// <param name="dirStructure">DirStructure object</param>
        /// <param name="dialogService">DialogService object</param>
        /// <param name="settings">Settings object</param>
        /// <param name="undoManager">Undo object.</param>
        /// <param name="splashScreenManager">SplashScreenManager object</param>
        /// <param name="traderManager">TraderManager object</param>
        /// <param name="ioHelper">IoHelper object.</param>
        /// <param name="webService">The WebService object.</param>
        /// <param name="eaManager">The EaManager object.</param>
        /// <param name="functions">Functions object.</param>
        /// <param name="translationManager">The TranslationManager object.</param>
        /// <param name="updateHelper">The UpdateHelper object.</param>
        public WorkspacePresenter(IPageFactory pageFactory, IEventAggregator eventAggregator, ILogger logger,
            IStrategyManager strategyManager, IStrategyHolder strategyHolder, IProfileManager profileManager,
            IDataSourceManager dataSourceManager, IDirStructure dirStructure, IDialogService dialogService,
            ISettings settings, IUndoManager undoManager, ISplashScreenManager splashScreenManager,
            ITraderManager traderManager, IIoHelper ioHelper, IWebService webService, IEaManager eaManager,
            IFunctions functions, ITranslationManager translationManager, IUpdateHelper updateHelper)
        {
            // All nineteen dependencies are required, and a null argument throws before any field
            // is assigned, so a constructed presenter holds no null service. Events are not
            // subscribed here but in OnLoad.
            if (pageFactory == null)             throw new ArgumentNullException("pageFactory");
            if (eventAggregator == null)         throw new ArgumentNullException("eventAggregator");
            if (logger == null)                  throw new ArgumentNullException("logger");
            if (strategyManager == null)         throw new ArgumentNullException("strategyManager");
            if (strategyHolder == null)          throw new ArgumentNullException("strategyHolder");
            if (profileManager == null)          throw new ArgumentNullException("profileManager");
            if (dataSourceManager == null)       throw new ArgumentNullException("dataSourceManager");
            if (dirStructure == null)            throw new ArgumentNullException("dirStructure");
            if (dialogService == null)           throw new ArgumentNullException("dialogService");
            if (settings == null)                throw new ArgumentNullException("settings");
            if (undoManager == null)             throw new ArgumentNullException("undoManager");
            if (splashScreenManager == null)     throw new ArgumentNullException("splashScreenManager");
            if (traderManager == null)           throw new ArgumentNullException("traderManager");
            if (ioHelper == null)                throw new ArgumentNullException("ioHelper");
            if (webService == null)              throw new ArgumentNullException("webService");
            if (eaManager == null)               throw new ArgumentNullException("eaManager");
            if (functions == null)               throw new ArgumentNullException("functions");
            if (translationManager == null)      throw new ArgumentNullException("translationManager");
            if (updateHelper == null)            throw new ArgumentNullException("updateHelper");

            _pageFactory = pageFactory;
            _eventAggregator = eventAggregator;
            _logger = logger;
            _strategyManager = strategyManager;
            _strategyHolder = strategyHolder;
            _profileManager = profileManager;
            _dataSourceManager = dataSourceManager;
            _dirStructure = dirStructure;
            _dialogService = dialogService;
            _settings = settings;
            _undoManager = undoManager;
            _splashScreenManager = splashScreenManager;
            _traderManager = traderManager;
            _ioHelper = ioHelper;
            _webService = webService;
            _eaManager = eaManager;
            _functions = functions;
            _translationManager = translationManager;
            _updateHelper = updateHelper;
        }

        #endregion Initializing & Final


        #region Private Properties

        /// <summary>
        ///     Gets the currently active page.
        /// </summary>
        private IPage ActivePage
        {
            get
            {
                // Indexes the central tab collection by the selected index, so it is only
                // meaningful while the central region has a selected tab. Callers cast the result
                // to IStrategyPage or IContainerPage to learn what kind of page is active.
                try { return _workspace.MainTabControl.TabPages[_workspace.MainTabControl.SelectedIndex]; }
                catch (Exception exception) { ExceptionManager.Publish(exception, this); throw; }
            }
        }

        #endregion Private Properties


        #region Constructing the views


        /// <summary>
        ///     Handles PageNavigationEventArgs
        /// </summary>
        private void PageFactory_PageNavigationRequest(object sender, PageNavigationEventArgs e)
        {
            // The three values are copied out of the event arguments before the switch, so that if
            // routing fails the catch block can publish them as context.
            string regionName = default;
            string pageName = default;
            object pageDto = default;
            try
            {
                regionName = e.RegionName;
                pageName = e.PageName;
                pageDto = e.PageDto;
                // The region name picks the route. The three side regions share one path, and the
                // central region opens or selects a tab. The names of the three container pages
                // (Control Panel, History Center, Repository) act as regions, and for them
                // pageName is a subpage inside that container. A region name that matches no case
                // is ignored.
                switch (regionName)
                {
                    case "LeftRegion":
                    case "LowerRegion":
                    case "RightRegion":
                        AddAuxiliaryPage(pageName, pageDto);
                        break;
                    case "CentralRegion":
                        NavigateToPageInCentralRegion(pageName, pageDto);
                        break;
                    case "Control Panel":
                        SetControlPanelSubPage(pageName, pageDto);
                        break;
                    case "History Center":
                        SetHistoryCenterSubPage(pageName, pageDto);
                        break;
                    case "Repository":
                        SetRepositorySubPage(pageName, pageDto);
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, regionName, pageName, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     Adds a page to the left, lower or right region or selects its tab
        /// </summary>
        private void AddAuxiliaryPage(string pageName, object pageDto)
        {
            try
            {
                // UiSession.AuxiliaryPages records which side-region pages are open. It is
                // persisted with the settings and read back by RestoreSession, and
                // ClosingAuxiliaryPage removes names from it. A name already present means the
                // page exists, so it is only brought to the front.
                if (_settings.UiSession.AuxiliaryPages.Contains(pageName))
                {
                    SelectAuxiliaryPage(pageName);
                    return;
                }

                // The name is recorded first, and the page is then built and placed by
                // CreateAuxiliaryPage. RestoreSession also calls CreateAuxiliaryPage, at a point
                // where the names are already listed.
                _settings.UiSession.AuxiliaryPages.Add(pageName);
                CreateAuxiliaryPage(pageName, pageDto);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     Selects an existing page in any of the regions
        /// </summary>
        private void SelectAuxiliaryPage(string pageName)
        {
            try
            {
                // The regions are searched in the order left, lower, right, and only the first
                // match is selected; a name found in none of them does nothing. Only the lower
                // region raises OnLowerRegionPageShown, matching what CreateAuxiliaryPage does
                // when it adds a lower page.
                if (_workspace.LeftRegionPages.Contains(pageName))
                {
                    _workspace.SelectLeftRegionPage(pageName);
                }
                else if (_workspace.LowerRegionPages.Contains(pageName))
                {
                    _workspace.SelectLowerRegionPage(pageName);
                    _pageFactory.OnLowerRegionPageShown(pageName);
                }
                else if (_workspace.RightRegionPages.Contains(pageName))
                {
                    _workspace.SelectRightRegionPage(pageName);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Creates an instance of a page and adds it to the aprorpeate region
        /// </summary>
        private void CreateAuxiliaryPage(string pageName, object pageDto)
        {
            IPage page = default;
            string regionName = default;
            try
            {
                // The page itself reports which region it belongs to, so the caller only supplies
                // the name. A page whose RegionName is null, or is none of the three side regions,
                // is created but never added to the view.
                page = _pageFactory.GetPage(pageName, pageDto);
                regionName = page.RegionName;
                if (regionName != null)
                {
                    // The nested negative tests act as a switch on the three side-region names.
                    if (!(regionName == "LeftRegion"))
                    {
                        if (!(regionName == "LowerRegion"))
                        {
                            if (regionName == "RightRegion")
                            {
                                _workspace.AddRightRegionPage(page, pageName);
                            }
                        }
                        else
                        {
                            _workspace.AddLowerRegionPage(page, pageName);
                            _pageFactory.OnLowerRegionPageShown(pageName);
                        }
                    }
                    else
                    {
                        _workspace.AddLeftRegionPage(page, pageName);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto, page, regionName);
                throw;
            }
        }

        /// <summary>
        ///     Handles the selection or creation of a page in the central region (tab control)
        /// </summary>
        private void NavigateToPageInCentralRegion(string pageName, object pageDto)
        {
            try
            {
                // Strategy pages are never singletons: each request creates a new tab, and pageDto
                // must carry the strategy name because ToString is called on it directly. Every
                // other central page is opened once and, on later requests, selected by its page
                // name.
                if (pageName == "Strategy Page")
                {
                    CreateStrategyPage(pageDto.ToString());
                }
                else if (IsPageOpen(pageName))
                {
                    SelectCentralRegionPage(pageName);
                }
                else
                {
                    CreateCentralRegionPage(pageName, pageDto);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     Creates a strategy page
        /// </summary>
        private void CreateStrategyPage(string strategyName)
        {
            string pageName = default;
            IPage page = default;
            int pagesCount = default;
            try
            {
                // Once the central region holds more than 50 tabs, that is 51 or more, the method
                // returns without adding a page and without calling InitDocStatus or
                // OnStrategyPageCreated.
                if (_workspace.MainTabControl.TabPages.Count > 50)
                {
                    return;
                }

                // The tab name is made unique against open tabs and known page names. The page is
                // then built with that name as its data object.
                pageName = GetUniquePageName(strategyName);
                page = _pageFactory.GetPage("Strategy Page", pageName);
                // PageName and StrategyName receive the same unique name. This lets close, select
                // and session code treat a strategy tab's page name as the strategy's key in the
                // strategy holder.
                page.IsSavable = true;
                var strategyPage = (IStrategyPage)page;
                strategyPage.StrategyName = pageName;
                // The strategy page is set to its subpage named "First" before it is added to the
                // tab control.
                strategyPage.SetActivePage("First", pageName);
                page.PageName = pageName;
                _workspace.MainTabControl.AddPage(page);

                // The document status is initialised under the name passed in, not under the
                // uniquified tab name.
                _strategyHolder.InitDocStatus(strategyName);

                // The count is read after AddPage, so the value sent to OnStrategyPageCreated
                // includes the new tab.
                pagesCount = _workspace.MainTabControl.TabPages.Count;
                _pageFactory.OnStrategyPageCreated(strategyName, pagesCount);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName, pageName, page, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Selects an existing page in the central region
        /// </summary>
        private void SelectCentralRegionPage(string pageName)
        {
            try
            {
                // Selecting a name that is not open does nothing. RestoreSession relies on this
                // when the saved focused page was not reopened.
                if (IsPageOpen(pageName))
                {
                    _workspace.MainTabControl.SelectPageByName(pageName);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Loads any page except a strategy page in the central region
        /// </summary>
        private void CreateCentralRegionPage(string pageName, object pageDto)
        {
            IPage page = default;
            int pagesCount = default;
            try
            {
                // Used for singleton central pages such as the start page. Unlike
                // CreateStrategyPage, it neither caps the tab count nor renames the page it adds.
                page = _pageFactory.GetPage(pageName, pageDto);
                _workspace.MainTabControl.AddPage(page);

                pagesCount = _workspace.MainTabControl.TabPages.Count;
                _pageFactory.OnNoneStrategyPageCreated(pageName, pagesCount);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto, page, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Generates unique page name
        /// </summary>
        private string GetUniquePageName(string pageName)
        {
            try
            {
                // Loops until the name is neither a reserved known page name nor the name of an
                // open central tab, passing each rejected candidate through
                // _functions.SetNextSuffixToName. Example: if a tab named "A" is open, "A" is
                // rejected and its suffixed form is tested next; a name that clashes with nothing
                // comes back unchanged. Strategies that sit in the holder without an open tab are
                // not checked.
                while (ForexStrategyBuilder.Infrastructure.KnownPageNames.KnownPages.Contains(pageName) || IsPageOpen(pageName))
                {
                    pageName = _functions.SetNextSuffixToName(pageName);
                }

                return pageName;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Test if page with this name exists
        /// </summary>
        private bool IsPageOpen(string pageName)
        {
            try
            {
                // Matches PageName by exact, case-sensitive string equality, and only among
                // central tabs; side-region pages are not searched.
                return _workspace.MainTabControl.TabPages.Any(page => page.PageName == pageName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Sets a subpage in the Control Panel page
        /// </summary>
        private void SetControlPanelSubPage(string pageName, object pageDto)
        {
            try
            {
                // The container is opened or selected first, and the cast on ActivePage expects
                // that container to be the selected tab afterwards. The subpage name and pageDto
                // are then handed to it. A selected tab that is not a container makes the cast
                // throw.
                NavigateToPageInCentralRegion("Control Panel", pageDto);
                ((IContainerPage)ActivePage).SetActivePage(pageName, pageDto);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     Sets a subpage in the History Center page
        /// </summary>
        private void SetHistoryCenterSubPage(string pageName, object pageDto)
        {
            try
            {
                // Same two steps as the Control Panel case, applied to the History Center
                // container.
                NavigateToPageInCentralRegion("History Center", pageDto);
                ((IContainerPage)ActivePage).SetActivePage(pageName, pageDto);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     Sets a subpage in the Repository page
        /// </summary>
        private void SetRepositorySubPage(string pageName, object pageDto)
        {
            try
            {
                // Same two steps as the Control Panel case, applied to the Repository container.
                NavigateToPageInCentralRegion("Repository", pageDto);
                ((IContainerPage)ActivePage).SetActivePage(pageName, pageDto);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pageDto);
                throw;
            }
        }

        #endregion Constructing the views


        #region Strategy Management

        /// <summary>
        ///     Handles StrategyImporting event
        /// </summary>
        private void EventAggregator_StrategyImporting(object sender, StrategyImportingEventArgs e)
        {
            // The imported document goes through ImportStrategy, which logs its own load errors
            // instead of throwing them.
            try
            { ImportStrategy(e.XmlDocStrategy, e.StrategyName); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Handles Event of creation of a new strategy.
        /// </summary>
        private void EventAggregator_NewStrategyClicked(object sender, EventArgs e)
        {
            IStrategy strategy = default;
            string strategyName = default;
            try
            {
                // A fresh strategy gets a unique name plus the last used profile, data source,
                // symbol and period, so it starts in the same context as the previous work.
                strategy = _strategyManager.GetNewStrategy();
                strategyName = GetUniquePageName(strategy.StrategyName);
                strategy.StrategyName = strategyName;

                strategy.ProfileName = _profileManager.LastUsedProfileName;
                strategy.DataSourceName = _dataSourceManager.LastUsedDataSourceName;
                strategy.Symbol = _dataSourceManager.LastUsedSymbol;
                strategy.Period = _dataSourceManager.LastUsedPeriod;

                // The strategy is stored in the holder and its undo history is reset under the
                // final name before CreateStrategyPage is called with that name.
                _strategyHolder.SetStrategy(strategy);
                _logger.LogInfo("\"{0}\" " + _translationManager.T("General", "strategy created."), strategyName);
                _undoManager.ResetUndoStack(strategyName);

                CreateStrategyPage(strategyName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategy, strategyName);
                throw;
            }
        }

        /// <summary>
        ///     Event handler. Opens a strategy.
        /// </summary>
        private void EventAggregator_OpenStrategyClicked(object sender, EventArgs e)
        {
            IEnumerable<IStrategy> openedStrategies = default;
            IStrategy strategy = default;
            try
            {
                // A null result ends the handler. Null entries are skipped, and each remaining
                // strategy goes through AddStrategy. If the holder already holds a strategy of the
                // same name, AddStrategy selects the existing tab instead of loading it again.
                openedStrategies = _strategyManager.OpenStrategy(false);
                if (openedStrategies == null)
                {
                    return;
                }

                foreach (IStrategy openedStrategy in openedStrategies)
                {
                    strategy = openedStrategy;
                    if (strategy != null)
                    {
                        AddStrategy(strategy);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, openedStrategies, strategy);
                throw;
            }
        }

        /// <summary>
        ///     Event handler. Opens all strategies in the default folder.
        /// </summary>
        private void EventAggregator_OpenStrategyDeafultClicked(object sender, EventArgs e)
        {
            IEnumerable<IStrategy> openedStrategies = default;
            IStrategy strategy = default;
            try
            {
                // Same flow as EventAggregator_OpenStrategyClicked, with the flag passed to
                // OpenStrategy set to true.
                openedStrategies = _strategyManager.OpenStrategy(true);
                if (openedStrategies == null)
                {
                    return;
                }

                foreach (IStrategy openedStrategy in openedStrategies)
                {
                    strategy = openedStrategy;
                    if (strategy != null)
                    {
                        AddStrategy(strategy);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, openedStrategies, strategy);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of loading a strategy.
        /// </summary>
        private void EventAggregator_LoadStrategyClicked(object sender, LoadStrategyEventArgs e)
        {
            IStrategy strategy = default;
            try
            {
                // LoadStrategy may return null for the given path, in which case nothing is added.
                strategy = _strategyManager.LoadStrategy(e.Path);
                if (strategy != null)
                {
                    AddStrategy(strategy);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategy);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of loading a strategy.
        /// </summary>
        private void EventAggregator_StrategyLoadRequest(object sender, StrategyEventArgs e)
        {
            IStrategy strategy = default;
            string strategyName = default;
            try
            {
                // The incoming strategy object is changed in place: it gets a unique name and its
                // file path is cleared. With an empty path it is linked to no file, and
                // SaveSession, which skips empty paths, will not restore it next session.
                strategy = e.Strategy;

                strategyName = GetUniquePageName(e.StrategyName);
                strategy.StrategyName = strategyName;
                strategy.StrategyMeta.StrategyPath = string.Empty;

                AddStrategy(strategy);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategy, strategyName);
                throw;
            }
        }

        /// <summary>
        ///     Save As a strategy
        /// </summary>
        private void EventAggregator_StrategySaveAsRequest(object sender, StrategyEventArgs e)
        {
            try
            {
                // Saving is gated by IsProfessionalMode; outside it, only the license dialog is
                // shown and nothing is written.
                if (_settings.IsProfessionalMode)
                    _strategyManager.SaveAsStrategy(e.Strategy);
                else
                    _dialogService.LicenseRequired(_translationManager.T("General", "You can save your strategy after purchasing a license."));
            }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Handles Event of saving the strategy as an expert advisor.
        /// </summary>
        private void EventAggregator_SaveAsExpertAdvisorClicked(object sender, EventArgs e)
        {
            string sourceStrategyName = default;
            string suggestedPath = default;
            string saveDialogPath = default;

            IStrategy iStrategyCopy = default;
            string expertAdvisor = default;

            try
            {
                // The suggested file is the active strategy's name with an .mq4 extension in the
                // strategies folder. A null or empty dialog result means the dialog was dismissed,
                // and nothing is written.
                sourceStrategyName = _strategyHolder.ActiveStrategyName;
                suggestedPath =
                    Path.Combine(_dirStructure.PathStrategies, sourceStrategyName + ".mq4");

                saveDialogPath = _dialogService.SaveAsDialog
                (
                    suggestedPath,
                    "Expert Advisor MT4|*.mq4|Expert Advisor MT5|*.mq5",
                    "Save the Strategy As"
                );

                if (string.IsNullOrEmpty(saveDialogPath))
                {
                    return;
                }

                // The target platform is chosen from the last character of the chosen path.
                // "X.mq4" ends with "4" and goes to GetExpertAdvisor4, while "X.mq5" or any other
                // ending goes to GetExpertAdvisor5. If the generated text is empty, the write is
                // skipped.
                iStrategyCopy = _strategyHolder.GetStrategyShallowCopy(sourceStrategyName);
                expertAdvisor = saveDialogPath.EndsWith("4")
                    ? _eaManager.GetExpertAdvisor4(iStrategyCopy)
                    : _eaManager.GetExpertAdvisor5(iStrategyCopy);

                if (string.IsNullOrEmpty(expertAdvisor))
                {
                    return;
                }

                _ioHelper.WriteTextFile(saveDialogPath, expertAdvisor);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, sourceStrategyName, suggestedPath, saveDialogPath, iStrategyCopy, expertAdvisor);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of importing an expert advisor.
        /// </summary>
        private void EventAggregator_ImportExpertAdvisorClicked(object sender, EventArgs e)
        {
            IEnumerable<string>  expertAdvisorsPaths = default;
            string[] eAPaths = default;
            int nFor = default;
            string eAPath = default;
            IStrategy iStrategyEA = default;
            try
            {
                // A null dialog result ends the handler. The paths are turned into an array once,
                // reusing the sequence if it already is one, and each file is imported in turn. A
                // file that imports as null is skipped without stopping the rest.
                expertAdvisorsPaths = _dialogService.OpenExpertAdvisorDialog(_dirStructure.PathStrategies);
                if (expertAdvisorsPaths == null)
                {
                    return;
                }

                eAPaths = expertAdvisorsPaths as string[] ?? expertAdvisorsPaths.ToArray();
                for (nFor = 0; nFor < eAPaths.Length; nFor++)
                {
                    eAPath = eAPaths[nFor];
                    iStrategyEA = _eaManager.ImportExpertAdvisor(eAPath);
                    if (iStrategyEA == null)
                        continue;

                    AddStrategy(iStrategyEA);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, expertAdvisorsPaths, eAPaths, nFor, eAPath, iStrategyEA);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of importing an expert advisor.
        /// </summary>
        private void EventAggregator_LoadExpertAdvisorClicked(object sender, LoadExpertEventArgs e)
        {
            IStrategy iStrategyLocal = default;
            try
            {
                // Imports the single expert advisor file named in the event; a null result adds
                // nothing.
                iStrategyLocal = _eaManager.ImportExpertAdvisor(e.Path);
                if (iStrategyLocal != null)
                {
                    AddStrategy(iStrategyLocal);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, iStrategyLocal);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event. Loads the strategy contained in a xml template file.
        /// </summary>
        private void EventAggregator_OpenFromTemplateClicked(object sender, EventArgs e)
        {
            string templatePath = default;
            XmlDocument xmlStrategy = default;
            try
            {
                // The template lives in the system folder under the same file name that
                // EventAggregator_SaveAsTemplateClicked writes. If the file is missing, an error
                // is logged and a plain new strategy is created instead by raising
                // NewStrategyClicked.
                templatePath = Path.Combine(_dirStructure.PathSystem, "Strategy Template.xml");
                if (!_ioHelper.FileExists(templatePath))
                {
                    _logger.LogError(_translationManager.T("General", "Cannot open a template file. Set a template first."));
                    _eventAggregator.OnNewStrategyClicked();
                    return;
                }

                xmlStrategy = new XmlDocument();
                // Clearing XmlResolver stops the parser from fetching external DTDs or entities
                // while it loads the template text.
                xmlStrategy.XmlResolver = null;
                xmlStrategy.InnerXml = _ioHelper.ReadTextFile(templatePath);

                // The translated "New Strategy" name is only a starting point; ImportStrategy
                // makes it unique against open tabs.
                ImportStrategy(xmlStrategy, _translationManager.T("Navigation", "New Strategy"));
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, templatePath, xmlStrategy);
                throw;
            }
        }        

        /// <summary>
        ///     Event handler. Saves the strategy as a template.
        /// </summary>
        private void EventAggregator_SaveAsTemplateClicked(object sender, EventArgs e)
        {            
            IStrategy iStrategyCopy = default;
            string path = default;
            try
            {
                // A copy of the active strategy is renamed to the translated "New Strategy" and
                // written to the fixed template path. That is the same file
                // EventAggregator_OpenFromTemplateClicked reads.
                string sourceStrategyName = _strategyHolder.ActiveStrategyName;
                iStrategyCopy = _strategyHolder.GetStrategyShallowCopy(sourceStrategyName);
                iStrategyCopy.StrategyName = _translationManager.T("Navigation", "New Strategy");

                path = Path.Combine(_dirStructure.PathSystem, "Strategy Template.xml");
                _strategyManager.SaveStrategy(path, ref iStrategyCopy, null);
                _logger.LogInfo(_translationManager.T("General", "Strategy template saved."));
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, iStrategyCopy, path);
                throw;
            }
        }

        /// <summary>
        ///     Adds a loaded strategy or selects its page if it is already open.
        /// </summary>
        private void AddStrategy(IStrategy strategy)
        {
            string strategyName = default;
            try
            {
                // A strategy whose name the holder already knows is not loaded again; its tab is
                // selected instead. SelectCentralRegionPage matches by tab name, so this relies on
                // strategy tabs being named after their strategies.
                strategyName = strategy.StrategyName;
                if (_strategyHolder.IsStrategy(strategyName))
                {
                    SelectCentralRegionPage(strategyName);
                    return;
                }

                strategy.StrategyName = strategyName;
                // CheckStrategyContext may hand back a different instance, so its result replaces
                // the local before it is stored in the holder and a tab is created.
                strategy = _strategyManager.CheckStrategyContext(strategy);

                _strategyHolder.SetStrategy(strategy);
                CreateStrategyPage(strategyName);
                _logger.LogInfo("\"{0}\" " + _translationManager.T("General", "strategy loaded."), strategyName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategy, strategyName);
                throw;
            }
        }

        /// <summary>
        ///     Clones the strategy from the given name
        /// </summary>
        private void CloneStrategy(string strategyName)
        {
            IStrategy strategy = default;
            string cloneName = default;
            try
            {
                // The clone is taken from the holder by the source name and given a name unique
                // among open tabs and known pages.
                strategy = _strategyHolder.GetStrategyShallowCopy(strategyName);
                cloneName = GetUniquePageName(strategyName);

                strategy.StrategyName = cloneName;
                // When the source has a file path, every occurrence of the old name in that path
                // is replaced with the new one. For example, a path ending in \A.xml for strategy
                // "A" cloned as "B" becomes one ending in \B.xml, and a folder also named "A"
                // changes too. The clone starts marked as clean.
                if (!string.IsNullOrEmpty(strategy.StrategyMeta.StrategyPath))
                {
                    strategy.StrategyMeta.StrategyPath =
                        strategy.StrategyMeta.StrategyPath.Replace(strategyName, cloneName);
                }

                strategy.DocStatus.IsDirty = false;

                _strategyHolder.SetStrategy(strategy);
                CreateStrategyPage(cloneName);
                _logger.LogInfo("\"{0}\" " + _translationManager.T("General", "strategy cloned."), cloneName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName, strategy, cloneName);
                throw;
            }
        }

        /// <summary>
        ///     Handles the strategy renaming of a strategy.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Only the tab caption changes; the strategy holder is not touched here.
            try
            { _workspace.MainTabControl.RenameTab(e.OldName, e.NewName); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Handles clossing page events
        /// </summary>
        private void PageFactory_ClosePageRequest(object sender, PageNavigationEventArgs e)
        {
            string pageName = default;
            try
            {
                pageName = e.PageName;
                // "Current" and "All" are reserved names that close the selected tab or every tab.
                // Any other value is taken as the name of one tab to close.
                switch (pageName)
                {
                    case "Current":
                        CloseCurrentPage();
                        break;
                    case "All":
                        CloseAllPages();
                        break;
                    default:
                        ClosePage(e.PageName);
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Closes the current tab.
        /// </summary>
        private void CloseCurrentPage()
        {
            int selectedIndex = default;
            string pageName = default;
            int pagesCount = default;
            try
            {
                // No tabs
                if (_workspace.MainTabControl.TabPages.Count == 0)
                {
                    return;
                }

                // Both checks use the same index. Because of the short-circuit &&, the connection
                // dialog only appears once the unsaved-changes check has passed. The name is read
                // before RemovePage because the index no longer refers to that page afterwards.
                selectedIndex = _workspace.MainTabControl.SelectedIndex;

                // Check for unsaved strategy and active connections
                if (ConfirmUnsavedChanges(selectedIndex) && ConfirmConnectionsClosing(selectedIndex))
                {
                    pageName = _workspace.MainTabControl.TabPages[selectedIndex].PageName;
                    _workspace.MainTabControl.RemovePage(selectedIndex);

                    pagesCount = _workspace.MainTabControl.TabPages.Count;
                    _pageFactory.OnPageClosed(pageName, pagesCount);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, selectedIndex, pageName, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Closes the passed tab.
        /// </summary>
        private void ClosePage(string pageName)
        {
            int index = default;
            int pagesCount = default;
            try
            {
                // Linear search for the first tab with that exact name. When the loop ends without
                // a match, index equals Count, which the next test uses as the not-found marker.
                for (index = 0; index < _workspace.MainTabControl.TabPages.Count; index++)
                {
                    if (_workspace.MainTabControl.TabPages[index].PageName == pageName)
                    {
                        break;
                    }
                }

                // Page not found
                if (index == _workspace.MainTabControl.TabPages.Count)
                {
                    return;
                }

                // Check for unsaved strategy and active connections
                if (ConfirmUnsavedChanges(index) && ConfirmConnectionsClosing(index))
                {
                    // After removal, the remaining tab count is reported to the page factory
                    // together with the closed name.
                    _workspace.MainTabControl.RemovePage(index);

                    pagesCount = _workspace.MainTabControl.TabPages.Count;
                    _pageFactory.OnPageClosed(pageName, pagesCount);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, index, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Closes all other files
        /// </summary>
        private void CloseOtherPages()
        {
            int selectedIndex = default;
            int count = default;
            int nFor = default;
            string pageName = default;
            int pagesCount = default;
            try
            {
                // Tabs are visited from the last to the first, so removing one never shifts the
                // index of a tab not yet visited. The saved selectedIndex therefore still names
                // the active tab throughout the loop. Each other tab passes both confirmation
                // checks on its own, so Cancel keeps that tab but the loop goes on with the next
                // one.
                selectedIndex = _workspace.MainTabControl.SelectedIndex;
                count = _workspace.MainTabControl.TabPages.Count;

                // No tabs
                if (count == 0)
                {
                    return;
                }

                for (nFor = count - 1; nFor >= 0; nFor--)
                {
                    // Skip active page
                    if (nFor == selectedIndex)
                    {
                        continue;
                    }

                    // Check for unsaved strategy and active connections
                    if (ConfirmUnsavedChanges(nFor) && ConfirmConnectionsClosing(nFor))
                    {
                        pageName = _workspace.MainTabControl.TabPages[nFor].PageName;
                        _workspace.MainTabControl.RemovePage(nFor);

                        pagesCount = _workspace.MainTabControl.TabPages.Count;
                        _pageFactory.OnPageClosed(pageName, pagesCount);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, selectedIndex, count, nFor, pageName, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Closes all tabs
        /// </summary>
        private void CloseAllPages()
        {            
            try
            {
                // Closing everything takes two full passes before anything is removed: every
                // strategy is first checked for unsaved changes, then every strategy for active
                // connections. A refusal in either pass keeps all tabs open. Saves made and
                // connection-closing events raised earlier in the passes stay in effect.
                if (!ConfirmAllUnsavedChanges())
                {
                    return;
                }

                if (!ConfirmAllConnectionsClosing())
                {
                    return;
                }

                RemoveAllPages();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        ///     Step 1 of checking pages before closing: Checks if all strategies are saved
        /// </summary>
        private bool ConfirmAllUnsavedChanges()
        {
            int count = default;
            int index = default;
            try
            {
                // Walks the tabs from last to first and stops at the first refusal, so tabs with
                // lower indexes are not asked about once one answer cancels. An empty tab control
                // counts as confirmed.
                count = _workspace.MainTabControl.TabPages.Count;

                // No tabs
                if (count == 0)
                {
                    return true;
                }

                for (index = count - 1; index >= 0; index--)
                {
                    if (ConfirmUnsavedChanges(index) == false)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, count, index);
                throw;
            }
        }

        /// <summary>
        ///     Type 1 of checking removing the page: Check for unsaved changes
        /// </summary>
        private bool ConfirmUnsavedChanges(int pageIndex)
        {
            IStrategyPage strategyPage = default;
            DialogResult dialogResult = default;
            string message = default;
            try
            {
                // Pages that are not strategy pages never block a close, and neither do strategies
                // the holder reports as clean.
                strategyPage = _workspace.MainTabControl.TabPages[pageIndex] as IStrategyPage;
                if (strategyPage == null)
                {
                    return true;
                }

                // Saved strategy
                if (_strategyHolder.StrategyIsDirty(strategyPage.StrategyName) == false)
                {
                    return true;
                }

                // Outcomes of the Yes/No/Cancel dialog: Yes in professional mode saves and returns
                // the result of SaveStrategy. Yes outside professional mode shows the license
                // dialog and then falls through to the final test, which returns false and keeps
                // the page. No returns true and discards the changes; Cancel returns false.
                dialogResult = _dialogService.SaveYesNoCancelDialog(strategyPage.StrategyName);

                // Save & remove
                if (dialogResult == DialogResult.Yes)
                {
                    if (_settings.IsProfessionalMode)
                    {
                        return _strategyManager.SaveStrategy(strategyPage.StrategyName);
                    }

                    message = _translationManager.T("General", "You can save your strategy after purchasing a license.");
                    _dialogService.LicenseRequired(message);
                }

                // Remove without saving
                return dialogResult == DialogResult.No;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageIndex, strategyPage, dialogResult, message);
                throw;
            }
        }

        /// <summary>
        ///     Step 2 of checking pages before closing: Checks for active connections
        /// </summary>
        private bool ConfirmAllConnectionsClosing()
        {
            int count = default;
            int index = default;
            try
            {
                // Same last-to-first walk as ConfirmAllUnsavedChanges, using the connection check
                // for each tab.
                count = _workspace.MainTabControl.TabPages.Count;

                // No tabs
                if (count == 0)
                {
                    return true;
                }

                for (index = count - 1; index >= 0; index--)
                {
                    if (ConfirmConnectionsClosing(index) == false)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, count, index);
                throw;
            }
        }

        /// <summary>
        ///     Type 2 of checking removing the page: Check for active trader operations
        /// </summary>
        private bool ConfirmConnectionsClosing(int pageIndex)
        {
            string strategyName = default;
            IStrategyPage strategyPage = default;
            try
            {
                // Non-strategy pages carry no trader connections, so they never block a close.
                strategyPage = _workspace.MainTabControl.TabPages[pageIndex] as IStrategyPage;
                if (strategyPage == null)
                {
                    return true;
                }

                strategyName = strategyPage.StrategyName;
                // Each connection id is turned into its trader actions and filtered by strategy
                // name. The query is lazy and only runs when Any is called.
                var activeStrategyConnections =
                    _traderManager.Connections.Select(GetTraderActions)
                        .Where(traderActions => traderActions.StrategyName == strategyName);

                // If there is no active connection
                if (!activeStrategyConnections.Any())
                {
                    return true;
                }

                // Ask if we want to stop active connection
                if (_dialogService.KeepConnectionsYesNoCancelDialog(strategyPage.StrategyName) ==
                    DialogResult.No)
                {
                    // Answering No to keeping the connections raises TraderConnectionsClosing for
                    // this strategy and allows the close. Yes or Cancel returns false, so the page
                    // stays.
                    _eventAggregator.OnTraderConnectionsClosing(
                        new TraderConnectionsClosingEventArgs(strategyName));
                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageIndex, strategyName, strategyPage);
                throw;
            }
        }

        /// <summary>
        ///     Step 3 of checking pages before closing: Closes all tabs
        /// </summary>
        private void RemoveAllPages()
        {
            int count = default;
            int nFor = default;
            string pageName = default;
            int pagesCount = default;
            try
            {
                // Removes tabs without any confirmation, so callers run both confirmation passes
                // first. Working from the last index down keeps the remaining indexes valid; with
                // three tabs, OnPageClosed receives counts 2, 1 and 0 in turn.
                count = _workspace.MainTabControl.TabPages.Count;

                // No tabs
                if (count == 0)
                {
                    return;
                }

                for (nFor = count - 1; nFor >= 0; nFor--)
                {
                    pageName = _workspace.MainTabControl.TabPages[nFor].PageName;
                    _workspace.MainTabControl.RemovePage(nFor);

                    pagesCount = _workspace.MainTabControl.TabPages.Count;
                    _pageFactory.OnPageClosed(pageName, pagesCount);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, count, nFor, pageName, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of saving the strategy.
        /// </summary>
        private void EventAggregator_SaveStrategyClicked(object sender, EventArgs e)
        {
            IStrategyPage strategyPage = default;
            try
            {
                // Only a strategy page can be saved; any other active page is ignored.
                strategyPage = ActivePage as IStrategyPage;
                if (strategyPage == null)
                {
                    return;
                }

                _strategyManager.SaveStrategy(strategyPage.StrategyName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategyPage);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of SaveAs the strategy.
        /// </summary>
        private void EventAggregator_SaveAsStrategyClicked(object sender, EventArgs e)
        {
            IStrategyPage strategyPage = default;
            try
            {
                // Same guard as the save handler; choosing the new file is left to SaveAsStrategy.
                strategyPage = ActivePage as IStrategyPage;
                if (strategyPage == null)
                {
                    return;
                }

                _strategyManager.SaveAsStrategy(strategyPage.StrategyName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategyPage);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of saving the strategy.
        /// </summary>
        private void EventAggregator_SaveAllStrategyClicked(object sender, EventArgs e)
        {
            int count = default;
            int nFor = default;
            IStrategyPage iStrategyPage = default;
            try
            {
                // No dirty check is made here. The name of every strategy tab is passed to
                // SaveStrategy, from the last tab to the first, and other pages are skipped.
                count = _workspace.MainTabControl.TabPages.Count;
                
                if (count == 0)
                {
                    return;
                }

                for (nFor = count - 1; nFor >= 0; nFor--)
                {
                    iStrategyPage = _workspace.MainTabControl.TabPages[nFor] as IStrategyPage;
                    if (iStrategyPage != null)
                    {
                        _strategyManager.SaveStrategy(iStrategyPage.StrategyName);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, count, nFor, iStrategyPage);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of copying the strategy to the clipboard.
        /// </summary>
        private void EventAggregator_CopyStrategyClick(object sender, EventArgs e)
        {
            IStrategyPage strategyPage = default;
            XmlDocument xmlStrategy = default;
            Exception exception0 = default;
            try
            {
                strategyPage = ActivePage as IStrategyPage;
                if (strategyPage == null)
                {
                    return;
                }

                // The strategy is serialised to an XML document, and its InnerXml text is what
                // goes to the clipboard. A clipboard exception is logged rather than rethrown.
                xmlStrategy = _strategyManager.GetStrategyXmlDocument(strategyPage.StrategyName);

                try
                {
                    Clipboard.SetText(xmlStrategy.InnerXml);
                }
                catch (Exception exception)
                {
                    exception0 = exception;
                    _logger.LogError(exception0.Message);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, strategyPage, xmlStrategy, exception0);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event of copying the strategy from the clipboard.
        /// </summary>
        private void EventAggregator_PasteStrategyClick(object sender, EventArgs e)
        {
            XmlDocument xmlStrategy = default;
            Exception exception0 = default;
            try
            {
                try
                {
                    // The clipboard text is parsed as XML with external resolution disabled. A
                    // parse error is shown in an error box captioned with the translated "New
                    // Strategy" text instead of being rethrown; load errors inside ImportStrategy
                    // are only logged.
                    xmlStrategy = new XmlDocument();
                    xmlStrategy.XmlResolver = null;
                    xmlStrategy.InnerXml = Clipboard.GetText();

                    ImportStrategy(xmlStrategy, _translationManager.T("Navigation", "New Strategy"));
                }
                catch (Exception exception)
                {
                    exception0 = exception;
                    _dialogService.ShowErrorBox(exception0.Message, _translationManager.T("Navigation", "New Strategy"));
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, xmlStrategy, exception0);
                throw;
            }
        }

        /// <summary>
        ///     Loads a strategy from an xml document
        /// </summary>
        private void ImportStrategy(XmlDocument xmlStrategy, string strategyName)
        {
            IStrategy strategy = default;
            Exception loadException = default;
            try
            {
                try
                {
                    // The name is made unique before loading, so the loaded strategy, its holder
                    // entry, its undo stack and its tab all share one name. A null load result
                    // ends the import quietly, and an imported strategy starts marked as clean.
                    strategyName = GetUniquePageName(strategyName);
                    strategy = _strategyManager.LoadStrategyFromXml(xmlStrategy, strategyName);
                    if (strategy == null)
                    {
                        return;
                    }

                    strategy.StrategyName = strategyName;
                    strategy.DocStatus.IsDirty = false;
                    strategy = _strategyManager.CheckStrategyContext(strategy);

                    _strategyHolder.SetStrategy(strategy);
                    _logger.LogInfo("\"{0}\" " + _translationManager.T("General", "strategy created."), strategyName);

                    _undoManager.ResetUndoStack(strategyName);
                    CreateStrategyPage(strategyName);
                }
                catch (Exception exception)
                {
                    // Any failure while loading or opening the strategy is logged, not rethrown,
                    // so the outer catch only sees failures raised while logging.
                    loadException = exception;
                    _logger.LogError(loadException.Message);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, xmlStrategy, strategyName, strategy, loadException);
                throw;
            }
        }

        /// <summary>
        ///     Event handler. Sets the location of splitters and customizes the application on start-up.
        /// </summary>
        private void PageFactory_MainFormShown(object sender, EventArgs e)
        {            
            try
            {
                // Applies the saved region sizes to the view. The presenter's own size fields are
                // filled later by the view and read back when the form closes.
                _workspace.SetLeftRegionWidth(_settings.LeftSidebarWidth);
                _workspace.SetRightRegionWidth(_settings.RightSidebarWidth);
                _workspace.SetLowerRegionHeight(_settings.LowerRegionHeight);

                // The splash screen closes before the updaters start and before any first-run
                // question is asked.
                _splashScreenManager.CloseSplashScreen();

                // The updaters report in the warning bar, so they start once the window is shown.
                _updateHelper.StartMTFilesUpdater();
                _updateHelper.StartLanguageUpdater();

                // History data download dialog
                if (_settings.IsFirstDataImport)
                {
                    AskForHistoryDataDownload();
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Handles Event. Asks to save the strategy -if its content is modified- when it is closing.
        /// </summary>
        private void PageFactory_MainFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Step 1: Check for unsaved strategies
                if (!ConfirmAllUnsavedChanges())
                {
                    // Setting Cancel keeps the main form open. The unsaved-changes pass runs
                    // first, so connection questions are only asked once every strategy has been
                    // saved or its changes discarded.
                    e.Cancel = true;
                    return;
                }

                // Step 2: Check for active trader operations
                if (!ConfirmAllConnectionsClosing())
                {
                    // Once both checks pass, the tabs are still in place for SaveSession to read.
                    // After that, the region sizes last reported by the view are stored in the
                    // settings.
                    e.Cancel = true;
                    return;
                }

                // Save the open pages of the session
                SaveSession();

                // Save the session settings
                _settings.LeftSidebarWidth = LeftSidebarWidth;
                _settings.RightSidebarWidth = RightSidebarWidth;
                _settings.LowerRegionHeight = LowerRegionHeight;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Updates the color law of the label in a strategy page by the busy status.
        /// </summary>
        private void EventAggregator_StrategyBusyChanged(object sender, StrategyBusyEventArgs e)
        {
            // Marks the tab of the named strategy with its current busy status.
            try
            { _workspace.MainTabControl.SetBusyFlag(e.StrategyName, e.BusyStatus); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Saves the tabs for the current session
        /// </summary>
        private void SaveSession()
        {
            IPage currentPage = default;
            IStrategyPage strategyPage = default;
            string strategyPath = default;
            try
            {
                // Both lists are replaced before the option is checked. With
                // SaveAndRestoreLastSession off, or with no tabs open, the next start therefore
                // restores no central pages.
                _settings.UiSession.MainPages = new List<PageId>();
                _settings.UiSession.Strategies = new List<string>();
                if (_settings.SaveAndRestoreLastSession && _workspace.MainTabControl.TabPages.Count != 0)
                {
                    // Strategy tabs are stored as file paths from the holder, and only when a path
                    // exists, so strategies never saved to a file are dropped. Every other tab is
                    // stored as its region, page and subpage names. The active tab's name is kept
                    // as the page to focus on restore.
                    foreach (IPage page in _workspace.MainTabControl.TabPages)
                    {
                        currentPage = page;
                        strategyPage = page as IStrategyPage;
                        if (strategyPage != null)
                        {
                            strategyPath = _strategyHolder.StrategyPath(strategyPage.StrategyName);
                            if (!string.IsNullOrEmpty(strategyPath))
                            {
                                _settings.UiSession.Strategies.Add(strategyPath);
                            }
                        }
                        else
                        {
                            _settings.UiSession.MainPages.Add(new PageId(page.RegionName, page.PageName,
                                page.SubPageName));
                        }
                    }

                    _settings.UiSession.FocusedPage = ActivePage.PageName;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, currentPage, strategyPage, strategyPath);
                throw;
            }
        }

        /// <summary>
        ///     Loads the pages left from the last session
        /// </summary>
        private void RestoreSession()
        {
            IStrategy strategy = default;
            try
            {
                // Add the auxiliary pages, which can be either left, lower or right.
                foreach (string pageName in _settings.UiSession.AuxiliaryPages)
                {
                    // Saved side-page names are filtered against the known page names.
                    // CreateAuxiliaryPage is called directly because the names are already in
                    // AuxiliaryPages, where AddAuxiliaryPage would only try to select them.
                    if (ForexStrategyBuilder.Infrastructure.KnownPageNames.KnownPages.Contains(pageName))
                    {
                        CreateAuxiliaryPage(pageName, null);
                    }
                }

                // Add the pages in the central region -this will select the last active page-
                if (_settings.SaveAndRestoreLastSession &&
                    _settings.UiSession.MainPages.Count + _settings.UiSession.Strategies.Count > 0)
                {

                    // Add the central pages
                    foreach (PageId pageId in _settings.UiSession.MainPages)
                    {
                        // Add container page
                        if (string.IsNullOrEmpty(pageId.SubPageName))
                        {
                            // A saved page without a subpage is reopened in its saved region. For
                            // a subpage, the saved page name is the container, and it is used as
                            // the region in NavigateToPage, the same way
                            // PageFactory_PageNavigationRequest treats container names. Both names
                            // must be known, so unknown entries in the settings are skipped.
                            if (ForexStrategyBuilder.Infrastructure.KnownRegionNames.KnownRegions.Contains(
                                    pageId.RegionName) &&
                                ForexStrategyBuilder.Infrastructure.KnownPageNames.KnownPages.Contains(pageId.PageName))
                            {
                                _pageFactory.NavigateToPage(pageId.PageName, pageId.RegionName, null);
                            }
                        }
                        // Add subpage of a container
                        else if (ForexStrategyBuilder.Infrastructure.KnownRegionNames.KnownRegions.Contains(
                                    pageId.PageName) &&
                                ForexStrategyBuilder.Infrastructure.KnownPageNames.KnownPages.Contains(pageId.SubPageName))
                        {
                            _pageFactory.NavigateToPage(pageId.SubPageName, pageId.PageName, null);
                        }
                    }

                    // Add the strategy pages
                    foreach (string strategyPath in _settings.UiSession.Strategies)
                    {
                        // Strategy files that no longer exist, or that load as null, are skipped.
                        // The rest go through AddStrategy, so a file whose strategy name is
                        // already held only selects the existing tab.
                        if (_ioHelper.FileExists(strategyPath))
                        {
                            strategy = _strategyManager.LoadStrategy(strategyPath);
                            if (strategy != null)
                            {
                                AddStrategy(strategy);
                            }
                        }
                    }
                }
                else if (_settings.OpenStartPageAtStartup)
                {
                    // Open the start page
                    CreateCentralRegionPage("Start Page", null);
                }

                // Trader auto-run is requested after the pages are in place, through the Control
                // Panel container with true as its data. The saved focused page is selected last;
                // if that tab was not reopened, this step selects nothing.
                if (_settings.IsTraderAutoRun)
                {
                    // Start the trader
                    _pageFactory.NavigateToPage("Auto Start", "Control Panel", true);
                }

                // Set a focused page
                SelectCentralRegionPage(_settings.UiSession.FocusedPage);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategy);
                throw;
            }
        }

        /// <summary>
        ///     Handles the event of changing the document status of a strategy
        /// </summary>
        private void StrategyHolder_DocStatusChanged(object sender, DocStatusChangedEventArgs e)
        {
            // Shows or hides the unsaved marker on the strategy's tab whenever the holder reports
            // a change in document status.
            try
            { _workspace.MainTabControl.SetAsterisk(e.StrategyName, e.DocStatus.IsDirty); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Shows the folder of the strategy in Windows Explorer
        /// </summary>
        private void OpenStrategyFolder(string strategyName)
        {
            string folderPath = default;
            try
            {
                // For a strategy the holder has no path for, the strategies folder is opened;
                // otherwise the folder containing its file is opened.
                folderPath = _strategyHolder.StrategyPath(strategyName);
                if (string.IsNullOrEmpty(folderPath))
                {
                    folderPath = _dirStructure.PathStrategies;
                }
                else
                {
                    folderPath = Path.GetDirectoryName(folderPath);
                }

                // Start Windows Explorer
                if (!string.IsNullOrEmpty(folderPath))
                {
                    Process.Start(folderPath);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName, folderPath);
                throw;
            }
        }

        /// <summary>
        ///     Copies the path of the strategy file to the clipboard
        /// </summary>
        private void CopyStrategyPath(string strategyName)
        {
            try
            {
                // Copies the strategy's stored path. When the holder returns null, it copies the
                // path the strategy would have in the strategies folder; for example, strategy "A"
                // gives a path ending in \A.xml.
                Clipboard.SetText(_strategyHolder.StrategyPath(strategyName) ??
                                  Path.Combine(_dirStructure.PathStrategies, strategyName + ".xml"));
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName);
                throw;
            }
        }

        /// <summary>
        ///     Handles the event of sending a warning message
        /// </summary>
        private void EventAggregator_WarningMessageSend(object sender, WarningMessageEventArgs e)
        {
            // The event arguments are passed to the view's warning bar as they are.
            try
            { _workspace.ShowWarningMessage(e); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, sender, e); throw; }
        }

        /// <summary>
        ///     Handles Event. Opens a url with help in hte default web browser.
        /// </summary>
        private void EventAggregator_ContextHelpClicked(object sender, EventArgs e)
        {
            string tag = default;
            string webTag = default;
            IPage page = default;
            try
            {
                // The help tag starts as the general guide and is narrowed to whichever side
                // region has focus, checked in the order left, lower, right. If none has focus, it
                // falls back to the selected central tab, using the subpage name for container
                // pages. The tag is then lower-cased with spaces turned into underscores, so "Data
                // Download" becomes "data_download".
                tag = "fsbpro_guide";

                if (_workspace.LeftRegionPages.Any() && _workspace.IsLeftTabControlFocused)
                {
                    tag = _workspace.LeftTabControlSelectedPageName;
                }
                else if (_workspace.LowerRegionPages.Any() && _workspace.IsLowerTabControlFocused)
                {
                    tag = _workspace.LowerTabControlSelectedPageName;
                }
                else if (_workspace.RightRegionPages.Any() && _workspace.IsRightTabControlFocused)
                {
                    tag = _workspace.RightTabControlSelectedPageName;
                }
                else if (_workspace.MainTabControl.TabPages.Any())
                {
                    page = _workspace.MainTabControl.TabPages[_workspace.MainTabControl.SelectedIndex];
                    tag = page.IsContainer ? page.SubPageName : page.PageName;
                }

                // Convert the tag
                webTag = tag.Replace(' ', '_').ToLower();

                _webService.GoToWebTag(webTag);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, tag, webTag, page);
                throw;
            }
        }

        /// <summary>
        ///     Asks the user to download or import history data after installing the program
        /// </summary>
        private void AskForHistoryDataDownload()
        {
            string caption = default;
            string message = default;
            try
            {
                // History data download dialog
                caption = _translationManager.T("General", "History Data Download");
                // The first sentence is joined to the separately translated question by a blank
                // line, and that whole string is what the outer T call looks up. Answering Yes
                // opens the Data Download subpage of the History Center.
                message = _translationManager.T("General",
                    "You can download or import history data for backtesting from the program's History Center." +
                    Environment.NewLine + Environment.NewLine +
                    _translationManager.T("General", "Do you want to download forex data now?"));
                if (_dialogService.ShowYesNoMessage(message, caption) == DialogResult.Yes)
                {
                    _pageFactory.NavigateToPage("Data Download", "History Center", null);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, caption, message);
                throw;
            }
        }

        /// <summary>
        ///     Registers the events raised by the event aggregator.
        /// </summary>
        private void SubscribeEvents()
        {            
            try
            {
                // Each subscription here has a matching removal in PageFactory_MainFormClosed. A
                // handler added to one list needs adding to the other, or it stays attached after
                // the form closes.
                _eventAggregator.OpenStrategyClicked += EventAggregator_OpenStrategyClicked;
                _eventAggregator.OpenStrategyDefaultClicked += EventAggregator_OpenStrategyDeafultClicked;
                _eventAggregator.LoadStrategyClicked += EventAggregator_LoadStrategyClicked;
                _eventAggregator.StrategyLoadRequest += EventAggregator_StrategyLoadRequest;
                _eventAggregator.StrategySaveAsRequest += EventAggregator_StrategySaveAsRequest;

                _eventAggregator.SaveAsExpertAdvisorClicked += EventAggregator_SaveAsExpertAdvisorClicked;
                _eventAggregator.ImportExpertAdvisorClicked += EventAggregator_ImportExpertAdvisorClicked;
                _eventAggregator.LoadExpertAdvisorClicked += EventAggregator_LoadExpertAdvisorClicked;

                _eventAggregator.OpenFromTemplateClicked += EventAggregator_OpenFromTemplateClicked;
                _eventAggregator.SaveAsTemplateClicked += EventAggregator_SaveAsTemplateClicked;

                _eventAggregator.NewStrategyClicked += EventAggregator_NewStrategyClicked;
                _eventAggregator.StrategyImporting += EventAggregator_StrategyImporting;
                _eventAggregator.StrategyRenamed += EventAggregator_StrategyRenamed;
                _eventAggregator.SaveStrategyClicked += EventAggregator_SaveStrategyClicked;
                _eventAggregator.SaveAsStrategyClicked += EventAggregator_SaveAsStrategyClicked;
                _eventAggregator.SaveAllStrategyClicked += EventAggregator_SaveAllStrategyClicked;
                _eventAggregator.CopyStrategyClick += EventAggregator_CopyStrategyClick;
                _eventAggregator.PasteStrategyClick += EventAggregator_PasteStrategyClick;
                _eventAggregator.StrategyBusyChanged += EventAggregator_StrategyBusyChanged;

                _eventAggregator.WarningMessageSend += EventAggregator_WarningMessageSend;

                _eventAggregator.ContextHelpClicked += EventAggregator_ContextHelpClicked;

                _strategyHolder.DocStatusChanged += StrategyHolder_DocStatusChanged;

                _pageFactory.MainFormShown += PageFactory_MainFormShown;
                _pageFactory.MainFormClosing += PageFactory_MainFormClosing;
                _pageFactory.PageNavigationRequest += PageFactory_PageNavigationRequest;
                _pageFactory.ClosePageRequest += PageFactory_ClosePageRequest;
                _pageFactory.MainFormClosed += PageFactory_MainFormClosed;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        ///     Unregisters the events raised by the event aggregator.
        /// </summary>
        private void PageFactory_MainFormClosed(object sender, EventArgs e)
        {
            try
            {
                // Runs once the main form has closed and detaches the same handlers
                // SubscribeEvents attached, including this one.
                _eventAggregator.OpenStrategyClicked -= EventAggregator_OpenStrategyClicked;
                _eventAggregator.OpenStrategyDefaultClicked -= EventAggregator_OpenStrategyDeafultClicked;
                _eventAggregator.LoadStrategyClicked -= EventAggregator_LoadStrategyClicked;
                _eventAggregator.StrategyLoadRequest -= EventAggregator_StrategyLoadRequest;
                _eventAggregator.StrategySaveAsRequest -= EventAggregator_StrategySaveAsRequest;

                _eventAggregator.OpenFromTemplateClicked -= EventAggregator_OpenFromTemplateClicked;
                _eventAggregator.SaveAsTemplateClicked -= EventAggregator_SaveAsTemplateClicked;

                _eventAggregator.SaveAsExpertAdvisorClicked -= EventAggregator_SaveAsExpertAdvisorClicked;
                _eventAggregator.ImportExpertAdvisorClicked -= EventAggregator_ImportExpertAdvisorClicked;
                _eventAggregator.LoadExpertAdvisorClicked -= EventAggregator_LoadExpertAdvisorClicked;

                _eventAggregator.NewStrategyClicked -= EventAggregator_NewStrategyClicked;
                _eventAggregator.StrategyImporting -= EventAggregator_StrategyImporting;
                _eventAggregator.StrategyRenamed -= EventAggregator_StrategyRenamed;
                _eventAggregator.SaveStrategyClicked -= EventAggregator_SaveStrategyClicked;
                _eventAggregator.SaveAsStrategyClicked -= EventAggregator_SaveAsStrategyClicked;
                _eventAggregator.SaveAllStrategyClicked -= EventAggregator_SaveAllStrategyClicked;
                _eventAggregator.CopyStrategyClick -= EventAggregator_CopyStrategyClick;
                _eventAggregator.PasteStrategyClick -= EventAggregator_PasteStrategyClick;
                _eventAggregator.StrategyBusyChanged -= EventAggregator_StrategyBusyChanged;

                _eventAggregator.WarningMessageSend -= EventAggregator_WarningMessageSend;

                _eventAggregator.ContextHelpClicked -= EventAggregator_ContextHelpClicked;

                _strategyHolder.DocStatusChanged -= StrategyHolder_DocStatusChanged;

                _pageFactory.MainFormShown -= PageFactory_MainFormShown;
                _pageFactory.MainFormClosing -= PageFactory_MainFormClosing;
                _pageFactory.PageNavigationRequest -= PageFactory_PageNavigationRequest;
                _pageFactory.ClosePageRequest -= PageFactory_ClosePageRequest;
                _pageFactory.MainFormClosed -= PageFactory_MainFormClosed;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        #endregion Strategy Management


        #region Implementation of workspace interface

        /// <summary>
        ///     Notifies the presenter that an auxiliary page has changed (i.e changed an indicator)
        /// </summary>
        public void ChangedAuxiliaryPage(PageNavigationEventArgs pageNavigationEventArgs)
        {
            try
            {
                // Forwards a side page's change notification to the page factory unchanged.
                _pageFactory.OnAuxiliaryPageChanged(pageNavigationEventArgs);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageNavigationEventArgs);
                throw;
            }
        }

        /// <summary>
        ///     Sets the view.
        /// </summary>
        /// <param name="workspace">The view to be controlled.</param>
        public void SetView(IWorkspace workspace)
        {
            try
            {
                // A null view is refused; a non-null one replaces any earlier view.
                if (workspace == null)
                    throw new ArgumentNullException("workspace");
                _workspace = workspace;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, workspace);
                throw;
            }
        }

        /// <summary>
        ///     Executes when the view is loaded.
        /// </summary>
        public void OnLoad()
        {
            try
            {
                // Handlers are attached before the session is restored. Strategies reopened by
                // RestoreSession can therefore already raise events this presenter handles, such
                // as document-status changes that set tab asterisks.
                SubscribeEvents();

                _splashScreenManager.SendStatusRecord("- loading strategies...");
                RestoreSession();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        ///     Gets or sets the width of left sidebar.
        /// </summary>
        public int LeftSidebarWidth
        {
            get
            {
                // Written by the view and read by PageFactory_MainFormClosing; the value is stored
                // as given, with no range check. The other two size properties work the same way.
                try
                { return _leftSidebarWidth; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this); throw; }
            }
            set
            {
                try
                { _leftSidebarWidth = value; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this, value); throw; }
            }
        }

        /// <summary>
        ///     Gets or sets the width of right sidebar.
        /// </summary>
        public int RightSidebarWidth
        {
            get
            {
                try
                { return _rightSidebarWidth; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this); throw; }
            }
            set
            {
                try
                { _rightSidebarWidth = value; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this, value); throw; }
            }
        }

        /// <summary>
        ///     Gets or sets the height of the lower region.
        /// </summary>
        public int LowerRegionHeight
        {
            get
            {
                try
                { return _lowerRegionHeight; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this); throw; }
            }
            set
            {
                try
                { _lowerRegionHeight = value; }
                catch (Exception exception)
                { ExceptionManager.Publish(exception, this, value); throw; }
            }
        }

        /// <summary>
        ///     Handles the command request the context menu of MainTabControl
        /// </summary>
        public void MainTabControl_ContextMenuItemClicked(string command)
        {
            IStrategyPage strategyPage = default;
            string saveMessage = default;
            string saveAsMessage = default;
            try
            {
                // Close file
                switch (command)
                {
                    // The three close commands work on tabs of any kind. Every other command needs
                    // a strategy page to be active and is ignored otherwise, as are unknown
                    // commands.
                    case "Close":
                        CloseCurrentPage();
                        break;
                    case "CloseOthers":
                        CloseOtherPages();
                        break;
                    case "CloseAll":
                        CloseAllPages();
                        break;
                    default:
                        strategyPage = ActivePage as IStrategyPage;
                        if (strategyPage == null)
                        {
                            return;
                        }

                        switch (command)
                        {
                            case "Save":
                                // Save and SaveAs are gated by professional mode and otherwise
                                // show the license dialog. Clone, CopyPath and OpenDir have no
                                // such gate.
                                if (_settings.IsProfessionalMode)
                                {
                                    _strategyManager.SaveStrategy(strategyPage.StrategyName);
                                }
                                else
                                {
                                    saveMessage = _translationManager.T("General", "You can save your strategy after purchasing a license.");
                                    _dialogService.LicenseRequired(saveMessage);
                                }

                                break;
                            case "SaveAs":
                                if (_settings.IsProfessionalMode)
                                {
                                    _strategyManager.SaveAsStrategy(strategyPage.StrategyName);
                                }
                                else
                                {
                                    saveAsMessage = _translationManager.T("General", "You can save your strategy after purchasing a license.");
                                    _dialogService.LicenseRequired(saveAsMessage);
                                }

                                break;
                            case "Clone":
                                CloneStrategy(strategyPage.StrategyName);
                                break;
                            case "CopyPath":
                                CopyStrategyPath(strategyPage.StrategyName);
                                break;
                            case "OpenDir":
                                OpenStrategyFolder(strategyPage.StrategyName);
                                break;
                        }

                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, command, strategyPage, saveMessage, saveAsMessage);
                throw;
            }
        }

        /// <summary>
        ///     Informs the page factory that the selected page has changed
        /// </summary>
        public void MainTabControl_SelectedPageChanged(string pageName)
        {
            IStrategyPage strategyPage = default;
            int pagesCount = default;
            try
            {
                // The holder's active strategy follows the selected tab only for strategy pages
                // whose strategy it still holds. Selecting any other page leaves the previous
                // active strategy in place.
                strategyPage = ActivePage as IStrategyPage;
                if (strategyPage != null && _strategyHolder.IsStrategy(strategyPage.StrategyName))
                {
                    _strategyHolder.ActiveStrategyName = strategyPage.StrategyName;
                }

                pagesCount = _workspace.MainTabControl.TabPages.Count;
                _pageFactory.OnSelectedPageChanged(pageName, pagesCount);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, strategyPage, pagesCount);
                throw;
            }
        }

        /// <summary>
        ///     Informs the page factory that the tab has closed
        /// </summary>
        public void TabPage_OnClosing(string pageName)
        {
            int pagesCount = default;
            string selectedPageName = default;
            try
            {
                // ClosePage runs both confirmations and may keep the tab. This method raises
                // OnPageClosed with the current count either way, in addition to the call
                // ClosePage makes itself when it removes the tab.
                ClosePage(pageName);
                pagesCount = _workspace.MainTabControl.TabPages.Count;
                _pageFactory.OnPageClosed(pageName, pagesCount);

                // No tabs
                if (pagesCount == 0)
                {
                    return;
                }

                // Set the active strategy
                selectedPageName = _workspace.MainTabControl.TabPages[_workspace.MainTabControl.SelectedIndex].PageName;
                // The newly selected tab's page name is used as a strategy name. This works
                // because strategy tabs carry their strategy name as their page name.
                if (_strategyHolder.IsStrategy(selectedPageName))
                {
                    _strategyHolder.ActiveStrategyName = selectedPageName;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName, pagesCount, selectedPageName);
                throw;
            }
        }

        /// <summary>
        ///     A container page calls this method when an auxiliary container page closes
        /// </summary>
        public void ClosingAuxiliaryPage(string pageName)
        {
            try
            {
                // Dropping the name lets a later AddAuxiliaryPage create the page again, and it
                // keeps the page out of the next session's restore.
                _settings.UiSession.AuxiliaryPages.Remove(pageName);
                _pageFactory.OnClosingAuxiliaryPage(pageName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageName);
                throw;
            }
        }

        /// <summary>
        ///     Handles WarningBar_NavLinkClicked event from the workspace
        /// </summary>
        public void WarningBar_NavLinkClicked(object tag)
        {
            // The tag's string form is used as the web tag exactly as it is, without the
            // lower-casing and underscore conversion done for context help.
            try
            { _webService.GoToWebTag(tag.ToString()); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, tag); throw; }
        }
        
        /// <summary>
        ///     Handles WarningBar_NavButtonClicked event from the workspace
        /// </summary>
        public void WarningBar_NavButtonClicked(object tag, object subTag)
        {
            string pageName = default;
            IPage page = default;
            try
            {
                // If the selected central tab already shows the requested page, as either its page
                // or its subpage, nothing happens. Otherwise subTag names the region or container,
                // so a subpage opens inside its container. A negative SelectedIndex means there is
                // no selection, and the check is skipped.
                pageName = tag.ToString();
                if (_workspace.MainTabControl.SelectedIndex >= 0)
                {
                    page = _workspace.MainTabControl.TabPages[_workspace.MainTabControl.SelectedIndex];
                    if (page.PageName == pageName || page.SubPageName == pageName)
                    {
                        return;
                    }
                }

                // Sets a subpage in
                _pageFactory.NavigateToPage(pageName, subTag.ToString(), null);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, tag, subTag, pageName, page);
                throw;
            }
        }

        #endregion Implementation of Workspace interface


        #region Private Method

        private ITraderActions GetTraderActions(int connectionId)
        {
            // Wraps the trader manager call so it can be passed as a method group to Select in
            // ConfirmConnectionsClosing, while failures are still published with the connection
            // id.
            try { return _traderManager.GetTraderActions(connectionId); }
            catch (Exception exception)
            { ExceptionManager.Publish(exception, this, connectionId); throw; }
        }

        #endregion Private Method
    }
}
