/*
 * Lets the user browse an online indicator repository and install indicators from it. SetView must
 * be called first. It stores the page and turns on the filter that keeps only entries with an MQL
 * include file. It then shows the saved index and starts a background download when that index is
 * empty, has an unparsable stamp or is more than three days old. The download ends on the web
 * client's callback, which stamps the index with the current time, parses it into indexList, shows
 * it and saves it for the next start. ShowIndex sorts indexList in place and filters it each time
 * the index or EaSupport changes, while LoadIndicator fetches, compiles and registers one chosen
 * record on a task.
 */
namespace ForexStrategyBuilder.Presentation.Presenters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using Enums;
    using Infrastructure.Entities;
    using Infrastructure.Interfaces;
    using Interfaces;

    /// <summary>
    /// Indicator repository presenter.
    /// </summary>
    public class RepoIndicatorsPresenter : IRepoIndicatorsPresenter
    {
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly IIndicatorManager indicatorManager;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private readonly ITranslationManager translationManager;
        private readonly IIndicatorRepoManager repoManager;
        private readonly ISettings settings;
        private readonly IWebService webService;
        /// <summary>
        /// Stays null until an index has been parsed, and ShowIndex does nothing while it is null;
        /// its order is changed in place by each sort.
        /// </summary>
        private List<IndicatorRepoRecord> indexList;
        /// <summary>
        /// The background thread that starts the index request, kept so that DownloadIndexAsync can
        /// tell whether one is still running.
        /// </summary>
        private Thread threadLoadIndex;
        /// <summary>
        /// Set by SetView; every method that posts status or shows the index uses it, so SetView
        /// has to run before them.
        /// </summary>
        private IRepoIndicatorsPage view;

        /// <summary>
        /// Turned on by SetView; while it is set, ShowIndex lists only records that have an
        /// include-file URL.
        /// </summary>
        private bool eaSupport;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepoIndicatorsPresenter" /> class.
        /// </summary>
        public RepoIndicatorsPresenter(
            IWebService webService,
            IIndicatorRepoManager repoManager,
            IIndicatorManager indicatorManager,
            IDialogService dialogService,
            IDirStructure dirStructure,
            IIoHelper ioHelper,
            ILogger logger,
            ITranslationManager translationManager,
            ISettings settings)
        {
            // Each dependency is checked in turn, and the first null one raises an
            // ArgumentNullException carrying that parameter's name.
            if (webService == null)
            {
                throw new ArgumentNullException("webService");
            }

            if (repoManager == null)
            {
                throw new ArgumentNullException("repoManager");
            }

            if (indicatorManager == null)
            {
                throw new ArgumentNullException("indicatorManager");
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

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.webService = webService;
            this.repoManager = repoManager;
            this.indicatorManager = indicatorManager;
            this.dialogService = dialogService;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.logger = logger;
            this.translationManager = translationManager;
            this.settings = settings;
        }

        /// <summary>
        /// Sets the Page.
        /// </summary>
        public void SetView(IRepoIndicatorsPage indicatorsPage, object pageDto)
        {
            // As in the other members, an exception is written to the trace and then rethrown
            // unchanged, so callers still receive it with its stack.
            try
            {
                if (indicatorsPage == null)
                {
                    throw new ArgumentNullException("indicatorsPage");
                }

                view = indicatorsPage;
                eaSupport = true;
                view.EaSupport = eaSupport;

                // A usable saved index has already been shown by this call; a download starts only
                // when that index is missing, undated or older than three days.
                if (!LoadIndexFromFile())
                {
                    DownloadIndexAsync();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Called when the wiew is closing.
        /// </summary>
        public void OnPageClosing()
        {
            try
            {
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Loads the indicator in a separate thread.
        /// </summary>
        public void LoadIndicator(IndicatorRepoRecord record)
        {
            try
            {
                // Shown before the task starts, so the user gets feedback at once while the
                // downloads run in the background.
                var status = string.Format(TS("Loading {0} indicator now..."), record.Title);
                view.UpdateStatus(status);

                Task.Factory.StartNew(() =>
                {
                    // Load the indicator.
                    OperationResult<string> loadIndicatorResult = webService.DownloadString(record.FileUrl);
                    // A failed download and a reply containing the site's not-found text are both
                    // handled as a missing indicator, by the final branch of the task.
                    if (loadIndicatorResult.Success &&
                        !loadIndicatorResult.Result.Contains("The file/page you are looking for does not exist."))
                    {
                        // Starts as unsuccessful, so when the record has no include-file URL, the
                        // later write of the include file is skipped.
                        OperationResult<string> loadMqhFileResult = new OperationResult<string>
                        {
                            Success = false
                        };

                        // Load the MT4 file.
                        if (!string.IsNullOrEmpty(record.MqhFileUrl))
                        {
                            // An include file is optional, but once a URL is given its failure
                            // stops the whole load, before anything is compiled or saved.
                            loadMqhFileResult = webService.DownloadString(record.MqhFileUrl);
                            if (!loadMqhFileResult.Success
                                || loadMqhFileResult.Result.Contains("The file/page you are looking for does not exist."))
                            {
                                status = string.Format(TS("{0} indicator not loaded."), record.Title);
                                view.UpdateStatus(status);
                                logger.LogError(loadMqhFileResult.ErrorMessage);
                                return;
                            }
                        }

                        // When the record names no file, the title is used, so a title such as "My
                        // Oscillator" gives "My Oscillator.cs".
                        string loadedFileName = string.IsNullOrEmpty(record.FileName) ? record.Title + ".cs" : record.FileName;
                        string text = loadIndicatorResult.Result;

                        string compilerOutput;
                        // Returns null when compilation fails; the compiler's messages then come
                        // back in compilerOutput.
                        IIndicator indicator = repoManager.CompileIndicator(text, record.Title, out compilerOutput);

                        if (indicator == null)
                        {
                            status = string.Format(TS("{0} indicator not loaded."), record.Title);
                            view.UpdateStatus(status);
                            if (!string.IsNullOrEmpty(compilerOutput))
                            {
                                // The dialog appears only when the compiler produced text, so a
                                // failure without messages leaves only the status line.
                                dialogService.ShowErrorBox(compilerOutput, "Loading " + record.Title);
                            }

                            return;
                        }

                        // The source is saved only after it compiles. The indicator is then
                        // registered, and the full indicator set is rebuilt so that the new one
                        // takes part in it.
                        indicatorManager.SaveIndicator(text, loadedFileName);
                        indicatorManager.AddUpdateCustomIndicator(indicator);
                        indicatorManager.CombineAllIndicators();

                        status = string.Format(TS("{0} indicator loaded."), indicator.IndicatorName);
                        view.UpdateStatus(status);

                        // The include file name comes from the compiled indicator's name.
                        // "Bollinger Bands v1.2" becomes "Bollinger Bands v1_2" when dots are
                        // replaced, then "BollingerBandsv1_2.mqh" once spaces are removed; " of "
                        // turns into "Of" before the spaces go.
                        string mqhFileName =
                            indicator.IndicatorName.Replace(" of ", "Of")
                                .Replace("-", "_")
                                .Replace(".", "_")
                                .Replace(" ", string.Empty)
                                .Replace("'", string.Empty) + ".mqh";

                        string mqhPath = Path.Combine(dirStructure.PathUserFiles, @"MT4 Files\MQL\Melvifen.com\Custom\", mqhFileName);
                        // A failure to write the include file is only logged, so the indicator
                        // that is already installed stays installed.
                        if (loadMqhFileResult.Success)
                        {
                            try
                            {
                                string mqh = loadMqhFileResult.Result;
                                ioHelper.WriteTextFile(mqhPath, mqh);
                            }
                            catch (Exception exception)
                            {
                                logger.LogError("Cannot write file: {0}, {1}", mqhFileName, exception.Message);
                            }
                        }

                        // The loaded status is posted again after the file step and also written
                        // to the info log.
                        view.UpdateStatus(status);
                        logger.LogInfo(status);

                        return;
                    }

                    // Reached when the main indicator file could not be downloaded or was a
                    // not-found page; the service's error message is logged.
                    status = string.Format(TS("{0} indicator not loaded."), record.Title);
                    view.UpdateStatus(status);
                    logger.LogError(loadIndicatorResult.ErrorMessage);
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Go to the indicator repository web page.
        /// </summary>
        public void OpenInBrowser()
        {
            try
            {
                // Asks the web service to open the page it associates with the "repository" tag.
                webService.GoToWebTag("repository");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Starts getting indicators index.
        /// </summary>
        public void GetIndicatorsIndex()
        {
            try
            {
                // A manual refresh uses the same guarded download as SetView, so it does nothing
                // while an earlier download thread is still alive.
                DownloadIndexAsync();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Shows the index.
        /// </summary>
        public void ShowIndex()
        {
            if (indexList == null)
            {
                return;
            }

            // Created, Downloads, Views, Rating and Comments sort in descending order, because
            // each comparer compares y against x; Title sorts ascending by ordinal comparison. Any
            // other value leaves the current order unchanged.
            StrategyRepoSortCriteria sortCriteria = view.SortingMethod;
            switch (sortCriteria)
            {
                case StrategyRepoSortCriteria.Created:
                    indexList.Sort((x, y) =>
                    {
                        DateTime date = y.Created;
                        return date.CompareTo(x.Created);
                    });
                    break;
                case StrategyRepoSortCriteria.Title:
                    indexList.Sort((x, y) => string.Compare(x.Title, y.Title, StringComparison.Ordinal));
                    break;
                case StrategyRepoSortCriteria.Downloads:
                    indexList.Sort((x, y) =>
                    {
                        int r = y.Downloads;
                        return r.CompareTo(x.Downloads);
                    });
                    break;
                case StrategyRepoSortCriteria.Views:
                    indexList.Sort((x, y) =>
                    {
                        int r = y.Views;
                        return r.CompareTo(x.Views);
                    });
                    break;
                case StrategyRepoSortCriteria.Rating:
                    indexList.Sort((x, y) =>
                    {
                        double r = y.Rating;
                        return r.CompareTo(x.Rating);
                    });
                    break;
                case StrategyRepoSortCriteria.Comments:
                    indexList.Sort((x, y) =>
                    {
                        int r = y.Comments;
                        return r.CompareTo(x.Comments);
                    });
                    break;
            }

            // With no filters applied, the shown list is indexList itself rather than a copy.
            List<IndicatorRepoRecord> shownList = indexList;

            if (eaSupport)
            {
                shownList =
                    indexList.Where(r => !string.IsNullOrEmpty(r.MqhFileUrl))
                            .ToList();
            }

            // The filter is case-insensitive: both sides are lowercased, and a record matches when
            // its author, title or description contains the text.
            if (!string.IsNullOrEmpty(view.FilterText))
            {
                shownList =
                    shownList.Where(r => r.AuthorName.ToLower().Contains(view.FilterText.ToLower()) ||
                                         r.Title.ToLower().Contains(view.FilterText.ToLower()) ||
                                         r.Description.ToLower().Contains(view.FilterText.ToLower()))
                            .ToList();
            }

            // Counts the records before and after filtering, for example "Shown 12 indicators out
            // of 40.", and then passes the filtered list to the page.
            view.UpdateStatus(string.Format(TS("Shown {0} indicators out of {1}."),
                                            shownList.Count,
                                            indexList.Count));
            view.UpdateIndex(shownList);
        }

        /// <summary>
        /// Gets or sets a flag whether to support EAs
        /// </summary>
        public bool EaSupport
        {
            private get
            {
                try
                {
                    return eaSupport;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw;
                }
            }

            // Setting the flag redraws the list at once, so the include-file filter takes effect
            // without a new download.
            set
            {
                try
                {
                    eaSupport = value;
                    ShowIndex();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Return translated phrase
        /// </summary>
        private string TS(string phrase)
        {
            try
            {
                // Every phrase is looked up in the "Interface" group of the translation manager.
                return translationManager.T("Interface", phrase);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Loads repository index from the saved index XML file.
        /// </summary>
        private bool LoadIndexFromFile()
        {
            try
            {
                // An empty document is taken to mean that no index has been saved yet, and it
                // sends the caller to the download.
                XmlDocument xmlDocIndicatorIndex = repoManager.LoadXmlIndex();
                if (string.IsNullOrEmpty(xmlDocIndicatorIndex.InnerXml))
                {
                    return false;
                }

                // The saved list is shown before its age is checked, so an old index stays on
                // screen while a fresh one downloads.
                ManageXmlIndex(xmlDocIndicatorIndex);

                // The stamp is the element that Client_DownloadStringCompleted appends, and it is
                // read back with the same "yyyy-MM-dd HH-mm-ss" pattern used to write it.
                string updateTimeStr = xmlDocIndicatorIndex.GetElementsByTagName("updateTime")[0].InnerText;
                IFormatProvider culture = new CultureInfo(CultureInfo.CurrentCulture.Name);

                DateTime localSourceUpdateTime;
                if (!DateTime.TryParseExact(updateTimeStr, "yyyy-MM-dd HH-mm-ss", culture, DateTimeStyles.None, out localSourceUpdateTime))
                {
                    return false;
                }

                // An index stamped more than three days before the current local time counts as
                // stale and leads to a new download.
                if (localSourceUpdateTime < DateTime.Now.AddDays(-3))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Downloads indicator index from the web service
        /// </summary>
        private void DownloadIndexAsync()
        {
            try
            {
                // The guard covers only this thread's short life: the thread ends once the request
                // has been issued, and the reply arrives later through the completion handler.
                if (threadLoadIndex != null && threadLoadIndex.IsAlive)
                {
                    return;
                }

                view.UpdateStatus(TS("Loading indicator repository index..."));
                threadLoadIndex = new Thread(DownloadIndexAsyncStart) { Name = "IndicatorRepoIndexDownload" };
                threadLoadIndex.Start();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Starts async downloading of the index file.
        /// </summary>
        private void DownloadIndexAsyncStart()
        {
            Uri resourceUri = null;
            Exception exception = null;

            try
            {
                // When no repository URL is set, a built-in base address is used. Because the
                // relative path starts with "/", it replaces any path in the base URL and keeps
                // only its scheme and host.
                resourceUri = new Uri(new Uri(settings.RepositoryUrl ?? "http://melvifen.com"), "/repository/indicatorXML/getList");
                WebClient client = webService.GetWebClient();
                // The handler is attached before the request starts, so the completion event
                // cannot be missed.
                client.DownloadStringCompleted += Client_DownloadStringCompleted;
                client.DownloadStringAsync(resourceUri);
            }
            catch (Exception ex)
            {
                exception = ex;
                // Errors from building the address or starting the request are shown in the status
                // line rather than thrown, since this runs on its own thread.
                view.UpdateStatus(string.Format(TS("Error: {0}"), exception.Message));
            }
        }

        /// <summary>
        /// Is fired when the string download is completed.
        /// </summary>
        private void Client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // A transport error is shown to the user, and the previously displayed index
                // remains.
                if (e.Error != null)
                {
                    view.UpdateStatus(string.Format(TS("Error: {0}"), (e.Error.Message)));
                    return;
                }

                if (e.Result == null)
                {
                    return;
                }

                // The time stamp is added to the root element so that the saved copy can be judged
                // for freshness on the next start.
                XmlDocument xmlDocIndicatorIndex = GetXmlDocFromString(e.Result);
                XmlElement xmlElUpdateTime = xmlDocIndicatorIndex.CreateElement("updateTime");
                xmlElUpdateTime.InnerText = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
                if (xmlDocIndicatorIndex.DocumentElement != null)
                {
                    xmlDocIndicatorIndex.DocumentElement.AppendChild(xmlElUpdateTime);
                }

                // The index is shown before it is saved; if parsing throws, the catch below runs
                // and nothing is saved, so the previous saved index is kept.
                ManageXmlIndex(xmlDocIndicatorIndex);
                repoManager.SaveXmlIndex(xmlDocIndicatorIndex);
            }
            catch (Exception ex)
            {
                // This runs on the web client's thread, where a rethrown exception would end the
                // program, so the error is shown in the status line.
                System.Diagnostics.Trace.WriteLine(ex);
                view.UpdateStatus(string.Format(TS("Error: {0}"), ex.Message));
            }
        }

        /// <summary>
        /// Handles the downloaded XML document.
        /// </summary>
        private void ManageXmlIndex(XmlDocument xmlDocIndicatorIndex)
        {
            try
            {
                // Replaces the whole list with the parsed records, which ShowIndex then sorts and
                // filters.
                indexList = repoManager.ParseIndex(xmlDocIndicatorIndex);
                ShowIndex();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns XML document that is loaded from the string.
        /// </summary>
        private XmlDocument GetXmlDocFromString(string input)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading the string does not fetch any external resource that
                // the document refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(input);
                return xmlDoc;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }
    }
}
