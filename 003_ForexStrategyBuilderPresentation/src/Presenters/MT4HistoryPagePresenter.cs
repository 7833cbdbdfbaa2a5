/*
 * Connects an MT4 history import page to the import service. The constructor rejects null
 * services, and SetView stores the page, which must happen before View_Load or any other method
 * that touches it. View_Load initialises the importer, copies its settings into the page and then
 * subscribes to four service events. Those handlers forward log messages, progress and the finish
 * signal back to the page. View_OptionChanged writes the page's values back into the service
 * settings, and View_Closing stops and finalises the importer and removes the same four handlers.
 * Each method publishes any exception with its local context through ExceptionManager and then
 * rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class MT4HistoryPagePresenter : IMT4HistoryPagePresenter
    {
        #region Helping fields

        /// <summary>
        /// Assigned only in SetView, so it stays null until then and every page call made earlier
        /// throws.
        /// </summary>
        private IMT4HistoryPage mt4HistoryPage;

        private readonly IDataSourceManager dataSourceManager;
        private readonly IDialogService dialogService;
        private readonly IMT4HistService mt4HistService;
        private readonly IWebService webService;

        #endregion Helping fields

        /// <summary>
        /// The importer argument is kept as mt4HistService; all four arguments are required, and
        /// the first null one found ends construction with ArgumentNullException.
        /// </summary>
        public MT4HistoryPagePresenter(
            IMT4HistService importer, IDialogService dialogService, IWebService webService,
            IDataSourceManager dataSourceManager)
        {
            // Dependencies validations
            if (importer == null)
            {
                throw new ArgumentNullException("importer");
            }

            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }

            if (webService == null)
            {
                throw new ArgumentNullException("webService");
            }

            if (dataSourceManager == null)
            {
                throw new ArgumentNullException("dataSourceManager");
            }

            // Dependencies assignment
            mt4HistService = importer;
            this.dialogService = dialogService;
            this.webService = webService;
            this.dataSourceManager = dataSourceManager;
        }

        #region IMT4HistoryPagePresenter Members

        /// <summary>
        /// The handle between the view and the presenter.
        /// </summary>
        public void SetView(IMT4HistoryPage mt4HistoryPage, object pageDto)
        {
            // The try block guards a single assignment; it keeps the same publish-and-rethrow
            // shape as every other member.
            try
            {
                // Dependencies
                this.mt4HistoryPage = mt4HistoryPage;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, mt4HistoryPage, pageDto);
                throw;
            }
        }

        public void View_Load()
        {
            MT4HistorySettings mt4HistorySettings = default(MT4HistorySettings);
            DateTime now = default(DateTime);
            try
            {
                // Settings is read only after InitializeImporter, so the page is filled from the
                // initialised importer's values.
                mt4HistService.InitializeImporter();
                mt4HistorySettings = mt4HistService.Settings;

                // Dependencies assignment
                mt4HistoryPage.IsReportChanges = false;
                // IsReportChanges stays false from before this line until after FromDate is set,
                // so the whole batch of fields is written with the page's change reporting
                // switched off.
                mt4HistoryPage.InputDir = mt4HistorySettings.InputDir;
                mt4HistoryPage.OutputDir = mt4HistorySettings.OutputDir;
                mt4HistoryPage.MaxNumberOfBars = mt4HistorySettings.MaxNumberOfBars;
                mt4HistoryPage.ToDate = DateTime.Now;
                var page = mt4HistoryPage;
                now = DateTime.Now;
                // FromDate is MaxDataDays before a second DateTime.Now read; with MaxDataDays 30
                // it lands 30 days before ToDate, give or take the time between the two reads.
                page.FromDate = now.AddDays(-mt4HistorySettings.MaxDataDays);
                mt4HistoryPage.IsReportChanges = true;

                // Event handlers
                mt4HistService.MessageShown += MT4HistService_MessageShown;
                // Handlers are attached only after the fields are filled, and View_Closing removes
                // exactly these four; if View_Load runs twice, each handler is attached twice.
                mt4HistService.ImportFinished += MT4HistService_ImportFinished;
                mt4HistService.CurrentProgressChanged += MT4HistService_CurrentProgressChanged;
                mt4HistService.TotalProgressChanged += MT4HistService_TotalProgressChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, mt4HistorySettings, now);
                throw;
            }
        }

        public void View_Closing()
        {
            try
            {
                // The import is stopped before the importer is finalised, and the handlers are
                // removed last, so a finish or message raised while stopping still reaches the
                // page.
                mt4HistService.StopImport();
                mt4HistService.FinalizeImporter();

                mt4HistService.MessageShown -= MT4HistService_MessageShown;
                mt4HistService.ImportFinished -= MT4HistService_ImportFinished;
                mt4HistService.CurrentProgressChanged -= MT4HistService_CurrentProgressChanged;
                mt4HistService.TotalProgressChanged -= MT4HistService_TotalProgressChanged;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Nothing is done on enter or leave; the empty try keeps the common exception pattern.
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

        public void BrowseInput(string path)
        {
            try
            {
                // The dialog starts at the given path, and whatever it returns is put straight
                // into the page's input folder.
                path = dialogService.FolderBrowserDialog(path);
                mt4HistoryPage.InputDir = path;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, path);
                throw;
            }
        }

        public void BrowseOutput(string path)
        {
            try
            {
                // Same as BrowseInput, but the chosen folder goes to the output field.
                path = dialogService.FolderBrowserDialog(path);
                mt4HistoryPage.OutputDir = path;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, path);
                throw;
            }
        }

        public void StartImport()
        {
            try
            {
                // A second start while an import runs is ignored, so the page output is not
                // cleared mid-run.
                if (mt4HistService.IsWorking)
                {
                    return;
                }

                // Output is cleared first, and ImportStarted runs only if StartImport returned
                // without throwing.
                mt4HistoryPage.ClearOutput();
                mt4HistService.StartImport();
                mt4HistoryPage.ImportStarted();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void StopImport()
        {
            try
            {
                mt4HistService.StopImport();
                // The page is marked stopped whether or not an import was running.
                mt4HistoryPage.ImportStopped();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public void View_OptionChanged()
        {
            int dataDays = default(int);
            MT4HistorySettings settings = default(MT4HistorySettings);
            TimeSpan timeSpan = default(TimeSpan);
            try
            {
                // The day count is the span truncated toward zero, so 10 Jan 12:00 minus 1 Jan
                // 18:00 is 8.75 days and becomes 8. A FromDate later than ToDate by a whole day or
                // more leaves the settings untouched, while a gap of under one day truncates to 0
                // and is still saved.
                timeSpan = mt4HistoryPage.ToDate - mt4HistoryPage.FromDate;
                dataDays = (int)timeSpan.TotalDays;
                if (dataDays < 0)
                {
                    return;
                }

                // Settings is read, changed and assigned back as a whole through the service's
                // setter.
                settings = mt4HistService.Settings;

                // Symbols come from the data source whose folder matches the output folder, or are
                // null if none does.
                settings.DataSourceSymbols = GetDataSourceSymbols(mt4HistoryPage.OutputDir);
                settings.InputDir = mt4HistoryPage.InputDir;
                settings.OutputDir = mt4HistoryPage.OutputDir;
                settings.MaxNumberOfBars = mt4HistoryPage.MaxNumberOfBars;
                settings.MaxDataDays = dataDays;
                settings.FromDate = mt4HistoryPage.FromDate;
                settings.ToDate = mt4HistoryPage.ToDate;
                mt4HistService.Settings = settings;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataDays, settings, timeSpan);
                throw;
            }
        }

        public void GoToMt4HstImportHelpHel()
        {
            try
            {
                // Opens the help page addressed by this fixed tag through the web service.
                webService.GoToWebTag("mt4_hst_import_help");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #endregion IMT4HistoryPagePresenter Members

        #region Helping methods

        private string[] GetDataSourceSymbols(string dataDir)
        {
            string source = default(string);
            try
            {
                // Takes the first source name whose full data path is string-equal to dataDir, so
                // a path that differs only in case or a trailing separator finds no match and
                // gives null.
                source = dataSourceManager.DataSourceNames.ToList().FirstOrDefault(name => dataSourceManager.GetFullDataDirPath(name) == dataDir);
                // Returns null rather than an empty array when no source matched.
                return !string.IsNullOrEmpty(source) ? dataSourceManager.GetSymbols(source) : null;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataDir, source);
                throw;
            }
        }

        #endregion Helping methods

        #region EventHandlers

        private void MT4HistService_TotalProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // Total and current progress go to two separate page indicators with the number
                // the service reports.
                mt4HistoryPage.SetTotalProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MT4HistService_CurrentProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                mt4HistoryPage.SetCurrentProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MT4HistService_ImportFinished(object sender, EventArgs e)
        {
            try
            {
                // A finished import ends on the same page call as a manual StopImport.
                mt4HistoryPage.ImportStopped();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MT4HistService_MessageShown(object sender, TextMessageEventArgs e)
        {
            try
            {
                // Each service message is appended to the page log as it arrives.
                mt4HistoryPage.AppendLogMessage(e.Message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion EventHandlers
    }
}
