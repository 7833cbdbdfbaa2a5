/*
 * Declares a hub of application events covering strategy file actions, editing, trader connections
 * and status messages. Every On method except OnSaveAsExpertAdvisorRequest has an event with the
 * same name minus the On prefix; for example, OnUndoClicked lines up with UndoClicked. That one
 * method lines up with SaveAsExpertAdvisorClicked, and PostMessage lines up with MessagePosted.
 * The method side is where a value enters, and the event side is what handlers attach to.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using System.Xml;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IEventAggregator
    {
        /// <summary>
        /// PostMessage takes plain text, while the matching MessagePosted event carries a
        /// MessagePostedEventArgs.
        /// </summary>
        void PostMessage(string message);

        void OnNewStrategyClicked();
        void OnOpenStrategyClicked();
        void OnOpenStrategyDefaultClicked();
        void OnSaveStrategyClicked();
        void OnSaveAsStrategyClicked();
        void OnSaveAllStrategyClicked();
        /// <summary>
        /// The strategy and file methods from here on take raw values where they take any, such as
        /// an XmlDocument, a strategy, names or a path. Their events carry typed argument objects
        /// instead, such as StrategyImportingEventArgs, StrategyEventArgs or LoadStrategyEventArgs.
        /// </summary>
        void OnStrategyImporting(XmlDocument xmlDocStrategy, string strategyName);
        void OnStrategyLoadRequest(IStrategy strategy, string strategyName);
        /// <summary>
        /// The event that lines up with this method is SaveAsExpertAdvisorClicked; the interface
        /// has no event named SaveAsExpertAdvisorRequest.
        /// </summary>
        void OnSaveAsExpertAdvisorRequest();
        void OnImportExpertAdvisorClicked();
        void OnImportEAStudioExpertClicked();
        void OnLoadExpertAdvisorClicked(string path);
        void OnLoadJsonDataFileClicked(string path);
        /// <summary>
        /// OnStrategySaveAsRequest and OnStrategyLoadRequest take the same strategy and name
        /// arguments, and both of their events use StrategyEventArgs.
        /// </summary>
        void OnStrategySaveAsRequest(IStrategy strategy, string strategyName);
        void OnStrategySaved(string strategyName);
        void OnExitProgramClicked();
        void OnLoadStrategyClicked(string path);
        void OnRecalculateStrategyClicked();
        /// <summary>
        /// OnStrategyRenaming and OnStrategyRenamed both take an old and a new name, and their
        /// events share StrategyRenamedEventArgs. A handler therefore tells the two stages apart
        /// only by which event it is attached to.
        /// </summary>
        void OnStrategyRenaming(string oldName, string newName);
        void OnStrategyRenamed(string oldName, string newName);
        void OnUndoClicked();
        void OnRedoClicked();
        void OnCopyStrategyClick();
        void OnPasteStrategyClick();
        /// <summary>
        /// From here the trader and status methods take the same EventArgs type that their events
        /// deliver, so the caller builds the argument object itself.
        /// </summary>
        void OnAccountUpdated(AccountUpdateEventArgs e);
        void OnJournalRecordPosted(JournalRecordEventArgs e);
        void OnActiveConnectionChanged(TraderConnectionEventArgs e);
        void OnTraderConnectionOpened(TraderConnectionEventArgs e);
        void OnTraderConnectionConnected(TraderConnectionEventArgs e);
        void OnTraderConnectionClosing(TraderConnectionEventArgs e);
        /// <summary>
        /// TraderConnectionsClosing has its own argument type, unlike the single-connection
        /// Closing, Closed and Opened calls, which share TraderConnectionEventArgs.
        /// </summary>
        void OnTraderConnectionsClosing(TraderConnectionsClosingEventArgs e);
        void OnTraderConnectionClosed(TraderConnectionEventArgs e);
        void OnTraderChartUpdating(TraderConnectionEventArgs e);
        void OnTraderModeRequested(TraderModeRequestedEventArgs e);
        void OnDynamicInfoUpdate(DynamicInfoEventArgs e);
        void OnAutoStartCompleted();
        void OnStartTradeAllClicked();
        void OnStopTradeAllClicked();
        void OnStrategyBusyChanged(StrategyBusyEventArgs e);
        void OnWarningMessageSend(WarningMessageEventArgs e);
        void OnSendEmailRequested(SendEmailEventArgs e);
        void OnContextHelpClicked();
        void OnOpenFromTemplateClicked();
        void OnSaveAsTemplateClicked();

        event EventHandler<MessagePostedEventArgs> MessagePosted;

        /// <summary>
        /// Events declared with plain EventHandler carry no payload beyond the sender and an
        /// EventArgs.
        /// </summary>
        event EventHandler NewStrategyClicked;
        event EventHandler OpenStrategyClicked;
        event EventHandler OpenStrategyDefaultClicked;
        event EventHandler OpenFromTemplateClicked;
        event EventHandler SaveAsTemplateClicked;
        event EventHandler<StrategyImportingEventArgs> StrategyImporting;
        event EventHandler<LoadStrategyEventArgs> LoadStrategyClicked;
        event EventHandler<StrategyEventArgs> StrategyLoadRequest;
        event EventHandler<StrategyEventArgs> StrategySaveAsRequest;
        event EventHandler SaveStrategyClicked;
        event EventHandler SaveAsStrategyClicked;
        event EventHandler SaveAsExpertAdvisorClicked;
        event EventHandler SaveAllStrategyClicked;
        event EventHandler ImportExpertAdvisorClicked;
        event EventHandler ImportEAStudioExpertClicked;
        event EventHandler<LoadExpertEventArgs> LoadExpertAdvisorClicked;
        event EventHandler<LoadJsonDataEventArgs> LoadJsonDataFileClicked;
        event EventHandler ExitProgramClicked;
        event EventHandler<StrategyNameEventArgs> StrategySaved;
        event EventHandler<StrategyRenamedEventArgs> StrategyRenaming;
        event EventHandler<StrategyRenamedEventArgs> StrategyRenamed;
        event EventHandler UndoClicked;
        event EventHandler RedoClicked;
        event EventHandler CopyStrategyClick;
        event EventHandler PasteStrategyClick;
        event EventHandler RecalculateStrategyClicked;
        event EventHandler<DynamicInfoEventArgs> DynamicInfoUpdate;

        // Trader events
        event EventHandler<TraderConnectionsClosingEventArgs> TraderConnectionsClosing;
        event EventHandler<JournalRecordEventArgs> JournalRecordPosted;
        event EventHandler<AccountUpdateEventArgs> AccountUpdated;
        event EventHandler<TraderConnectionEventArgs> TraderConnectionOpened;
        event EventHandler<TraderConnectionEventArgs> TraderConnectionConnected;
        event EventHandler<TraderConnectionEventArgs> ActiveConnectionChanged;
        event EventHandler<TraderConnectionEventArgs> TraderConnectionClosing;
        event EventHandler<TraderConnectionEventArgs> TraderConnectionClosed;
        event EventHandler<TraderConnectionEventArgs> TraderChartUpdating;
        event EventHandler<TraderModeRequestedEventArgs> TraderModeRequested;
        event EventHandler AutoStartCompleted;

        /// <summary>
        /// StartTradeAllClicked and StopTradeAllClicked carry no argument, so they name no single
        /// connection or strategy.
        /// </summary>
        event EventHandler StartTradeAllClicked;
        event EventHandler StopTradeAllClicked;
        event EventHandler<StrategyBusyEventArgs> StrategyBusyChanged;
        event EventHandler<WarningMessageEventArgs> WarningMessageSend;
        event EventHandler<SendEmailEventArgs> SendEmailRequested;
        event EventHandler ContextHelpClicked;
    }
}
