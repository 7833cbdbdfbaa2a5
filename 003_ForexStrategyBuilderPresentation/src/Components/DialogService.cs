/*
 * Shows the application's file, folder and message dialogs, and translates titles, filter labels
 * and prompts through the translation manager before each one opens. Each file or folder dialog is
 * built anew on every call and reduced to a path, a list of paths, null or an empty string.
 * Message boxes return the button that was pressed. The Unity container is used only to resolve
 * the about and license boxes, and the web service only when the user agrees to buy a license. No
 * state is kept between calls beyond the three services given to the constructor.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    /// Wraps the program's file, folder and message dialogs so callers get plain strings or
    /// DialogResult values. Each method passes any exception with its arguments to ExceptionManager and
    /// rethrows it unchanged.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Used only to resolve IAboutBox and ILicenseBox at the moment they are requested, not at
        /// construction.
        /// </summary>
        private readonly IUnityContainer unityContainer;
        /// <summary>
        /// Called as T(section, text) for every title, filter label and prompt; most calls use the
        /// "General" section.
        /// </summary>
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Needed only by LicenseRequired, to open the "purchase" web tag.
        /// </summary>
        private readonly IWebService webService;

        /// <summary>
        /// Arguments are checked in the order tm, webService, container, so when several are null
        /// the exception names the first of them in that order; none of the services is called
        /// here.
        /// </summary>
        public DialogService(IUnityContainer container, ITranslationManager tm, IWebService webService)
        {
            if (tm == null)
            {
                throw new ArgumentNullException("tm");
            }
            if (webService == null)
            {
                throw new ArgumentNullException("webService");
            }
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.unityContainer = container;
            this.translationManager = tm;
            this.webService = webService;
        }

        public void ShowAboutBox()
        {
            try
            {
                // The box is resolved on each call rather than held in a field, and ShowDialog
                // makes this return only after the user closes it.
                IAboutBox aboutBox = this.unityContainer.Resolve<IAboutBox>();
                aboutBox.ShowDialog();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);

                throw;
            }
        }

        public void ShowLicenseBox()
        {
            try
            {
                ILicenseBox licenseBox = this.unityContainer.Resolve<ILicenseBox>();
                licenseBox.ShowDialog();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);

                throw;
            }
        }

        /// <summary>
        /// Because Multiselect is on, confirming returns every selected file; cancelling returns
        /// null, so callers must check for null before iterating.
        /// </summary>
        public IEnumerable<string> OpenStrategyDialog(string path)
        {
            // Declared before the try so the catch can publish the dialog; it is still null if
            // construction or a translation lookup failed.
            OpenFileDialog openFileDialog = null;

            try
            {
                // With AutoUpgradeEnabled false WinForms shows the older dialog style, and with
                // RestoreDirectory false the process current directory stays at the folder the
                // user browsed to.
                openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = path,
                        AddExtension = true,
                        AutoUpgradeEnabled = false,
                        RestoreDirectory = false,
                        Title = this.translationManager.T("General", "Open Strategy"),
                        Filter = this.translationManager.T("General", "Strategy file") + " (*.xml)|*xml",
                        Multiselect = true
                    };

                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileNames : null;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, openFileDialog);

                throw;
            }
        }

        /// <summary>
        /// Splits path into a folder and a file name: for C:\Strategies\Trend.xml the dialog opens
        /// in C:\Strategies with Trend.xml filled in. It returns the chosen full name, or
        /// string.Empty on cancel, unlike the open dialogs that return null.
        /// </summary>
        public string SaveAsDialog(string path, string saveAsFilter, string dialogTitle)
        {
            SaveFileDialog saveFileDialog = null;

            try
            {
                saveFileDialog = new SaveFileDialog
                    {
                        InitialDirectory = Path.GetDirectoryName(path),
                        RestoreDirectory = true,
                        FileName = Path.GetFileName(path),
                        AddExtension = true,
                        Title = this.translationManager.T("General", dialogTitle),
                        Filter = saveAsFilter
                    };

                return saveFileDialog.ShowDialog() == DialogResult.OK ? saveFileDialog.FileName : string.Empty;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, saveAsFilter, dialogTitle, saveFileDialog);

                throw;
            }
        }

        /// <summary>
        /// Unlike SaveAsDialog, the whole path is used as the start folder, and its last segment is
        /// also offered as the file name; the result is the chosen file, or string.Empty on cancel.
        /// </summary>
        public string ExportDataDialog(string path)
        {
            SaveFileDialog saveFileDialog = null;

            try
            {
                saveFileDialog = new SaveFileDialog
                    {
                        InitialDirectory = path,
                        FileName = Path.GetFileName(path),
                        AddExtension = true,
                        Title = this.translationManager.T("General", "Export Data File"),
                        Filter = this.translationManager.T("General", "Data file") + " (*.csv)|*.csv"
                    };

                return saveFileDialog.ShowDialog() == DialogResult.OK ? saveFileDialog.FileName : string.Empty;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, saveFileDialog);

                throw;
            }
        }

        /// <summary>
        /// Same shape as ExportDataDialog but with an .xlsx filter and its own translated title.
        /// </summary>
        public string ExportXlsxDialog(string path)
        {
            SaveFileDialog saveFileDialog = null;

            try
            {
                saveFileDialog = new SaveFileDialog
                    {
                        InitialDirectory = path,
                        FileName = Path.GetFileName(path),
                        AddExtension = true,
                        Title = this.translationManager.T("General", "Export Excel Spreadsheet"),
                        Filter = this.translationManager.T("General", "Excel Spreadsheet") + " (*.xlsx)|*.xlsx"
                    };

                return saveFileDialog.ShowDialog() == DialogResult.OK ? saveFileDialog.FileName : string.Empty;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, saveFileDialog);

                throw;
            }
        }

        /// <summary>
        /// The template is translated first and then formatted, so every translation must keep the
        /// {0} placeholder for the strategy name; the Yes, No or Cancel result is returned as
        /// pressed.
        /// </summary>
        public DialogResult SaveYesNoCancelDialog(string strategyName)
        {
            try
            {
                return MessageBox.Show(
                    string.Format(this.translationManager.T("General", "Save changes to {0} strategy?"), strategyName),
                    this.translationManager.T("General", "Save Strategy"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName);

                throw;
            }
        }

        /// <summary>
        /// Here {0} takes Environment.NewLine and {1} takes the strategy name, so the name appears
        /// on its own line after the question text; translations must keep both placeholders.
        /// </summary>
        public DialogResult KeepConnectionsYesNoCancelDialog(string strategyName)
        {
            try
            {
                return MessageBox.Show(
                    string.Format(this.translationManager.T("General", "Do you want to keep trader connections open for {0}{1} strategy?"), Environment.NewLine, strategyName),
                    this.translationManager.T("General", "Trader Connection"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, strategyName);

                throw;
            }
        }

        public void ShowFancyMessageBox(string text, string caption)
        {
            try
            {
                // Show is used instead of ShowDialog, so this returns at once while the 480 by 260
                // box stays open; TopMost keeps it above other windows.
                var fancyMessageBox = new FancyMessageBox(text, caption)
                    {
                        BoxWidth = 480,
                        BoxHeight = 260,
                        TopMost = true
                    };
                fancyMessageBox.Show();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, text, caption);

                throw;
            }
        }

        /// <summary>
        /// Single selection only; it returns the chosen path, or null on cancel.
        /// </summary>
        public string OpenCollectionDialog(string path)
        {
            OpenFileDialog openFileDialog = null;

            try
            {
                openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = path,
                        AddExtension = true,
                        Title = this.translationManager.T("General", "Open Collection"),
                        Filter = this.translationManager.T("General", "Collection file") + " (*.coll)|*coll",
                        Multiselect = false
                    };

                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : null;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, openFileDialog);

                throw;
            }
        }

        /// <summary>
        /// The filter text is not translated and also offers All files; cancel returns string.Empty
        /// rather than null.
        /// </summary>
        public string OpenSymbolsDialog(string path)
        {
            OpenFileDialog openFileDialog = null;

            try
            {
                openFileDialog = new OpenFileDialog
                {
                    InitialDirectory = path,
                    AddExtension = true,
                    Title = this.translationManager.T("General", "Open DataSource or Instruments file"),
                    Filter = "(*.json;*.xml)|*.json;*.xml|All files (*.*)|*.*",
                    Multiselect = false
                };

                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : string.Empty;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, openFileDialog);

                throw;
            }
        }

        /// <summary>
        /// Multiselect works as in OpenStrategyDialog: all chosen .mq4 or .mq5 files are returned,
        /// or null on cancel.
        /// </summary>
        public IEnumerable<string> OpenExpertAdvisorDialog(string path)
        {
            OpenFileDialog openFileDialog = null;

            try
            {
                openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = path,
                        AddExtension = true,
                        AutoUpgradeEnabled = false,
                        RestoreDirectory = false,
                        Title = this.translationManager.T("General", "Import Expert Advisor"),
                        Filter = this.translationManager.T("General", "Expert Advisor") + " (*.mq4;*.mq5)|*.mq4;*.mq5",
                        Multiselect = true
                    };

                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileNames : null;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, openFileDialog);

                throw;
            }
        }

        /// <summary>
        /// Maps the dialog result to a string: OK gives the selected folder, Cancel gives
        /// string.Empty, and any other result falls back to the path that was passed in.
        /// </summary>
        public string FolderBrowserDialog(string path)
        {
            FolderBrowserDialog folderBrowserDialog = null;
            // Starts as None, so if the dialog throws before returning, the published data shows
            // that no result was obtained.
            DialogResult dialogResult = DialogResult.None;

            try
            {
                // SelectedPath preselects the incoming folder in the tree when the dialog opens.
                folderBrowserDialog = new FolderBrowserDialog
                {
                    SelectedPath = path,
                    Description = this.translationManager.T("General", "Navigate to a folder or create a new one.")
                };

                dialogResult = folderBrowserDialog.ShowDialog();

                switch (dialogResult)
                {
                    case DialogResult.Cancel:
                        return string.Empty;
                    case DialogResult.OK:
                        return folderBrowserDialog.SelectedPath;
                    default:
                        return path;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, path, folderBrowserDialog, dialogResult);

                throw;
            }
        }

        public void ShowErrorBox(string text, string caption)
        {
            try
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, text, caption);
                
                throw;
            }
        }

        public void ShowInfoBox(string text, string caption)
        {
            try
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, text, caption);

                throw;
            }
        }

        /// <summary>
        /// Caption and content are set before ShowDialog so they are in place when the modal form
        /// opens, centred on its parent.
        /// </summary>
        public void ShowTextBox(string text, string caption)
        {
            try
            {
                TextBoxForm tbForm = new TextBoxForm();
                tbForm.SetCaption(caption);
                tbForm.SetContent(text);
                tbForm.StartPosition = FormStartPosition.CenterParent;
                tbForm.ShowDialog();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, text, caption);

                throw;
            }
        }

        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No as chosen; LicenseRequired builds its
        /// purchase prompt on this.
        /// </summary>
        public DialogResult ShowYesNoMessage(string text, string caption)
        {
            try
            {
                return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, text, caption);

                throw;
            }
        }

        /// <summary>
        /// Adds the translated purchase question on a new line after message and shows both in a
        /// Yes/No box; only Yes opens the "purchase" web tag, and No returns with no further
        /// effect.
        /// </summary>
        public void LicenseRequired(string message)
        {
            // Declared outside the try so the catch can publish whichever translations were
            // already fetched; both are still null if the first lookup throws.
            string question       = null;
            string questionCaption = null;
            try
            {
                question       = this.translationManager.T("General", "Do you want to purchase a license now?");
                // The caption comes from the "Interface" section, while the question comes from
                // "General".
                questionCaption = this.translationManager.T("Interface", "A professional license is required!");
                if (this.ShowYesNoMessage(message + Environment.NewLine + question, questionCaption) == DialogResult.Yes)
                {
                    this.webService.GoToWebTag("purchase");
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, message, question, questionCaption);

                throw;
            }
        }

    }
}
