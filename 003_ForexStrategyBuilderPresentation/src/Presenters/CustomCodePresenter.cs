/*
 * Links the custom-code settings page to the stored settings and to the indicator, backtest,
 * folder and web services, and runs a background self-test of every custom indicator. SetView must
 * come first, because it stores the page that SettingsChanged later reads, and it copies the
 * current settings into that page. SettingsChanged copies the page's four flags back into
 * settings, and View_Closing saves them. The test path takes the first loaded data set and checks
 * each custom indicator on a BackgroundWorker thread. It builds HTML reports and shows them in
 * message boxes when the worker completes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    // ReSharper disable once ClassNeverInstantiated.Global
    /// <summary>
    /// Presenter for the CustomCodePage.
    /// </summary>
    public class CustomCodePresenter : ICustomCodePresenter
    {
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IDirStructure dirStructure;
        private readonly IIndicatorManager indicatorManager;
        private readonly IIndicatorTester indicatorTester;
        private readonly ILogger logger;
        private readonly ITranslationManager translationManager;
        private readonly ISettings settings;
        private readonly ISettingsManager settingsManager;
        private readonly IWebService webService;
        /// <summary>
        /// Set only by SetView and null until then, so calling SettingsChanged before SetView
        /// throws a NullReferenceException.
        /// </summary>
        private ICustomCodePage customCodePage;
        /// <summary>
        /// Carries the error flag and both HTML reports from the worker thread to the completion
        /// handler. It is boxed into e.Result and unboxed by the cast in
        /// TestCustomIndicatorsCompleted.
        /// </summary>
        private struct CustomIndicatorsTestResult
        {
            private string errorReport;
            private string okReport;
            private bool isErrors;
            public string ErrorReport
            {
                get { return errorReport; }
                set { errorReport = value; }
            }

            public string OkReport
            {
                get { return okReport; }
                set { okReport = value; }
            }

            public bool IsErrors
            {
                get { return isErrors; }
                set { isErrors = value; }
            }
        }

        /// <summary>
        /// Presenter for the CustomCodePage.
        /// </summary>
        public CustomCodePresenter(IIndicatorManager indicatorManager, IBacktestManager backtestManager,
            IIndicatorTester indicatorTester, IDataHolder dataHolder, IWebService webService,
            IDirStructure dirStructure, ISettings settings, ISettingsManager settingsManager, ILogger logger,
            ITranslationManager tm) {
            // Each dependency is checked in turn, and the first null one throws
            // ArgumentNullException naming its parameter before any field is assigned.
            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");

            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");

            if (indicatorTester == null)
                throw new ArgumentNullException("indicatorTester");

            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");

            if (webService == null)
                throw new ArgumentNullException("webService");

            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");

            if (settings == null)
                throw new ArgumentNullException("settings");

            if (settingsManager == null)
                throw new ArgumentNullException("settingsManager");

            if (logger == null)
                throw new ArgumentNullException("logger");

            if (tm == null)
                throw new ArgumentNullException("tm");

            this.indicatorManager = indicatorManager;
            this.backtestManager = backtestManager;
            this.indicatorTester = indicatorTester;
            this.dataHolder = dataHolder;
            this.webService = webService;
            this.dirStructure = dirStructure;
            this.settings = settings;
            this.settingsManager = settingsManager;
            this.logger = logger;
            translationManager = tm;
        }

        /// <summary>
        /// A null page throws before anything is stored. Otherwise the page is kept and filled from
        /// settings at once.
        /// </summary>
        public void SetView(ICustomCodePage customIndicators, object pageDto) {
            if (customIndicators == null) {
                throw new ArgumentNullException("customIndicators");
            }
            customCodePage = customIndicators;
            SetSettings();
        }

        public void View_Closing() {
            // SettingsChanged only assigns properties on settings, so saving them happens here
            // when the page closes.
            settingsManager.SaveSettings();
        }

        public void SettingsChanged() {
            // Does the reverse of SetSettings, copying the same four flags from the page into
            // settings.
            settings.UseCustomIndicators = customCodePage.UseCustomIndicators;
            settings.ShowCustomIndicatorsInOutputLog = customCodePage.ShowCustomIndicatorsInOutputLog;
            settings.OverrideMainIndicator = customCodePage.OverrideMainIndicator;
            settings.UseCustomAccountStats = customCodePage.UseCustomAccountStats;
        }

        /// <summary>
        /// Reloads the custom indicators.
        /// </summary>
        public void ReloadCustomIndicators() {
            // Loading runs before combining, so the combine step runs after the custom indicator
            // load on each reload.
            indicatorManager.LoadCustomIndicators();
            indicatorManager.CombineAllIndicators();
        }

        /// <summary>
        /// Tests the custom indicators.
        /// </summary>
        public void TestCustomIndicators() {
            DataId[] loadedDataList = dataHolder.GetLoadedDataList();
            // With no data loaded, a warning is logged and no worker starts.
            if (loadedDataList.Length == 0) {
                logger.LogWarning("There is no loaded data. Load a data file and repeat the test.", new object[0]);
                return;
            }
            // Only the first entry is tested; if three data sets are loaded, only
            // loadedDataList[0] is passed to the test.
            IDataSet dataSet = dataHolder.GetData(loadedDataList[0]);
            TestCustomIndicators(dataSet);
        }

        /// <summary>
        /// Opens the custom indicators folder.
        /// </summary>
        public void OpenCustomIndicatorsFolder() {
            OpenFolder(dirStructure.PathIndicators);
        }

        /// <summary>
        /// Gots to custom indicators forum.
        /// </summary>
        public void GotToCustomIndicatorsForum() {
            // The tag string is passed unchanged to the web service, which resolves it.
            webService.GoToWebTag("indicators_forum");
        }

        /// <summary>
        /// Gots to dev forum.
        /// </summary>
        public void GotToDevForum() {
            webService.GoToWebTag("developers_forum");
        }

        /// <summary>
        /// Reloads the selected custom code.
        /// </summary>
        public void ReloadSelectedCustomCode() {
            // Delegates entirely to the backtest manager, with no feedback to the page.
            backtestManager.LoadCustomCode();
        }

        /// <summary>
        /// Opens the code folder.
        /// </summary>
        public void OpenCodeFolder() {
            OpenFolder(dirStructure.PathCode);
        }

        private void OpenFolder(string path) {
            // If the directory is missing, the translated message is logged with the path filled
            // in as {0}, and nothing is started.
            if (Directory.Exists(path)) {
                // Process.Start with a folder path opens it in the system shell.
                Process.Start(path);
            }
            else {
                logger.LogError(translationManager.T("Interface", "Directory doesn't exist: {0}"),
                    new object[] { path });
            }
        }

        /// <summary>
        /// Sets the settings.
        /// </summary>
        private void SetSettings() {
            // IsReportChanges is turned off while the values are copied and turned back on
            // afterwards.
            customCodePage.IsReportChanges = false;
            customCodePage.UseCustomIndicators = settings.UseCustomIndicators;
            customCodePage.ShowCustomIndicatorsInOutputLog = settings.ShowCustomIndicatorsInOutputLog;
            customCodePage.OverrideMainIndicator = settings.OverrideMainIndicator;
            customCodePage.UseCustomAccountStats = settings.UseCustomAccountStats;
            customCodePage.IsReportChanges = true;
        }

        /// <summary>
        /// Custom indicators tests.
        /// </summary>
        private void TestCustomIndicators(IDataSet dataSet) {
            // Each call makes a new worker, so a second request while one is running starts
            // another independent test. The data set goes in as the argument and comes back as
            // e.Argument in DoWork.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += DoWorkTestCustomIndicators;
            backgroundWorker.RunWorkerCompleted += TestCustomIndicatorsCompleted;
            backgroundWorker.RunWorkerAsync(dataSet);
        }

        private void DoWorkTestCustomIndicators(object sender, DoWorkEventArgs e) {
            // Both reports start with the same heading; okReport also opens a paragraph that
            // collects one line per passing indicator.
            bool isErrors = false;
            StringBuilder errorReport = new StringBuilder();
            errorReport.AppendLine("<h1>Custom Indicators</h1>");
            StringBuilder okReport = new StringBuilder();
            okReport.AppendLine("<h1>Custom Indicators</h1>");
            okReport.AppendLine("<p>");
            IDataSet dataSet = (IDataSet)e.Argument;
            foreach (string customIndicatorName in indicatorManager.CustomIndicatorNames) {
                string indicatorName = customIndicatorName;
                // A fresh instance is created by name for each test.
                IIndicator indicator = indicatorManager.CreateIndicator(indicatorName);
                string testReport;
                // A pass adds one line to okReport. A failure sets isErrors and adds an h2 section
                // containing the tester's report.
                if (indicatorTester.CustomIndicatorThoroughTest(indicator, dataSet, out testReport)) {
                    okReport.AppendLine(indicatorName + " - OK<br />");
                }
                else {
                    isErrors = true;
                    errorReport.AppendLine("<h2>" + indicatorName + "</h2>");
                    // Newlines become "</br>" and tabs become spaced non-breaking spaces, so the
                    // plain-text report keeps its line breaks and indentation when shown as HTML.
                    string text = testReport.Replace(Environment.NewLine, "</br>");
                    text = text.Replace("\t", "&nbsp; &nbsp; &nbsp;");
                    errorReport.AppendLine("<p>" + text + "</p>");
                }
            }
            // Only okReport needs closing here; each failure section in errorReport is already
            // wrapped in its own paragraph.
            okReport.AppendLine("</p>");
            CustomIndicatorsTestResult customIndicatorsTestResult = new CustomIndicatorsTestResult {
                IsErrors = isErrors,
                ErrorReport = errorReport.ToString(),
                OkReport = okReport.ToString()
            };
            e.Result = customIndicatorsTestResult;
        }

        private void TestCustomIndicatorsCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // If DoWork threw, only the message is logged and no box is shown. Reading e.Result in
            // that case would throw, so the check must come first.
            if (e.Error != null) {
                logger.LogError("{0}", e.Error.Message);
                return;
            }
            CustomIndicatorsTestResult customIndicatorsTestResult = (CustomIndicatorsTestResult)e.Result;
            // The error box appears only when at least one indicator failed.
            if (customIndicatorsTestResult.IsErrors) {
                new FancyMessageBox(customIndicatorsTestResult.ErrorReport,
                    translationManager.T("Interface", "Custom Indicators")) {
                        BoxWidth = 550, BoxHeight = 340, TopMost = true
                    }
                    .Show();
            }

            // The OK box is always shown, after any error box. If every indicator failed, or none
            // exist, it holds just the heading and an empty paragraph.
            new FancyMessageBox(customIndicatorsTestResult.OkReport,
                translationManager.T("Interface", "Custom Indicators")) { BoxWidth = 350, BoxHeight = 280, TopMost = true }
                .Show();
        }
    }
}
