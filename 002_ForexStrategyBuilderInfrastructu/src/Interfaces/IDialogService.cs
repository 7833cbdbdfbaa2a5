/*
 * Declares the program's file dialogs, prompts and message boxes. The open and save dialogs return
 * path strings, except the strategy and expert advisor dialogs, which return an IEnumerable of
 * paths. The yes/no prompts return a Windows Forms DialogResult, and the message boxes return
 * nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDialogService
    {
        void ShowAboutBox();
        void ShowLicenseBox();
        IEnumerable<string> OpenStrategyDialog(string path);
        string OpenSymbolsDialog(string pathSystem);
        IEnumerable<string> OpenExpertAdvisorDialog(string path);
        string SaveAsDialog(string path, string saveAsFilter, string dialogTitle);
        string ExportDataDialog(string path);
        string ExportXlsxDialog(string path);
        DialogResult SaveYesNoCancelDialog(string strategyName);
        DialogResult KeepConnectionsYesNoCancelDialog(string strategyName);
        void ShowFancyMessageBox(string text, string caption);
        string OpenCollectionDialog(string path);
        string FolderBrowserDialog(string path);
        void ShowErrorBox(string text, string caption);
        void ShowInfoBox(string text, string caption);
        void ShowTextBox(string text, string caption);
        DialogResult ShowYesNoMessage(string text, string caption);
        void LicenseRequired(string message);
    }
}
