/*
 * Decouples raisers from listeners: a caller invokes an On... method (or PostMessage), which wraps
 * its arguments in an event-args object when needed and hands the event's current delegate to one
 * of two private Raise overloads. Those skip the call when nobody has subscribed, and otherwise
 * invoke every subscriber synchronously, in subscription order, on the caller's thread, with this
 * aggregator as sender. The class holds no state beyond the subscriber lists, so calls may come in
 * any order, and an event raised before anyone subscribes is simply lost.
 */
using System;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Passes the program's events from the service that raises one to every subscriber. Each
    /// On... method raises the event of the same name; PostMessage raises MessagePosted and
    /// OnSaveAsExpertAdvisorRequest raises SaveAsExpertAdvisorClicked.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Field-like events: subscribing and unsubscribing only change the delegate stored here,
        /// and nothing replays past events to a late subscriber.
        /// </summary>
        public event EventHandler<MessagePostedEventArgs> MessagePosted;
        public event EventHandler NewStrategyClicked;
        public event EventHandler OpenStrategyClicked;
        public event EventHandler OpenStrategyDefaultClicked;
        public event EventHandler OpenFromTemplateClicked;
        public event EventHandler SaveAsTemplateClicked;
        public event EventHandler<StrategyImportingEventArgs> StrategyImporting;
        public event EventHandler<LoadStrategyEventArgs> LoadStrategyClicked;
        public event EventHandler<StrategyEventArgs> StrategyLoadRequest;
        public event EventHandler<StrategyEventArgs> StrategySaveAsRequest;
        public event EventHandler SaveStrategyClicked;
        public event EventHandler SaveAsStrategyClicked;
        public event EventHandler SaveAsExpertAdvisorClicked;
        public event EventHandler SaveAllStrategyClicked;
        public event EventHandler ImportExpertAdvisorClicked;
        public event EventHandler ImportEAStudioExpertClicked;
        public event EventHandler<LoadExpertEventArgs> LoadExpertAdvisorClicked;
        public event EventHandler<LoadJsonDataEventArgs> LoadJsonDataFileClicked;
        public event EventHandler ExitProgramClicked;
        public event EventHandler<StrategyNameEventArgs> StrategySaved;
        public event EventHandler<StrategyRenamedEventArgs> StrategyRenaming;
        public event EventHandler<StrategyRenamedEventArgs> StrategyRenamed;
        public event EventHandler UndoClicked;
        public event EventHandler RedoClicked;
        public event EventHandler CopyStrategyClick;
        public event EventHandler PasteStrategyClick;
        public event EventHandler RecalculateStrategyClicked;
        public event EventHandler<DynamicInfoEventArgs> DynamicInfoUpdate;
        public event EventHandler<TraderConnectionsClosingEventArgs> TraderConnectionsClosing;
        public event EventHandler<JournalRecordEventArgs> JournalRecordPosted;
        public event EventHandler<AccountUpdateEventArgs> AccountUpdated;
        public event EventHandler<TraderConnectionEventArgs> TraderConnectionOpened;
        public event EventHandler<TraderConnectionEventArgs> TraderConnectionConnected;
        public event EventHandler<TraderConnectionEventArgs> ActiveConnectionChanged;
        public event EventHandler<TraderConnectionEventArgs> TraderConnectionClosing;
        public event EventHandler<TraderConnectionEventArgs> TraderConnectionClosed;
        public event EventHandler<TraderConnectionEventArgs> TraderChartUpdating;
        public event EventHandler<TraderModeRequestedEventArgs> TraderModeRequested;
        public event EventHandler AutoStartCompleted;
        public event EventHandler StartTradeAllClicked;
        public event EventHandler StopTradeAllClicked;
        public event EventHandler<StrategyBusyEventArgs> StrategyBusyChanged;
        public event EventHandler<WarningMessageEventArgs> WarningMessageSend;
        public event EventHandler<SendEmailEventArgs> SendEmailRequested;
        public event EventHandler ContextHelpClicked;

        /// <summary>
        /// The args object is built even when MessagePosted has no subscribers, and the message
        /// string is passed on unformatted.
        /// </summary>
        public void PostMessage(string message)
        {
            Raise(MessagePosted, new MessagePostedEventArgs(message));
        }

        public void OnNewStrategyClicked()
        {
            Raise(NewStrategyClicked);
        }

        public void OnOpenStrategyClicked()
        {
            Raise(OpenStrategyClicked);
        }

        public void OnOpenStrategyDefaultClicked()
        {
            Raise(OpenStrategyDefaultClicked);
        }

        public void OnSaveStrategyClicked()
        {
            Raise(SaveStrategyClicked);
        }

        public void OnSaveAsStrategyClicked()
        {
            Raise(SaveAsStrategyClicked);
        }

        public void OnSaveAllStrategyClicked()
        {
            Raise(SaveAllStrategyClicked);
        }

        /// <summary>
        /// The same XmlDocument instance reaches every subscriber, so a handler that edits the
        /// document changes what later handlers and the caller see.
        /// </summary>
        public void OnStrategyImporting(XmlDocument xmlDocStrategy, string strategyName)
        {
            Raise(StrategyImporting, new StrategyImportingEventArgs(xmlDocStrategy, strategyName));
        }

        /// <summary>
        /// The strategy object is passed by reference, not copied, so handlers share it with the
        /// caller.
        /// </summary>
        public void OnStrategyLoadRequest(IStrategy strategy, string strategyName)
        {
            Raise(StrategyLoadRequest, new StrategyEventArgs(strategy, strategyName));
        }

        /// <summary>
        /// Unlike the other methods, this name does not match its event, so renaming either side
        /// means keeping this pairing by hand.
        /// </summary>
        public void OnSaveAsExpertAdvisorRequest()
        {
            Raise(SaveAsExpertAdvisorClicked);
        }

        public void OnImportExpertAdvisorClicked()
        {
            Raise(ImportExpertAdvisorClicked);
        }

        public void OnImportEAStudioExpertClicked()
        {
            Raise(ImportEAStudioExpertClicked);
        }

        /// <summary>
        /// The path is passed on as given, with no check that it exists; the JSON data and strategy
        /// path methods below work the same way.
        /// </summary>
        public void OnLoadExpertAdvisorClicked(string path)
        {
            Raise(LoadExpertAdvisorClicked, new LoadExpertEventArgs(path));
        }

        public void OnLoadJsonDataFileClicked(string path)
        {
            Raise(LoadJsonDataFileClicked, new LoadJsonDataEventArgs(path));
        }

        public void OnStrategySaveAsRequest(IStrategy strategy, string strategyName)
        {
            Raise(StrategySaveAsRequest, new StrategyEventArgs(strategy, strategyName));
        }

        public void OnStrategySaved(string strategyName)
        {
            Raise(StrategySaved, new StrategyNameEventArgs(strategyName));
        }

        public void OnExitProgramClicked()
        {
            Raise(ExitProgramClicked);
        }

        public void OnLoadStrategyClicked(string path)
        {
            Raise(LoadStrategyClicked, new LoadStrategyEventArgs(path));
        }

        public void OnRecalculateStrategyClicked()
        {
            Raise(RecalculateStrategyClicked);
        }

        /// <summary>
        /// Takes the same arguments and args type as OnStrategyRenamed; the two differ only in the
        /// event raised, so any before-and-after order between them rests on the callers.
        /// </summary>
        public void OnStrategyRenaming(string oldName, string newName)
        {
            Raise(StrategyRenaming, new StrategyRenamedEventArgs(oldName, newName));
        }

        public void OnStrategyRenamed(string oldName, string newName)
        {
            Raise(StrategyRenamed, new StrategyRenamedEventArgs(oldName, newName));
        }

        public void OnUndoClicked()
        {
            Raise(UndoClicked);
        }

        public void OnRedoClicked()
        {
            Raise(RedoClicked);
        }

        public void OnCopyStrategyClick()
        {
            Raise(CopyStrategyClick);
        }

        public void OnPasteStrategyClick()
        {
            Raise(PasteStrategyClick);
        }

        /// <summary>
        /// From here on, the callers build the args themselves, and that same instance goes to
        /// every handler uncopied; if its type has settable members, handlers can leave results in
        /// it for the caller to read after the call returns.
        /// </summary>
        public void OnAccountUpdated(AccountUpdateEventArgs e)
        {
            Raise(AccountUpdated, e);
        }

        public void OnJournalRecordPosted(JournalRecordEventArgs e)
        {
            Raise(JournalRecordPosted, e);
        }

        public void OnActiveConnectionChanged(TraderConnectionEventArgs e)
        {
            Raise(ActiveConnectionChanged, e);
        }

        public void OnTraderConnectionOpened(TraderConnectionEventArgs e)
        {
            Raise(TraderConnectionOpened, e);
        }

        public void OnTraderConnectionConnected(TraderConnectionEventArgs e)
        {
            Raise(TraderConnectionConnected, e);
        }

        public void OnTraderConnectionClosing(TraderConnectionEventArgs e)
        {
            Raise(TraderConnectionClosing, e);
        }

        /// <summary>
        /// Differs from OnTraderConnectionClosing by one letter and takes a different args type, so
        /// subscribers must pick the right one.
        /// </summary>
        public void OnTraderConnectionsClosing(TraderConnectionsClosingEventArgs e)
        {
            Raise(TraderConnectionsClosing, e);
        }

        public void OnTraderConnectionClosed(TraderConnectionEventArgs e)
        {
            Raise(TraderConnectionClosed, e);
        }

        /// <summary>
        /// Handlers run synchronously on whichever thread calls this, so a raiser on a background
        /// thread gets its handlers run on that thread too; no marshalling to a UI thread happens
        /// here.
        /// </summary>
        public void OnTraderChartUpdating(TraderConnectionEventArgs e)
        {
            Raise(TraderChartUpdating, e);
        }

        public void OnTraderModeRequested(TraderModeRequestedEventArgs e)
        {
            Raise(TraderModeRequested, e);
        }

        public void OnDynamicInfoUpdate(DynamicInfoEventArgs e)
        {
            Raise(DynamicInfoUpdate, e);
        }

        public void OnAutoStartCompleted()
        {
            Raise(AutoStartCompleted);
        }

        public void OnStartTradeAllClicked()
        {
            Raise(StartTradeAllClicked);
        }

        public void OnStopTradeAllClicked()
        {
            Raise(StopTradeAllClicked);
        }

        public void OnStrategyBusyChanged(StrategyBusyEventArgs e)
        {
            Raise(StrategyBusyChanged, e);
        }

        public void OnWarningMessageSend(WarningMessageEventArgs e)
        {
            Raise(WarningMessageSend, e);
        }

        /// <summary>
        /// Raising only notifies: whether anything is sent depends entirely on the subscribers, and
        /// with none the request is dropped silently.
        /// </summary>
        public void OnSendEmailRequested(SendEmailEventArgs e)
        {
            Raise(SendEmailRequested, e);
        }

        public void OnContextHelpClicked()
        {
            Raise(ContextHelpClicked);
        }

        public void OnOpenFromTemplateClicked()
        {
            Raise(OpenFromTemplateClicked);
        }

        public void OnSaveAsTemplateClicked()
        {
            Raise(SaveAsTemplateClicked);
        }

        /// <summary>
        /// The handler parameter is a copy of the event's delegate taken at call time, so an
        /// unsubscribe on another thread between the null check and the call cannot make it null. A
        /// handler that throws stops the remaining subscribers, and the exception reaches the On...
        /// caller.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Works like the plain overload, but e is passed on untouched: a null e from one of the
        /// methods that take ready-made args reaches the handlers as null.
        /// </summary>
        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler != null)
                handler(this, e);
        }
    }
}
