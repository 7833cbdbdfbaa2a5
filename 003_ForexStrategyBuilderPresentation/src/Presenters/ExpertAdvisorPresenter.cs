/*
 * Connects the expert-advisor export page to the stored settings. SetView copies the saved export
 * path text and override flag into the page, and ExportSettings_Changed writes the page's current
 * values back. The two path-building handlers append new entries to the page's existing path text:
 * terminals found by the EA manager, or a folder the user picks. They pass the combined
 * newline-separated text through PrepareExportPathList and join its result back with newlines.
 * SetView must run before any handler, because the handlers use the page it stores.
 */
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class ExpertAdvisorPresenter : IExpertAdvisorPresenter
    {
        private readonly IDialogService dialogService;
        private readonly IEaManager eaManager;
        private readonly IIoHelper ioHelper;
        private readonly ISettings settings;
        private IExpertAdvisorPage expertAdvisorPage;

        public ExpertAdvisorPresenter(IIoHelper ioHelper, ISettings settings,
            IEaManager eaManager, IDialogService dialogService)
        {
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (eaManager == null)
                throw new ArgumentNullException("eaManager");
            if (dialogService == null)
                throw new ArgumentNullException("dialogService");

            this.ioHelper = ioHelper;
            this.settings = settings;
            this.eaManager = eaManager;
            this.dialogService = dialogService;
        }

        public void SetView(IExpertAdvisorPage expertAdvisorPage, object pageDto)
        {
            this.expertAdvisorPage = expertAdvisorPage;
            // Reporting is switched off while the saved values are loaded and switched back on at
            // the end, so filling the page is not treated as a user change.
            this.expertAdvisorPage.IsReportChanges = false;
            this.expertAdvisorPage.ExportPath = this.settings.ExpertAdvisor4Export;
            this.expertAdvisorPage.IsOverrideExpert = this.settings.IsOverrideExistingExpert;
            this.expertAdvisorPage.IsReportChanges = true;
        }

        public void View_Load()
        {
        }

        public void View_Closing()
        {
        }

        public void View_Enter()
        {
        }

        public void View_Leave()
        {
        }

        public void FindTerminals_Click()
        {
            string exportPath = null;
            string[] list = null;

            // The existing paths come first and the found terminals follow on a new line.
            // PrepareExportPathList receives the combined text, and its sequence becomes the
            // page's new path text.
            exportPath = expertAdvisorPage.ExportPath + Environment.NewLine +
                          eaManager.FindTerminals();
            list = eaManager.PrepareExportPathList(exportPath).ToArray();
            expertAdvisorPage.ExportPath = String.Join(Environment.NewLine, list);
        }

        public void ExportSettings_Changed()
        {
            // Copies both page values into the settings object on every change. Nothing is written
            // to storage here.
            settings.ExpertAdvisor4Export = expertAdvisorPage.ExportPath;
            settings.IsOverrideExistingExpert = expertAdvisorPage.IsOverrideExpert;
        }

        public void AddFolder_Clicked()
        {
            string path = null;
            string addFolderPath = null;
            string customExportPath = null;
            string[] list = null;

            path = ioHelper.DesktopDirectory;
            addFolderPath = dialogService.FolderBrowserDialog(path);

            // An empty dialog result, or a folder that does not exist, returns early and leaves
            // the path list unchanged.
            if (string.IsNullOrEmpty(addFolderPath))
                return;

            if (!ioHelper.DirectoryExists(addFolderPath))
                return;

            // The picked folder is appended after the existing text, followed by a trailing
            // newline, before the list is prepared.
            customExportPath = expertAdvisorPage.ExportPath + Environment.NewLine +
                          addFolderPath + Environment.NewLine;
            list = eaManager.PrepareExportPathList(customExportPath).ToArray();
            expertAdvisorPage.ExportPath = String.Join(Environment.NewLine, list);
        }
    }
}
