/*
 * Connects the JForex import page to an import service, a folder dialog and a help link. View_Load
 * initializes the service, copies its settings into the view and subscribes to its message,
 * progress and finish events. View_Closing stops any import, finalizes the service and
 * unsubscribes. Edits in the view flow back to the service through View_OptionChanged, and
 * StartImport and StopImport drive the service while switching the view between its started and
 * stopped states. Every method publishes exceptions with its context and rethrows.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// JForex import page presenter.
    /// </summary>
    public class JForexPagePresenter : IJForexPagePresenter
    {
        #region Private variables

        private readonly IDialogService dialogService;
        private readonly IWebService webService;
        private readonly IJForexService jForexService;
        /// <summary>
        /// Set in SetView, which must run before View_Load, since most methods write to it.
        /// </summary>
        private IJForexPage view;

        #endregion Private variables

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public JForexPagePresenter(IJForexService importer, IDialogService dialogService, IWebService webService)
        {
            // The service parameter is named importer and stored as jForexService; all three
            // services are null-checked before any is stored.
            if (importer == null)
                throw new ArgumentNullException("importer");

            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            if (webService == null)
                throw new ArgumentNullException("webService");

            jForexService = importer;
            this.dialogService = dialogService;
            this.webService = webService;
        }

        #endregion Construction

        #region JForexPagePresenter Members

        public void SetView(IJForexPage jForexPage, object pageDto)
        {
            try
            {
                view = jForexPage;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, jForexPage, pageDto);
                throw;
            }
        }

        /// <summary>
        /// View LoadPage action
        /// </summary>
        public void View_Load()
        {
            JForexSettings jForexSettings=null;
            try
            {
                // The importer is initialized before its Settings are read.
                jForexService.InitializeImporter();
                jForexSettings = jForexService.Settings;
                // IsReportChanges is false while the five fields are filled and is set back to
                // true only after the last one; if any assignment throws, it stays false.
                view.IsReportChanges = false;
                view.InputDir = jForexSettings.InputDir;
                view.OutputDir = jForexSettings.OutputDir;
                view.FridayCloseHour = jForexSettings.FridayCloseHour;
                view.SundayOpenHour = jForexSettings.SundayOpenHour;
                view.MaxNumberOfBars = jForexSettings.MaxNumberOfBars;
                view.IsReportChanges = true;

                // Set events.
                jForexService.MessageShown += JForexService_MessageShown;
                jForexService.ImportFinished += JForexService_ImportFinished;
                jForexService.CurrentProgressChanged += JForexService_CurrentProgressChanged;
                jForexService.TotalProgressChanged += JForexService_TotalProgressChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, jForexSettings);
                throw;
            }
        }

        /// <summary>
        /// View ClosingPage action
        /// </summary>
        public void View_Closing()
        {
            try
            {
                // Any running import is stopped and the importer finalized before the handlers are
                // removed.
                jForexService.StopImport();
                jForexService.FinalizeImporter();

                jForexService.MessageShown -= JForexService_MessageShown;
                jForexService.ImportFinished -= JForexService_ImportFinished;
                jForexService.CurrentProgressChanged -= JForexService_CurrentProgressChanged;
                jForexService.TotalProgressChanged -= JForexService_TotalProgressChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View EnterPage action
        /// </summary>
        public void View_Enter()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// View LeavePage action
        /// </summary>
        public void View_Leave()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }

        }

        /// <summary>
        /// Select input directory
        /// </summary>
        public void BrowseInput(string path)
        {
            try
            {
                // The incoming path is passed to the folder dialog and then overwritten by the
                // dialog's result, which goes to the view unchanged.
                path = dialogService.FolderBrowserDialog(path);
                view.InputDir = path;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, path);
                throw;
            }
        }

        /// <summary>
        /// Select output directory
        /// </summary>
        public void BrowseOutput(string path)
        {
            try
            {
                path = dialogService.FolderBrowserDialog(path);
                view.OutputDir = path;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, path);
                throw;
            }
        }

        /// <summary>
        /// Import given report files
        /// </summary>
        public void StartImport()
        {
            try
            {
                // A start while the service reports IsWorking is ignored, leaving the output and
                // view state as they are.
                if (jForexService.IsWorking) return;

                // The output is cleared before the service starts, so the log shows only messages
                // raised after this start.
                view.ClearOutput();
                jForexService.StartImport();
                view.ImportStarted();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Try to stop the importing
        /// </summary>
        public void StopImport()
        {
            try
            {
                jForexService.StopImport();

                // The view is set to stopped right after the request; ImportFinished also calls
                // ImportStopped, so the view may receive that call twice.
                view.ImportStopped();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Settings changed
        /// </summary>
        public void View_OptionChanged()
        {
            JForexSettings jForexSettings=null;
            try
            {
                // The settings object is read, updated from the five view fields and assigned back
                // through the Settings setter, so the service gets the change through its
                // property.
                jForexSettings = jForexService.Settings;
                jForexSettings.InputDir = view.InputDir;
                jForexSettings.OutputDir = view.OutputDir;
                jForexSettings.MaxNumberOfBars = view.MaxNumberOfBars;
                jForexSettings.FridayCloseHour = view.FridayCloseHour;
                jForexSettings.SundayOpenHour = view.SundayOpenHour;
                jForexService.Settings = jForexSettings;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, jForexSettings);
                throw;
            }
        }

        /// <summary>
        /// Opens the JForex Import Help website
        /// </summary>
        public void GoToJForexImportHelp()
        {
            try
            {
                // The help page is named by the tag jforex_import_help, which the web service
                // resolves.
                webService.GoToWebTag("jforex_import_help");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #endregion JForexPagePresenter Members

        #region Event Handlers

        /// <summary>
        /// jForexService.TotalProgressChanged event handler.
        /// </summary>
        private void JForexService_TotalProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // Total progress is passed to the view as the service reports it.
                view.SetTotalProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// jForexService.CurrentProgressChanged event handler.
        /// </summary>
        private void JForexService_CurrentProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // Progress of the current item is passed to the view as reported.
                view.SetCurrentProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// jForexService.ImportFinished event handler.
        /// </summary>
        private void JForexService_ImportFinished(object sender, EventArgs e)
        {
            try
            {
                // Resets the view through the same ImportStopped call that StopImport uses.
                view.ImportStopped();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// jForexService.MessageShown event handler.
        /// </summary>
        private void JForexService_MessageShown(object sender, TextMessageEventArgs e)
        {
            try
            {
                // Each service message is appended to the view's log in the order it is raised.
                view.AppendLogMessage(e.Message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion Event Handlers
    }
}
