/*
 * Drives the main window from application state and turns its menu and toolbar commands into
 * requests to other services. SetView must be called first: it stores the view, puts every command
 * into its empty state, subscribes handlers to the logger, undo manager, event aggregator,
 * strategy holder and page factory, and then fills the language list. After that, incoming events
 * set the save, close, copy, recalculate and trade-all buttons, the busy text, the account text
 * and the warning indicator. Each connection's trade-strip updates are turned into
 * StrategyBusyChanged events, which this same class then consumes to build the busy text. Closing
 * the main form removes every subscription made in SetView.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Composition
{
    /// <summary>
    /// All event handlers are attached inside SetView, after mainComposition has been assigned, so
    /// every event-driven update below finds a view to write to. State shared across handlers is
    /// small: isOutputLogShown, tradingStatuses and the strategy holder's BusyStatusDictionary.
    /// </summary>
    public class MainCompositionPresenter : IMainCompositionPresenter
    {
        /// <summary>
        /// Last trading state this presenter reported for each strategy name, either Ready or
        /// Trading. It lets UpdateTradingStatuses raise an event only when a strategy's
        /// state actually flips, not on every trade-strip update.
        /// </summary>
        private readonly ConcurrentDictionary<string, BusyStatus> tradingStatuses;

        /// <summary>
        /// Used for the license-required prompt that the professional-mode gate shows, and for the
        /// license and about boxes.
        /// </summary>
        private readonly IDialogService dialogService;

        /// <summary>
        /// Supplies the user-files folder that the folder-opening and installer commands build
        /// their paths from.
        /// </summary>
        private readonly IDirStructure dirStructure;

        private readonly IEaManager eaManager;

        private readonly ITranslationManager translationManager;

        /// <summary>
        /// Both a source of events, which this class subscribes to in SubscribeToEvents, and the
        /// channel for most commands, which raise requests here instead of doing the work
        /// themselves.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        private readonly IIoHelper ioHelper;

        private readonly ILogger logger;

        /// <summary>
        /// Raises page lifecycle events and receives every NavigateToPage and ClosePage call. Page
        /// names and region names are passed to it as plain strings, for example Output Log with
        /// LowerRegion.
        /// </summary>
        private readonly IPageFactory pageFactory;

        private readonly ISettings settings;

        /// <summary>
        /// Owns BusyStatusDictionary. This class writes to it when StrategyBusyChanged or
        /// StrategyRenamed arrives and reads it to build the busy text.
        /// </summary>
        private readonly IStrategyHolder strategyHolder;

        /// <summary>
        /// Queried for the current connection ids and the trader actions of each id. The
        /// Connections array is read again on every refresh; it is not cached.
        /// </summary>
        private readonly ITraderManager traderManager;

        private readonly IUndoManager undoManager;

        private readonly IWebService webService;

        /// <summary>
        /// True while the output log is the page shown in the lower region. While it is set,
        /// Logger_RecordLogged leaves the warning indicator alone because the log is already in
        /// view. LowerRegionPageShown and AuxiliaryPageChanged set or clear it;
        /// ClosingAuxiliaryPage only clears it.
        /// </summary>
        private bool isOutputLogShown;

        /// <summary>
        /// Null until SetView assigns it. Every handler and several commands dereference it without
        /// a check.
        /// </summary>
        private IMainComposition mainComposition;

        /// <summary>
        /// Rejects each null dependency with an ArgumentNullException that names the parameter, so
        /// the rest of the class uses the fields without null checks. The constructor subscribes to
        /// nothing; that waits until SetView has a view.
        /// </summary>
        public MainCompositionPresenter(ISettings settings, IPageFactory pageFactory, IEventAggregator eventAggregator,
                                        IUndoManager undoManager, ILogger logger, IStrategyHolder strategyHolder,
                                        ITraderManager traderManager, IWebService webService, IDialogService dialogService,
                                        IDirStructure dirStructure, IIoHelper ioHelper, IEaManager eaManager,
                                        ITranslationManager translationManager)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (pageFactory == null)
            {
                throw new ArgumentNullException("pageFactory");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (undoManager == null)
            {
                throw new ArgumentNullException("undoManager");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (strategyHolder == null)
            {
                throw new ArgumentNullException("strategyHolder");
            }

            if (traderManager == null)
            {
                throw new ArgumentNullException("traderManager");
            }

            if (webService == null)
            {
                throw new ArgumentNullException("webService");
            }

            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }

            if (dirStructure == null)
            {
                throw new ArgumentNullException("dirStructure");
            }

            if (ioHelper == null)
            {
                throw new ArgumentNullException("ioHelper");
            }

            if (eaManager == null)
            {
                throw new ArgumentNullException("eaManager");
            }

            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            this.settings = settings;
            this.pageFactory = pageFactory;
            this.eventAggregator = eventAggregator;
            this.undoManager = undoManager;
            this.logger = logger;
            this.strategyHolder = strategyHolder;
            this.traderManager = traderManager;
            this.webService = webService;
            this.dialogService = dialogService;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.eaManager = eaManager;
            this.translationManager = translationManager;
            // Starts empty, so the first UpdateTradingStatuses treats every name it sees as having
            // been Ready before.
            tradingStatuses = new ConcurrentDictionary<string, BusyStatus>();
        }

        #region IMainCompositionPresenter Members

        /// <summary>
        /// The order of steps is needed. The field must be set before InitializeView writes the
        /// initial state and before any subscribed handler can fire. SetLanguages fills the
        /// language list and its selection before Translate runs, so translation covers the final
        /// menu.
        /// </summary>
        public void SetView(IMainComposition mainComposition)
        {
            try
            {
                if (mainComposition == null)
                {
                    throw new ArgumentNullException("mainComposition");
                }

                this.mainComposition = mainComposition;
                InitializeView();
                SubscribeToEvents();
                SetLanguages();
                this.mainComposition.Translate();
            }
            catch (Exception ex)
            {
                // The failure is passed with the view to ExceptionManager.Publish, and a bare
                // throw rethrows it with its original stack trace. Most members below use the same
                // publish-and-rethrow pattern.
                ExceptionManager.Publish(ex, mainComposition);
                throw;
            }
        }

        /// <summary>
        /// Writes the language to settings but does not retranslate the open view. The user is
        /// told, through an information-level warning event, that a restart applies it. title and
        /// message are declared outside the try so that a failure can publish them.
        /// </summary>
        public void SetSelectedLanguage(string language)
        {
            string title = default(string), message = default(string);
            try
            {
                settings.Language = language;

                title = translationManager.T("General", "Language was Changed");
                message = translationManager.T("General", "Restart the program to activate the new language.");

                eventAggregator.OnWarningMessageSend(new WarningMessageEventArgs(title, message, WarningType.Information));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, language, title, message);
                throw;
            }
        }

        /// <summary>
        /// Shows the output log and hides the warning indicator. Only this method and
        /// InitializeView ever set the indicator hidden; Logger_RecordLogged only makes it visible.
        /// </summary>
        public void WarningStatus_Click()
        {
            try
            {
                pageFactory.NavigateToPage("Output Log", "LowerRegion", null);
                mainComposition.WarningStatusVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Puts the view into its no-document state. Toolbar and status bar visibility come from
        /// settings. Every save, close, copy, trade-all and recalculate command is disabled, the
        /// warning is hidden and the status texts are blank. Later page, strategy and connection
        /// events enable commands as they become valid.
        /// </summary>
        private void InitializeView()
        {
            try
            {
                mainComposition.IsMainToolbarVisible = settings.IsMainToolbarVisible;
                mainComposition.IsStatusbarVisible = settings.IsStatusbarVisible;

                mainComposition.SaveAllEnabled(false);
                mainComposition.SaveAsEnabled(false);
                mainComposition.SaveEnabled(false);
                mainComposition.CloseEnabled(false);
                mainComposition.CloseAllEnabled(false);
                mainComposition.CopyStrategyEnable(false);

                mainComposition.StartTradeAllEnabled(false);
                mainComposition.StopTradeAllEnabled(false);

                mainComposition.RecalculateEnabled(false);

                mainComposition.WarningStatusVisible = false;

                mainComposition.UpdateAccountStatus(string.Empty);
                mainComposition.UpdateDynamicInfo(string.Empty);
                // The empty second argument is the tooltip. It matches what UpdateBusyStatus sends
                // when nothing is busy.
                mainComposition.UpdateBusyStatus("Ready", string.Empty);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Each handler added here has a matching removal in PageFactory_MainFormClosed. Any new
        /// subscription needs its removal added there as well, or the handler keeps this presenter
        /// reachable from the source.
        /// </summary>
        private void SubscribeToEvents()
        {
            try
            {
                logger.RecordLogged += Logger_RecordLogged;

                undoManager.UndoAvailable += UndoManager_UndoAvailable;
                undoManager.UndoNotAvailable += UndoManager_UndoNotAvailable;
                undoManager.RedoAvailable += UndoManager_RedoAvailable;
                undoManager.RedoNotAvailable += UndoManager_RedoNotAvailable;

                eventAggregator.MessagePosted += EventAggregator_MessagePosted;
                eventAggregator.AccountUpdated += EventAggregator_AccountUpdated;
                eventAggregator.TraderConnectionOpened += EventAggregator_TraderConnectionOpened;
                eventAggregator.TraderConnectionClosing += EventAggregator_TraderConnectionClosing;
                eventAggregator.TraderConnectionClosed += EventAggregator_TraderConnectionClosed;
                eventAggregator.DynamicInfoUpdate += EventAggregator_EvDynamicInfoUpdate;
                eventAggregator.StrategyBusyChanged += EventAggregator_StrategyBusyChanged;
                eventAggregator.StrategyRenamed += EventAggregator_StrategyRenamed;

                strategyHolder.ActiveStrategyNameChanged += StrategyHolder_ActiveStrategyNameChanged;
                strategyHolder.DocStatusChanged += StrategyHolder_DocStatusChanged;

                pageFactory.SelectedPageChanged += PageFactory_EvSelectedPageChanged;
                pageFactory.StrategyPageCreated += PageFactory_StrategyPageCreated;
                pageFactory.NoneStrategyPageCreated += PageFactory_NoneStrategyPageCreated;
                pageFactory.PageClosed += PageFactory_PageClosed;

                // These three events keep isOutputLogShown in line with what the lower region
                // displays.
                pageFactory.LowerRegionPageShown += PageFactory_LowerRegionPageShown;
                pageFactory.ClosingAuxiliaryPage += PageFactory_ClosingAuxiliaryPage;
                pageFactory.AuxiliaryPageChanged += PageFactory_AuxiliaryPageChanged;

                // The teardown handler is itself one of the subscriptions, and it removes itself
                // when it runs.
                pageFactory.MainFormClosed += PageFactory_MainFormClosed;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the SetView subscriptions one for one, including this handler. The
        /// per-connection TradeStripUpdated handlers are not on this list;
        /// EventAggregator_TraderConnectionClosing detaches them for each connection.
        /// </summary>
        private void PageFactory_MainFormClosed(object sender, EventArgs e)
        {
            try
            {
                logger.RecordLogged -= Logger_RecordLogged;

                undoManager.UndoAvailable -= UndoManager_UndoAvailable;
                undoManager.UndoNotAvailable -= UndoManager_UndoNotAvailable;
                undoManager.RedoAvailable -= UndoManager_RedoAvailable;
                undoManager.RedoNotAvailable -= UndoManager_RedoNotAvailable;

                eventAggregator.MessagePosted -= EventAggregator_MessagePosted;
                eventAggregator.AccountUpdated -= EventAggregator_AccountUpdated;
                eventAggregator.TraderConnectionOpened -= EventAggregator_TraderConnectionOpened;
                eventAggregator.TraderConnectionClosing -= EventAggregator_TraderConnectionClosing;
                eventAggregator.TraderConnectionClosed -= EventAggregator_TraderConnectionClosed;
                eventAggregator.DynamicInfoUpdate -= EventAggregator_EvDynamicInfoUpdate;
                eventAggregator.StrategyBusyChanged -= EventAggregator_StrategyBusyChanged;
                eventAggregator.StrategyRenamed -= EventAggregator_StrategyRenamed;

                strategyHolder.ActiveStrategyNameChanged -= StrategyHolder_ActiveStrategyNameChanged;
                strategyHolder.DocStatusChanged -= StrategyHolder_DocStatusChanged;

                pageFactory.SelectedPageChanged -= PageFactory_EvSelectedPageChanged;
                pageFactory.StrategyPageCreated -= PageFactory_StrategyPageCreated;
                pageFactory.NoneStrategyPageCreated -= PageFactory_NoneStrategyPageCreated;
                pageFactory.PageClosed -= PageFactory_PageClosed;

                pageFactory.LowerRegionPageShown -= PageFactory_LowerRegionPageShown;
                pageFactory.ClosingAuxiliaryPage -= PageFactory_ClosingAuxiliaryPage;
                pageFactory.AuxiliaryPageChanged -= PageFactory_AuxiliaryPageChanged;

                pageFactory.MainFormClosed -= PageFactory_MainFormClosed;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Keeps only non-Ready entries in BusyStatusDictionary: a Ready status removes the name,
        /// and any other status inserts or overwrites it, after which the busy text is rebuilt. The
        /// Trading and Ready events raised by UpdateTradingStatuses also arrive here, so live
        /// trading shows in the status bar next to other activities. For example, Optimizing for A
        /// followed by Ready for A leaves no entry for A.
        /// </summary>
        private void EventAggregator_StrategyBusyChanged(object sender, StrategyBusyEventArgs e)
        {
            BusyStatus busyStatus = default(BusyStatus);
            string strategyName = default(string);
            BusyStatus removedStatus = default(BusyStatus);
            try
            {
                busyStatus = e.BusyStatus;
                strategyName = e.StrategyName;

                if (busyStatus == BusyStatus.Ready)
                {
                    // TryRemove returns false and changes nothing when the name has no entry, so a
                    // repeated Ready does nothing.
                    strategyHolder.BusyStatusDictionary.TryRemove(strategyName, out removedStatus);
                }
                else
                {
                    // The update delegate ignores the old value and returns the new status, so the
                    // latest report for a name always wins.
                    strategyHolder.BusyStatusDictionary.AddOrUpdate(strategyName, busyStatus, (string name, BusyStatus oldStatus) => busyStatus);
                }
                UpdateBusyStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, busyStatus, strategyName, removedStatus);
                throw;
            }
        }

        /// <summary>
        /// Builds the status bar busy text from BusyStatusDictionary and skips any entry whose
        /// value is Ready. With no entries left, the view shows a translated Ready and an empty
        /// tooltip. Otherwise the short text names one status and counts the others, and the
        /// tooltip lists every non-Ready entry on its own line.
        /// </summary>
        private void UpdateBusyStatus()
        {
            List<string> activities = default(List<string>);
            BusyStatus topActivity = default(BusyStatus);
            IEnumerator<KeyValuePair<string, BusyStatus>> enumerator = default(IEnumerator<KeyValuePair<string, BusyStatus>>);
            KeyValuePair<string, BusyStatus> keyValuePair = default(KeyValuePair<string, BusyStatus>);
            string fullActivity = default(string), statusBarActivity = default(string);
            try
            {
                activities = new List<string>();
                // SystemBusy is only a starting value. It is replaced as soon as a non-Ready entry
                // is seen, and with none the method returns before using it, so it never reaches
                // the view.
                topActivity = BusyStatus.SystemBusy;

                // Enumerating a ConcurrentDictionary takes no lock and does not throw if entries
                // change during the loop. The text may therefore miss a change made by another
                // thread while it is being built.
                enumerator = strategyHolder.BusyStatusDictionary.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        keyValuePair = enumerator.Current;

                        if (keyValuePair.Value != BusyStatus.Ready)
                        {
                            // string.Concat calls ToString on the enum value, so each line reads
                            // as the status name, three dots and the strategy name.
                            activities.Add(string.Concat(keyValuePair.Value, "... ", keyValuePair.Key));
                            topActivity = keyValuePair.Value;
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }

                if (activities.Count == 0)
                {
                    mainComposition.UpdateBusyStatus(translationManager.T("General", "Ready"), string.Empty);
                    return;
                }

                // Example: entries {A: Optimizing, B: Trading} give a tooltip of
                // "Optimizing... A\nTrading... B\n". The short text uses the last status
                // enumerated followed by "... (+1 more)".
                fullActivity = activities.Aggregate(string.Empty, (string current, string line) => current + line + Environment.NewLine);
                // Example with three entries: the translated format gets the last status seen and
                // 2, giving text such as Trading... (+2 more) if the translation keeps both
                // placeholders. A single entry skips translation and gives just Trading...
                statusBarActivity = activities.Count > 1 ? string.Format(translationManager.T("General", "{0}... (+{1} more)"), topActivity,
                                                                         activities.Count - 1) : string.Concat(topActivity, "...");
                mainComposition.UpdateBusyStatus(statusBarActivity, fullActivity);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, activities, topActivity, enumerator, keyValuePair, fullActivity, statusBarActivity);
                throw;
            }
        }

        /// <summary>
        /// Passes the info text to the view unchanged, with no formatting or translation.
        /// </summary>
        private void EventAggregator_EvDynamicInfoUpdate(object sender, DynamicInfoEventArgs e)
        {
            try
            {
                mainComposition.UpdateDynamicInfo(e.Info);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Only changes in LowerRegion count. Any other page shown there clears the flag, and
        /// changes in other regions leave it as it is.
        /// </summary>
        private void PageFactory_AuxiliaryPageChanged(object sender, PageNavigationEventArgs e)
        {
            try
            {
                if (e.RegionName == "LowerRegion")
                {
                    isOutputLogShown = e.PageName == "Output Log";
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// No region check is made here. Any page name other than Output Log clears the flag.
        /// </summary>
        private void PageFactory_LowerRegionPageShown(object sender, PageNavigationEventArgs e)
        {
            try
            {
                isOutputLogShown = e.PageName == "Output Log";
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Closing any other auxiliary page leaves the flag unchanged, so the log may still count
        /// as shown if it stays open.
        /// </summary>
        private void PageFactory_ClosingAuxiliaryPage(object sender, PageNavigationEventArgs e)
        {
            try
            {
                if (e.PageName == "Output Log")
                {
                    isOutputLogShown = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Reacts to one exact message text only. The comparison is ordinal and case-sensitive, so
        /// a reworded message no longer refreshes the language list.
        /// </summary>
        private void EventAggregator_MessagePosted(object sender, MessagePostedEventArgs e)
        {
            try
            {
                if (e.Message != "Language files updated.")
                {
                    return;
                }
                SetLanguages();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the language menu from the available translations. If the saved language is
        /// not among them, settings fall back to English before the selection is sent, so settings
        /// and menu agree after the call.
        /// </summary>
        private void SetLanguages()
        {
            List<string> languages = default(List<string>);
            try
            {
                languages = translationManager.GetAvailableTranslations().ToList();

                // List Contains uses case-sensitive string equality, so a saved name that differs
                // only in letter case counts as missing and is replaced.
                if (!languages.Contains(settings.Language))
                {
                    settings.Language = "English";
                }

                mainComposition.SetLanguages(languages);
                mainComposition.SetSelectedLanguage(settings.Language);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, languages);
                throw;
            }
        }

        /// <summary>
        /// Attaches the trade-strip handler to the new connection's trader actions. From then on,
        /// every trade-strip change on that connection refreshes trading states and the trade-all
        /// buttons.
        /// </summary>
        private void EventAggregator_TraderConnectionOpened(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                traderManager.GetTraderActions(e.ConnectionId).TradeStripUpdated += TraderActions_TradeStripUpdated;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Detaches the handler from the actions object returned for the same connection id.
        /// Removing a delegate that was never added leaves the event unchanged.
        /// </summary>
        private void EventAggregator_TraderConnectionClosing(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                traderManager.GetTraderActions(e.ConnectionId).TradeStripUpdated -= TraderActions_TradeStripUpdated;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// After a connection closes, the trade-all buttons are refreshed and trading states are
        /// worked out again. A name that is no longer on any listed connection is switched back to
        /// Ready if it was Trading. The account text is blanked only if no connections remain.
        /// </summary>
        private void EventAggregator_TraderConnectionClosed(object sender, TraderConnectionEventArgs e)
        {
            try
            {
                UpdateTradeAllButtons();
                UpdateTradingStatuses();
                ClearAccountStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Trading states are refreshed before the buttons. Each refresh reads the connections
        /// directly, so the two updates do not depend on each other.
        /// </summary>
        private void TraderActions_TradeStripUpdated(object sender, TradeStripEventArgs e)
        {
            try
            {
                UpdateTradingStatuses();
                UpdateTradeAllButtons();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Moves both the busy entry and the recorded trading state from the old name to the new
        /// one, so later comparisons under the new name use the right history. TryAdd does not
        /// overwrite: if the new name already has an entry, that entry stays and the moved value is
        /// dropped. busyStatus serves as the out variable for both moves.
        /// </summary>
        private void EventAggregator_StrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            BusyStatus busyStatus = default(BusyStatus);
            try
            {
                if (strategyHolder.BusyStatusDictionary.TryRemove(e.OldName, out busyStatus))
                {
                    strategyHolder.BusyStatusDictionary.TryAdd(e.NewName, busyStatus);
                }
                if (tradingStatuses.TryRemove(e.OldName, out busyStatus))
                {
                    tradingStatuses.TryAdd(e.NewName, busyStatus);
                }
                // The busy text contains strategy names, so it is rebuilt to show the new name.
                UpdateBusyStatus();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, busyStatus);
                throw;
            }
        }

        /// <summary>
        /// Works out which strategy names are trading on at least one connection. It raises
        /// StrategyBusyChanged only for names whose recorded state flips: Ready to Trading,
        /// or Trading to Ready.
        /// </summary>
        private void UpdateTradingStatuses()
        {
            List<string> realStrategyNames = default(List<string>), uiStrategyNames = default(List<string>);
            int[] connections = default(int[]), connectionIds = default(int[]);
            int connectionId = default(int), index = default(int);
            ITraderActions traderActions = default(ITraderActions);
            string strategyName = default(string);
            int idleConnectionId = default(int);
            ITraderActions idleTraderActions = default(ITraderActions);
            string idleStrategyName = default(string);
            List<string>.Enumerator enumerator = default(List<string>.Enumerator);
            string activeName = default(string), idleName = default(string);
            try
            {
                realStrategyNames = new List<string>();
                uiStrategyNames = new List<string>();

                // Connections is read once, and both passes walk that same array, so they see the
                // same connection ids.
                connections = traderManager.Connections;
                connectionIds = connections;

                // First pass: collects each distinct strategy name that is trading on at least one
                // connection.
                for (index = 0; index < connectionIds.Length; index++)
                {
                    connectionId = connectionIds[index];

                    traderActions = traderManager.GetTraderActions(connectionId);
                    strategyName = traderActions.StrategyName;

                    if (!realStrategyNames.Contains(strategyName) && traderActions.IsTrading)
                    {
                        realStrategyNames.Add(strategyName);
                    }
                }

                connectionIds = connections;

                // Second pass: collects names whose connections are idle, skipping any name
                // trading elsewhere. For example, if strategy A trades on connection 1 and is idle
                // on connection 2, it appears only in the first list and stays Trading.
                for (index = 0; index < connectionIds.Length; index++)
                {
                    idleConnectionId = connectionIds[index];

                    idleTraderActions = traderManager.GetTraderActions(idleConnectionId);
                    idleStrategyName = idleTraderActions.StrategyName;

                    if (!realStrategyNames.Contains(idleStrategyName) && !uiStrategyNames.Contains(idleStrategyName) && !idleTraderActions.IsTrading)
                    {
                        uiStrategyNames.Add(idleStrategyName);
                    }
                }

                enumerator = realStrategyNames.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        activeName = enumerator.Current;

                        // TryAdd records a name seen for the first time as Ready. Its first
                        // sighting while trading therefore counts as a change and raises Trading;
                        // a name already at Trading raises nothing.
                        tradingStatuses.TryAdd(activeName, BusyStatus.Ready);
                        if (tradingStatuses[activeName] == BusyStatus.Ready)
                        {
                            tradingStatuses[activeName] = BusyStatus.Trading;
                            // The event goes back through the aggregator, so
                            // EventAggregator_StrategyBusyChanged in this class stores Trading in
                            // BusyStatusDictionary and rebuilds the busy text.
                            eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(activeName, BusyStatus.Trading));
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }

                // Every remembered name in tradingStatuses that is in neither list joins the idle
                // list. This covers names whose connections have all gone, so they still get
                // switched back.
                uiStrategyNames.AddRange(tradingStatuses.Keys.Where(name => !realStrategyNames.Contains(name) && !uiStrategyNames.Contains(name)));

                enumerator = uiStrategyNames.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        idleName = enumerator.Current;

                        // For a name seen for the first time, TryAdd records Ready, and the check
                        // below then raises nothing.
                        tradingStatuses.TryAdd(idleName, BusyStatus.Ready);
                        // Only names previously marked active are switched back. Already-Ready
                        // names raise no event. Names no longer on any connection are treated
                        // as idle.
                        if (tradingStatuses[idleName] == BusyStatus.Trading)
                        {
                            tradingStatuses[idleName] = BusyStatus.Ready;
                            // Raising Ready makes EventAggregator_StrategyBusyChanged remove the
                            // name from BusyStatusDictionary. The name itself stays in
                            // tradingStatuses, now at Ready.
                            eventAggregator.OnStrategyBusyChanged(new StrategyBusyEventArgs(idleName, BusyStatus.Ready));
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, realStrategyNames, uiStrategyNames, connections, connectionIds, connectionId, index, traderActions, strategyName, idleConnectionId,
                              idleTraderActions, idleStrategyName, enumerator, activeName, idleName);
                throw;
            }
        }

        /// <summary>
        /// Start-all is enabled when at least one connection is connected but not trading, and
        /// Stop-all when at least one connection is trading. For example, connections {1 trading, 2
        /// connected and idle, 3 disconnected} enable both buttons; with no connections both are
        /// disabled.
        /// </summary>
        private void UpdateTradeAllButtons()
        {
            int[] connections = default(int[]);
            bool isAnyTrading = default(bool), isAnyIdleConnected = default(bool);
            int[] connectionIds = default(int[]);
            int connectionId = default(int);
            ITraderActions traderActions = default(ITraderActions);
            try
            {
                connections = traderManager.Connections;
                isAnyTrading = false;
                isAnyIdleConnected = false;

                connectionIds = connections;

                for (int i = 0; i < connectionIds.Length; i++)
                {
                    connectionId = connectionIds[i];
                    traderActions = traderManager.GetTraderActions(connectionId);

                    if (traderActions.IsTrading)
                    {
                        isAnyTrading = true;
                    }

                    // A disconnected connection that is not trading counts toward neither button.
                    if (!traderActions.IsTrading && traderActions.Data.IsConnected)
                    {
                        isAnyIdleConnected = true;
                    }
                }

                mainComposition.StartTradeAllEnabled(isAnyIdleConnected && connections.Length > 0);
                mainComposition.StopTradeAllEnabled(isAnyTrading);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, connections, isAnyTrading, isAnyIdleConnected, connectionIds, connectionId, traderActions);
                throw;
            }
        }

        /// <summary>
        /// Save All and the close buttons are refreshed on every close. The document commands are
        /// disabled only when no pages remain; otherwise they keep their state until a later
        /// selection or strategy event sets them.
        /// </summary>
        private void PageFactory_PageClosed(object sender, PageNavigationEventArgs e)
        {
            try
            {
                UpdateSaveAllButton();
                UpdateCloseButtons(e.TotalPages);

                if (e.TotalPages != 0)
                {
                    return;
                }

                mainComposition.RecalculateEnabled(false);
                mainComposition.SaveAsEnabled(false);
                mainComposition.SaveEnabled(false);
                mainComposition.CopyStrategyEnable(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Enables recalculate, save-as and copy only when the new page belongs to the active
        /// strategy. Save is not set here; it follows DocStatusChanged, ActiveStrategyNameChanged
        /// and SelectedPageChanged.
        /// </summary>
        private void PageFactory_StrategyPageCreated(object sender, PageNavigationEventArgs e)
        {
            try
            {
                UpdateCloseButtons(e.TotalPages);

                if (e.PageName != strategyHolder.ActiveStrategyName)
                {
                    return;
                }

                mainComposition.RecalculateEnabled(true);
                mainComposition.SaveAsEnabled(true);
                mainComposition.CopyStrategyEnable(true);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// A non-strategy page changes only the close buttons.
        /// </summary>
        private void PageFactory_NoneStrategyPageCreated(object sender, PageNavigationEventArgs e)
        {
            try
            {
                UpdateCloseButtons(e.TotalPages);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Sets every document command from the newly selected page. All are disabled for a
        /// non-strategy page, and Save also needs that strategy to be dirty. The &amp;&amp;
        /// operator skips StrategyIsDirty when the page is not a strategy.
        /// </summary>
        private void PageFactory_EvSelectedPageChanged(object sender, PageNavigationEventArgs e)
        {
            bool isStrategy = default(bool);
            try
            {
                UpdateSaveAllButton();
                UpdateCloseButtons(e.TotalPages);

                isStrategy = strategyHolder.IsStrategy(e.PageName);
                mainComposition.RecalculateEnabled(isStrategy);
                mainComposition.SaveAsEnabled(isStrategy);
                mainComposition.SaveEnabled(isStrategy && strategyHolder.StrategyIsDirty(e.PageName));
                mainComposition.CopyStrategyEnable(isStrategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, isStrategy);
                throw;
            }
        }

        /// <summary>
        /// Save All takes every strategy into account, but the single Save button changes only when
        /// the reported strategy is the active one. A status change in a background strategy leaves
        /// Save alone.
        /// </summary>
        private void StrategyHolder_DocStatusChanged(object sender, DocStatusChangedEventArgs e)
        {
            try
            {
                UpdateSaveAllButton();

                if (e.StrategyName == strategyHolder.ActiveStrategyName)
                {
                    mainComposition.SaveEnabled(e.DocStatus.IsDirty);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        private void StrategyHolder_ActiveStrategyNameChanged(object sender, StrategyChangedEventArgs e)
        {
            bool hasStrategy = default(bool), isDirty = default(bool);
            try
            {
                UpdateSaveAllButton();

                // hasStrategy is assigned inside the expression. Because && short-circuits, a null
                // or empty name gives false for both values without asking the holder. Switching
                // to no strategy therefore disables Save, Recalculate, Save As and Copy.
                isDirty = (hasStrategy = !string.IsNullOrEmpty(e.StrategyName)) && strategyHolder.StrategyIsDirty(e.StrategyName);
                mainComposition.SaveEnabled(isDirty);
                mainComposition.RecalculateEnabled(hasStrategy);
                mainComposition.SaveAsEnabled(hasStrategy);
                mainComposition.CopyStrategyEnable(hasStrategy);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, hasStrategy, isDirty);
                throw;
            }
        }

        private void EventAggregator_AccountUpdated(object sender, AccountUpdateEventArgs e)
        {
            string accountStatus = default(string);
            try
            {
                // Each amount is formatted with F2, two decimals in the current culture, after its
                // translated label. For example, balance 1000 and equity 998.5 give Balance
                // 1000.00, Equity 998.50 and so on when the culture uses a decimal point.
                accountStatus = string.Format("{0} {1:F2}, {2} {3:F2}, {4} {5:F2}, {6} {7:F2}", new object[]
                                                                                      {
                                                                                          translationManager.T("Statistics", "Balance"),
                                                                                          e.Balance,
                                                                                          translationManager.T("Statistics", "Equity"),
                                                                                          e.Equity,
                                                                                          translationManager.T("Statistics", "Free Margin"),
                                                                                          e.FreeMargin,
                                                                                          translationManager.T("Statistics", "Profit"),
                                                                                          e.Profit
                                                                                      });

                mainComposition.UpdateAccountStatus(accountStatus);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, accountStatus);
                throw;
            }
        }

        /// <summary>
        /// Clears the account text only after the last connection has gone. While any connection
        /// remains, the earlier text stays until the next AccountUpdated.
        /// </summary>
        private void ClearAccountStatus()
        {
            try
            {
                if (traderManager.Connections.Length == 0)
                {
                    mainComposition.UpdateAccountStatus(string.Empty);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// The four undo and redo handlers only copy availability into the view. Their event
        /// arguments, including the strategy named in them, are not read.
        /// </summary>
        private void UndoManager_UndoAvailable(object sender, StrategyChangedEventArgs e)
        {
            try
            {
                mainComposition.UndoAvailable(true);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        private void UndoManager_UndoNotAvailable(object sender, StrategyChangedEventArgs e)
        {
            try
            {
                mainComposition.UndoAvailable(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        private void UndoManager_RedoAvailable(object sender, StrategyChangedEventArgs e)
        {
            try
            {
                mainComposition.RedoAvailable(true);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        private void UndoManager_RedoNotAvailable(object sender, StrategyChangedEventArgs e)
        {
            try
            {
                mainComposition.RedoAvailable(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Shows the warning indicator for Warning and Error records unless the output log is
        /// already shown. Each record overwrites the indicator's tag and text, so a Warning logged
        /// after an Error replaces the error message. Records with any other tag leave it as it is.
        /// </summary>
        private void Logger_RecordLogged(object sender, LoggerEventArgs e)
        {
            LoggerTags tag = default(LoggerTags);
            try
            {
                if (isOutputLogShown)
                {
                    return;
                }

                tag = e.Record.Tag;
                switch (tag)
                {
                    case LoggerTags.Warning:
                    {
                        mainComposition.UpdateWarningStatus(e.Record.Tag, translationManager.T("General", "Warnings occurred. Click here for more details."));
                        mainComposition.WarningStatusVisible = true;
                        return;
                    }
                    case LoggerTags.Error:
                    {
                        mainComposition.UpdateWarningStatus(e.Record.Tag, translationManager.T("General", "Errors occurred. Click here for more details."));
                        mainComposition.WarningStatusVisible = true;
                        return;
                    }
                    default:
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, tag);
                throw;
            }
        }

        /// <summary>
        /// Any stops at the first dirty strategy. With no strategies it returns false and Save All
        /// is disabled.
        /// </summary>
        private void UpdateSaveAllButton()
        {
            bool isAnyDirty = default(bool);
            try
            {
                // The method group IsStrategyDirty is used as the predicate, so a failing check is
                // published with the name that caused it.
                isAnyDirty = strategyHolder.StrategyNames.Any(IsStrategyDirty);
                mainComposition.SaveAllEnabled(isAnyDirty);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, isAnyDirty);
                throw;
            }
        }

        /// <summary>
        /// Close and Close All follow the same rule: both are enabled while at least one page is
        /// counted.
        /// </summary>
        private void UpdateCloseButtons(int totalPages)
        {
            try
            {
                mainComposition.CloseEnabled(totalPages > 0);
                mainComposition.CloseAllEnabled(totalPages > 0);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, totalPages);
                throw;
            }
        }

        /// <summary>
        /// Like most commands below, this only raises a request on the aggregator; its subscribers
        /// do the work.
        /// </summary>
        public void NewStrategyClicked()
        {
            try
            {
                eventAggregator.OnNewStrategyClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void OpenStrategyClicked()
        {
            try
            {
                eventAggregator.OnOpenStrategyClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void OpenStrategyDeafultClicked()
        {
            try
            {
                eventAggregator.OnOpenStrategyDefaultClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Shows a modal feedback form. ShowDialog blocks until the form closes, and any send
        /// raised while it is open goes to FeedbackForm_FeedbackSend.
        /// </summary>
        public void FeedbackClicked()
        {
            try
            {
                FeedbackForm feedbackForm = new FeedbackForm();
                // The handler must be attached before ShowDialog, because sends happen while the
                // dialog is open.
                feedbackForm.FeedbackSend += FeedbackForm_FeedbackSend;
                feedbackForm.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ContextHelpClicked()
        {
            try
            {
                eventAggregator.OnContextHelpClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Navigates to the page named Expert Advisor inside the Control Panel region.
        /// </summary>
        public void GoToEASettings_Click()
        {
            try
            {
                pageFactory.NavigateToPage("Expert Advisor", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// In professional mode the request is passed to the aggregator. Otherwise a translated
        /// license-required dialog is shown and nothing else happens. The same gate guards save,
        /// save-as, save-all, save-as-template, copy and both export commands.
        /// </summary>
        public void SaveAsExpert_Click()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    eventAggregator.OnSaveAsExpertAdvisorRequest();
                    return;
                }
                message = translationManager.T("General", "You can export your expert after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        /// <summary>
        /// Exports each strategy by passing a shallow copy from the holder to eaManager.ExportEa.
        /// The success sound plays once if at least one export returned true. Outside professional
        /// mode, the license prompt is shown and nothing is exported.
        /// </summary>
        public void ExportAllEa_Clicked()
        {
            bool isExported = default(bool);
            string[] strategyNames = default(string[]);
            int index = default(int);
            string strategyName = default(string);
            IStrategy strategyShallowCopy = default(IStrategy);
            SoundPlayer soundPlayer = default(SoundPlayer);
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    isExported = false;
                    strategyNames = strategyHolder.StrategyNames;

                    for (index = 0; index < strategyNames.Length; index++)
                    {
                        strategyName = strategyNames[index];

                        strategyShallowCopy = strategyHolder.GetStrategyShallowCopy(strategyName);
                        // ExportEa is the left operand, so it runs for every strategy, and the
                        // non-short-circuit | keeps any earlier true. For example, results false,
                        // true, false leave isExported true after all three were tried.
                        isExported = eaManager.ExportEa(strategyShallowCopy) | isExported;
                    }

                    if (isExported)
                    {
                        // Play returns without waiting for the sound to finish. The finally block
                        // disposes the player whether or not Play throws.
                        soundPlayer = new SoundPlayer(Resources.SuccessSound);
                        try
                        {
                            soundPlayer.Play();
                        }
                        finally
                        {
                            if (soundPlayer != null)
                            {
                                soundPlayer.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    message = translationManager.T("General", "You can export your expert after purchasing a license.");
                    dialogService.LicenseRequired(message);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, isExported, strategyNames, index, strategyName, strategyShallowCopy, soundPlayer, message);
                throw;
            }
        }

        public void ImportExpertAdvisor_Click()
        {
            try
            {
                eventAggregator.OnImportExpertAdvisorClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// The same license gate as SaveAsExpert_Click, but with the save-specific prompt text.
        /// </summary>
        public void SaveStrategyClicked()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    eventAggregator.OnSaveStrategyClicked();
                    return;
                }
                message = translationManager.T("General", "You can save your strategy after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        public void SaveAsStrategyClicked()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)

                {
                    eventAggregator.OnSaveAsStrategyClicked();
                    return;
                }
                message = translationManager.T("General", "You can save your strategy after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        /// <summary>
        /// Passes the page name Current for the central region, where CloseAllPagesClicked passes
        /// All. The page factory decides what each name closes.
        /// </summary>
        public void ClosePageClicked()
        {
            try
            {
                pageFactory.ClosePage("Current", "CentralRegion");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Exports only the active strategy, from a shallow copy. The success sound plays only when
        /// ExportEa returns true; a false result gives no sound here.
        /// </summary>
        public void ExportEaClicked()
        {
            string activeStrategyName = default(string);
            IStrategy strategyShallowCopy = default(IStrategy);
            SoundPlayer soundPlayer = default(SoundPlayer);
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    activeStrategyName = strategyHolder.ActiveStrategyName;
                    strategyShallowCopy = strategyHolder.GetStrategyShallowCopy(activeStrategyName);

                    if (eaManager.ExportEa(strategyShallowCopy))
                    {
                        soundPlayer = new SoundPlayer(Resources.SuccessSound);
                        try
                        {
                            soundPlayer.Play();
                        }
                        finally
                        {
                            if (soundPlayer != null)
                            {
                                soundPlayer.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    message = translationManager.T("General", "You can export your expert after purchasing a license.");
                    dialogService.LicenseRequired(message);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, activeStrategyName, strategyShallowCopy, soundPlayer, message);
                throw;
            }
        }

        /// <summary>
        /// The gate matches SaveStrategyClicked. When permitted, the save-all request goes to the
        /// aggregator.
        /// </summary>
        public void SaveAllStrategiesClicked()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    eventAggregator.OnSaveAllStrategyClicked();
                    return;
                }
                message = translationManager.T("General", "You can save your strategy after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        public void CloseAllPagesClicked()
        {
            try
            {
                pageFactory.ClosePage("All", "CentralRegion");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void OpenFromTemplateClicked()
        {
            try
            {
                eventAggregator.OnOpenFromTemplateClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Gated like the other save commands. The template open command above is not gated.
        /// </summary>
        public void SaveAsTemplateClicked()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    eventAggregator.OnSaveAsTemplateClicked();
                    return;
                }
                message = translationManager.T("General", "You can save your strategy after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        /// <summary>
        /// Opens the user-files folder through the shell with Process.Start. Unlike most commands,
        /// a failure is not rethrown: its message is written to the error log with a translated
        /// prefix.
        /// </summary>
        public void GoUserFilesClick()
        {
            Exception exception = default(Exception);
            try
            {
                System.Diagnostics.Process.Start(dirStructure.PathUserFiles);
            }
            catch (Exception ex)
            {
                exception = ex;
                logger.LogError(translationManager.T("General", "Error") + ": {0}", exception.Message);
            }
        }

        public void ExitProgramClicked()
        {
            try
            {
                eventAggregator.OnExitProgramClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Undo and redo only raise requests. Whether these commands are enabled is set by the
        /// UndoManager handlers above.
        /// </summary>
        public void UndoClicked()
        {
            try
            {
                eventAggregator.OnUndoClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void RedoClicked()
        {
            try
            {
                eventAggregator.OnRedoClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void CopyStrategyClick()
        {
            string message = default(string);
            try
            {
                if (settings.IsProfessionalMode)
                {
                    eventAggregator.OnCopyStrategyClick();
                    return;
                }
                message = translationManager.T("General", "You can copy your strategy after purchasing a license.");
                dialogService.LicenseRequired(message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, message);
                throw;
            }
        }

        /// <summary>
        /// Paste has no license gate, unlike CopyStrategyClick.
        /// </summary>
        public void PasteStrategyClick()
        {
            try
            {
                eventAggregator.OnPasteStrategyClick();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// The navigation commands pass a page name and a region name to the page factory. Some
        /// target tool regions such as Control Panel or History Center directly.
        /// </summary>
        public void StartPageClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Start Page", "CentralRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Console, Statistics, Explorer and Portfolio all open in RightRegion.
        /// </summary>
        public void CommandConsoleClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Console", "RightRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void AdditionalStatsClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Statistics", "RightRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void StrategyExplorerClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Explorer", "RightRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void PortfolioClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Portfolio", "RightRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Same navigation as WarningStatus_Click, but the warning indicator stays visible. The
        /// page change then sets isOutputLogShown through the lower-region handlers.
        /// </summary>
        public void OutputLogClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Output Log", "LowerRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void TradeStatusClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Trade Status", "LowerRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void TradeJournalClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Trade Journal", "LowerRegion", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Passes Current as the page name with the History Center region. ForexRepoClicked and
        /// ControlPanelClicked do the same with their own region names.
        /// </summary>
        public void HistoryCenterClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Current", "History Center", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ForexRepoClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Current", "Repository", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ControlPanelClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Current", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Only the setting is stored; the view is not updated from here. InitializeView reads this
        /// setting the next time SetView runs.
        /// </summary>
        public void MainToolbarVisibleClicked(bool isMainToolbarVisible)
        {
            try
            {
                settings.IsMainToolbarVisible = isMainToolbarVisible;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, isMainToolbarVisible);
                throw;
            }
        }

        public void StatusbarVisibleClicked(bool isStatusbarVisible)
        {
            try
            {
                settings.IsStatusbarVisible = isStatusbarVisible;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, isStatusbarVisible);
                throw;
            }
        }

        public void AccountSettingsClick()
        {
            try
            {
                pageFactory.NavigateToPage("Account", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// The enabled state of recalculate is set by the page and strategy handlers above; this
        /// only raises the request.
        /// </summary>
        public void RecalculateStrategyClicked()
        {
            try
            {
                eventAggregator.OnRecalculateStrategyClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void SymbolsClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Symbols", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void DataHorizonClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Data Horizon", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void DataSourcesClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Data Sources", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the Data Download page in the History Center region. The two import commands below
        /// target the same region.
        /// </summary>
        public void DataFeedClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Data Download", "History Center", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ImportJForexClicked()
        {
            try
            {
                pageFactory.NavigateToPage("JForex Import", "History Center", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ImportMT4HistClicked()
        {
            try
            {
                pageFactory.NavigateToPage("MT4 HST Import", "History Center", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void AutoStartClicked()
        {
            try
            {
                pageFactory.NavigateToPage("Auto Start", "Control Panel", null);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Button states are not changed here. UpdateTradeAllButtons refreshes them on later
        /// trade-strip updates and when a connection closes.
        /// </summary>
        public void StartTradeAllClicked()
        {
            try
            {
                eventAggregator.OnStartTradeAllClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void StopTradeAllClicked()
        {
            try
            {
                eventAggregator.OnStopTradeAllClicked();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the installer path under the user-files folder with Path.Combine. The second part
        /// contains a backslash, so the result is a Windows-style path. The file is run with empty
        /// arguments, and a failure is published and rethrown.
        /// </summary>
        public void InstallMT4BridgeClick()
        {
            string installerPath = default(string);
            try
            {
                installerPath = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\Bridge Installer.exe");
                ioHelper.RunFile(installerPath, string.Empty);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, installerPath);
                throw;
            }
        }

        /// <summary>
        /// Opens a subfolder of the user-files directory through the shell. An error is logged and
        /// not rethrown.
        /// </summary>
        public void BrowseMT4FilesClick()
        {
            Exception exception = default(Exception);
            try
            {
                System.Diagnostics.Process.Start(Path.Combine(dirStructure.PathUserFiles, "MT4 Files"));
            }
            catch (Exception ex)
            {
                exception = ex;
                logger.LogError("Error: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Each help and web command passes a fixed tag string to the web service, which decides
        /// where the tag leads.
        /// </summary>
        public void GoHelpClicked()
        {
            try
            {
                webService.GoToWebTag("fsbpro_guide");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void GoQuickStartClicked()
        {
            try
            {
                webService.GoToWebTag("quick_start");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void GoForumClicked()
        {
            try
            {
                webService.GoToWebTag("forum");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void GoPurchaseClicked()
        {
            try
            {
                webService.GoToWebTag("purchase");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// The license and about boxes are both shown through the dialog service, with no state
        /// kept here.
        /// </summary>
        public void ShowLicenseClicked()
        {
            try
            {
                dialogService.ShowLicenseBox();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        public void ShowAboutBox()
        {
            try
            {
                dialogService.ShowAboutBox();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                throw;
            }
        }

        /// <summary>
        /// Serves as the Any predicate in UpdateSaveAllButton. Wrapping the call lets a failure be
        /// published together with the strategy name that caused it.
        /// </summary>
        private bool IsStrategyDirty(string strategyName)
        {
            try
            {
                return strategyHolder.StrategyIsDirty(strategyName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, strategyName);
                throw;
            }
        }

        /// <summary>
        /// Combines the sender's e-mail and the content into one body with CRLF line breaks. It
        /// then raises a send-email request with Feedback as its first argument; the aggregator's
        /// subscribers do the sending.
        /// </summary>
        private void FeedbackForm_FeedbackSend(object sender, FeedbackSendEventArgs e)
        {
            string message = default(string);
            try
            {
                message = string.Format("Sender: {0} \r\n\r\n {1}", e.Email, e.Content);
                eventAggregator.OnSendEmailRequested(new SendEmailEventArgs("Feedback", message));
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, sender, e, message);
                throw;
            }
        }
    }
}
