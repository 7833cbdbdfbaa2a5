/*
 * Lists the actions that the main menu, toolbars and status bar can raise. Almost all are
 * parameterless click handlers; the exceptions take the chosen language or a new visibility flag.
 * SetView hands the presenter an IMainComposition, and that is the route back to the GUI: its
 * setters, its Enabled methods and its UndoAvailable and RedoAvailable switch menu items on and
 * off. The handlers here carry no view argument, so they reach the page only through the object
 * given to SetView.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. Methods that the MainComposition presenter must implement.
    /// </summary>
    public interface IMainCompositionPresenter
    {
        void SetView(IMainComposition mainComposition);

        /// <summary>
        /// Takes the language name picked in the GUI. IMainComposition also offers
        /// GetSelectedLanguage and SetSelectedLanguage for the same string value.
        /// </summary>
        void SetSelectedLanguage(string language);

        void NewStrategyClicked();

        void OpenStrategyClicked();

        void SaveStrategyClicked();

        void SaveAsStrategyClicked();

        void ClosePageClicked();

        void ExportEaClicked();

        void SaveAllStrategiesClicked();

        void CloseAllPagesClicked();

        void OpenFromTemplateClicked();

        void SaveAsTemplateClicked();

        void GoUserFilesClick();

        void ExitProgramClicked();

        /// <summary>
        /// Undo and Redo have same-named availability switches on IMainComposition, UndoAvailable
        /// and RedoAvailable.
        /// </summary>
        void UndoClicked();

        void RedoClicked();

        void CopyStrategyClick();

        void PasteStrategyClick();

        void StartPageClicked();

        void CommandConsoleClicked();

        void AdditionalStatsClicked();

        void StrategyExplorerClicked();

        void OutputLogClicked();

        void TradeStatusClicked();

        void TradeJournalClicked();

        void HistoryCenterClicked();

        void PortfolioClicked();

        void ForexRepoClicked();

        void ControlPanelClicked();

        /// <summary>
        /// Receives the new checked state. IMainComposition has the same-named IsMainToolbarVisible
        /// and IsStatusbarVisible as set-only properties.
        /// </summary>
        void MainToolbarVisibleClicked(bool isMainToolbarVisible);

        void StatusbarVisibleClicked(bool isMainStatusbarVisible);

        void AccountSettingsClick();

        void SymbolsClicked();

        void DataHorizonClicked();

        void DataSourcesClicked();

        void DataFeedClicked();

        void ImportJForexClicked();

        void ImportMT4HistClicked();

        /// <summary>
        /// RecalculateEnabled, StartTradeAllEnabled and StopTradeAllEnabled on IMainComposition are
        /// the same-named switches for these three commands.
        /// </summary>
        void RecalculateStrategyClicked();

        void StartTradeAllClicked();

        void StopTradeAllClicked();

        void AutoStartClicked();

        void InstallMT4BridgeClick();

        void BrowseMT4FilesClick();

        void GoHelpClicked();

        void GoQuickStartClicked();

        void GoForumClicked();

        void GoPurchaseClicked();

        void ShowLicenseClicked();

        void ShowAboutBox();

        /// <summary>
        /// The warning status item is shown through WarningStatusVisible and filled through
        /// UpdateWarningStatus, which takes a LoggerTags value.
        /// </summary>
        void WarningStatus_Click();

        void OpenStrategyDeafultClicked();

        void FeedbackClicked();

        void ContextHelpClicked();

        void GoToEASettings_Click();

        void SaveAsExpert_Click();

        void ExportAllEa_Clicked();

        void ImportExpertAdvisor_Click();
    }
}
