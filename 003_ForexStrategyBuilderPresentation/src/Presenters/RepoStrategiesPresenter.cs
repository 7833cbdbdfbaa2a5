/*
 * Drives the online strategy repository page: when the view is set it shows a cached index if that
 * index is less than a day old, and otherwise downloads a fresh one. It also downloads single
 * strategies on request. Each download starts on a named background thread that only launches an
 * asynchronous WebClient request. The completion handlers parse the reply and refresh the page.
 * For the index they save it with an appended updateTime stamp, and for a strategy they pass the
 * document to the page for import. The parsed records live in one list that ParseIndex replaces
 * and SortIndex reorders in place. Every method but the constructor wraps its body in a catch that
 * passes the exception and its locals to ExceptionManager.Publish and then rethrows.
 */
namespace ForexStrategyBuilder.Presentation.Presenters
{
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.Globalization;
    using System.Net;
    using System.Threading;
    using System.Xml;
    using Enums;
    using Infrastructure.Entities;
    using Infrastructure.Enums;
    using Infrastructure.Interfaces;
    using Interfaces;

    /// <summary> Presenter for RepoStrategies Form. </summary>
    public class RepoStrategiesPresenter : IRepoStrategiesPresenter
    {
        // Services
        private readonly IEventAggregator  eventAggregator;
        private readonly ILogger           logger;
        private readonly IStrategyRepoManager repoManager;
        private readonly ISettings             settings;
        private readonly ITranslationManager   translationManager;
        private readonly IWebService           webService;

        // private fields
        private IRepoStrategiesPage repoStrategiesPage;
        /// <summary>
        /// Holds the current index records. It stays null until ParseIndex first runs, so SortIndex
        /// does nothing before an index has loaded.
        /// </summary>
        private System.Collections.Generic.List<StrategyRepoRecord> strategyRepoRecords;
        /// <summary>
        /// Holds the last thread started for the index download. DownloadIndex checks it so that it
        /// does not start a second index thread while this one is still alive.
        /// </summary>
        private Thread thread;

        /// <summary> Initializes a new instance of the RepoStrategiesPresenter class. </summary>
        public RepoStrategiesPresenter(IWebService webService, IStrategyRepoManager repoManager,
            IEventAggregator eventAggregator, ILogger logger, ITranslationManager translationManager, ISettings settings)
        {
            // Every dependency is required, and a null one fails construction at once rather than
            // failing later on a background thread.
            if (webService == null)
                throw new ArgumentNullException("webService");
            if (repoManager == null)
                throw new ArgumentNullException("repoManager");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");
            if (settings == null)
                throw new ArgumentNullException("settings");

            this.webService = webService;
            this.repoManager = repoManager;
            this.eventAggregator = eventAggregator;
            this.logger = logger;
            this.translationManager = translationManager;
            this.settings = settings;
        }

        /// <summary> Provides the View to the Presenter. </summary>
        public void SetView(IRepoStrategiesPage repoStrategiesPage, object pageDto)
        {
            try
            {
                // The view is stored before the index is loaded because LoadCachedIndex and
                // ParseIndex write status and records to it straight away.
                if (repoStrategiesPage == null)
                    throw new ArgumentNullException("repoStrategiesPage");

                this.repoStrategiesPage = repoStrategiesPage;

                // A cached index that is missing, empty, unparseable by date or stale triggers a
                // download. A stale cache is still shown first, because LoadCachedIndex parses it
                // before checking its age.
                if (!LoadCachedIndex())
                    GetStrategiesIndex();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, repoStrategiesPage, pageDto);
                throw;
            }
        }

        /// <summary> Called when the page is closing. </summary>
        public void OnPageClosing()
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

        /// <summary> Opens the Online Strategy Repository page in the system browser if the browser is present. </summary>
        public void OpenInBrowser()
        {
            try
            {
                // Asks the web service to open the target registered under the "repository" tag.
                // The presenter itself builds no address here.
                webService.GoToWebTag("repository");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Gets the Strategies Index. </summary>
        public void GetStrategiesIndex()
        {
            try
            {
                DownloadIndex();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary> Loads the selected strategy in another thread. </summary>
        public void LoadStrategy(string url, string strategyName)
        {
            // Declared outside the try so that their values at the point of failure can be passed
            // to ExceptionManager.Publish. The other methods declare their locals the same way for
            // the same reason.
            string statMsg = string.Empty;
            string threadName = string.Empty;

            try
            {
                statMsg = string.Format(T("Loading {0} strategy now..."), strategyName);
                repoStrategiesPage.UpdateStatus(statMsg);

                // Each strategy load gets its own thread, named after the strategy, so several
                // loads can run at once. The thread only starts the asynchronous request, and the
                // result arrives later in StrategyDownloadCompleted.
                threadName = "StrategyDownload-" + strategyName;
                Thread thr = new Thread(delegate() {DownloadStrategy(url);});
                thr.Name = threadName;
                thr.Start();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, url, strategyName, statMsg, threadName);
                throw;
            }
        }

        /// <summary> Imports the downloaded strategy. </summary>
        public void ImportStrategy(XmlDocument xmlDocStrategy, string strategyName)
        {
            string statMsg = string.Empty;

            try
            {
                // A null document marks a failed load. The status reports the failure and no
                // import event is raised.
                if (xmlDocStrategy == null)
                {
                    repoStrategiesPage.UpdateStatus(string.Format(T("{0} strategy loading failed."), strategyName));
                    return;
                }

                // Importing is done by whoever listens to the event aggregator. This presenter
                // only raises the event and then reports success on the page.
                eventAggregator.OnStrategyImporting(xmlDocStrategy, strategyName);
                statMsg = string.Format(T("{0} strategy downloaded."), strategyName);
                repoStrategiesPage.UpdateStatus(statMsg);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, xmlDocStrategy, strategyName, statMsg);
                throw;
            }
        }

        /// <summary> Sorts the Strategies Index by the specified criterion. </summary>
        public void SortIndex(StrategyRepoSortCriteria criterion)
        {
            try
            {
                // Sorting before any index has been parsed is a silent no-op.
                if (strategyRepoRecords == null)
                    return;

                // Sorting
                switch (criterion)
                {
                    case StrategyRepoSortCriteria.Created:
                        // Swapping the arguments puts the newest records first. The Period,
                        // Downloads, Views, Rating and Comments cases use the same swap to sort in
                        // descending order.
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            DateTime created = strategyRepoRecordTwo.Created;
                            return created.CompareTo(strategyRepoRecordOne.Created);
                        });
                        break;

                    case StrategyRepoSortCriteria.Title:
                        // Title and Symbol are the only ascending sorts. They compare by ordinal
                        // char codes, so every uppercase letter sorts before every lowercase one.
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                            string.Compare(strategyRepoRecordOne.Title, strategyRepoRecordTwo.Title, StringComparison.Ordinal));
                        break;

                    case StrategyRepoSortCriteria.Symbol:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                            string.Compare(strategyRepoRecordOne.Symbol, strategyRepoRecordTwo.Symbol, StringComparison.Ordinal));
                        break;

                    case StrategyRepoSortCriteria.Period:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            DataPeriod period = strategyRepoRecordTwo.Period;
                            return period.CompareTo(strategyRepoRecordOne.Period);
                        });
                        break;

                    case StrategyRepoSortCriteria.Downloads:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            // Example: if the first record has 10 downloads and the second has 3,
                            // this computes 3.CompareTo(10), which is negative. The record with 10
                            // downloads therefore comes first.
                            int downloads = strategyRepoRecordTwo.Downloads;
                            return downloads.CompareTo(strategyRepoRecordOne.Downloads);
                        });
                        break;

                    case StrategyRepoSortCriteria.Views:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            int views = strategyRepoRecordTwo.Views;
                            return views.CompareTo(strategyRepoRecordOne.Views);
                        });
                        break;

                    case StrategyRepoSortCriteria.Rating:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            double rating = strategyRepoRecordTwo.Rating;
                            return rating.CompareTo(strategyRepoRecordOne.Rating);
                        });
                        break;

                    case StrategyRepoSortCriteria.Comments:
                        strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                        {
                            int comments = strategyRepoRecordTwo.Comments;
                            return comments.CompareTo(strategyRepoRecordOne.Comments);
                        });
                        break;

                    default:
                        // A criterion with no case here fails instead of leaving the list
                        // unsorted.
                        throw new ArgumentOutOfRangeException("criterion");
                }

                // The enum name is itself passed through translation, so each criterion name needs
                // an entry in the "Interface" section.
                repoStrategiesPage.UpdateStatus(string.Format(T("Index sorted by: {0}"), T(criterion.ToString())));
                repoStrategiesPage.UpdateStrategiesIndex(strategyRepoRecords);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, criterion);
                throw;
            }
        }

        // Loads the Strategies Index from the cached file if < 1 day old.
        private bool LoadCachedIndex()
        {
            XmlDocument xmlDocument = null;
            DateTime updateTime = default(DateTime);
            System.IFormatProvider culture = null;
            DateTime now = default(DateTime);
            try
            {
                // An empty InnerXml is treated as having no cache at all.
                xmlDocument = repoManager.LoadXmlIndex();
                if (string.IsNullOrEmpty(xmlDocument.InnerXml))
                    return false;

                // The records are parsed and shown before the age check, so even an index that
                // turns out stale appears on the page until a new download replaces it.
                ParseIndex(xmlDocument);

                // Reads the stamp that DownloadIndexCompleted appends before saving. Only the
                // first updateTime element is used.
                string update = xmlDocument.GetElementsByTagName("updateTime")[0].InnerText;

                // Checking the validity of the index
                culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
                // The pattern matches the one DownloadIndexCompleted writes with now.ToString, and
                // both use the current culture. If the text does not parse, the cache is treated
                // as invalid.
                if (!DateTime.TryParseExact(update, "yyyy-MM-dd HH-mm-ss", culture, DateTimeStyles.None, out updateTime))
                    return false;
                
                now = DateTime.Now;
                // Example: a stamp written 30 hours ago is earlier than now minus 24 hours, so the
                // method returns false and a fresh download follows. A stamp written 5 hours ago
                // passes.
                if (updateTime < now.AddDays(-1))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, xmlDocument, updateTime, culture, now);
                throw;
            }
        }

        // Downloads a strategy.
        private void DownloadStrategy(string url)
        {
            Uri uri = null;
            Exception ex = null;
            string statMsg = string.Empty;
            try
            {
                // The inner catch covers failures that happen while starting the request, such as
                // a malformed URL rejected by the Uri constructor. These are shown in the status
                // and logged, not rethrown. The outer catch only sees exceptions thrown while
                // reporting them.
                try
                {
                    uri = new Uri(url);

                    WebClient webClient = webService.GetWebClient();
                    // The handler is attached before the request starts, so the completion event
                    // cannot be missed. The result arrives asynchronously after this thread has
                    // returned.
                    webClient.DownloadStringCompleted += StrategyDownloadCompleted;
                    webClient.DownloadStringAsync(uri);
                }
                catch (Exception exception)
                {
                    ex = exception;
                    statMsg = string.Format(T("Error: {0}"), ex.Message);
                    repoStrategiesPage.UpdateStatus(statMsg);
                    logger.LogError(statMsg);
                }
            }
            catch (Exception ex2)
            {
                ExceptionManager.Publish(ex2, this, url, uri, ex, statMsg);
                throw;
            }
        }

        // A strategy is downloaded and parsed.
        private void StrategyDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            XmlDocument xmlDocStrategy = null;
            string strategyName = null;
            string statMsg = null;
            Exception ex = null;

            try
            {
                // Network or server errors carried in the event args are shown in the status and
                // logged, and then the handler stops.
                if (e.Error != null)
                {
                    statMsg = string.Format(T("Error: {0}"), e.Error.Message);
                    repoStrategiesPage.UpdateStatus(statMsg);
                    logger.LogError(statMsg);
                    return;
                }

                // A null result ends the handler without any status message.
                if (e.Result == null)
                    return;

                try
                {
                    xmlDocStrategy = ParseXML(e.Result);
                }
                catch (Exception exception)
                {
                    // A reply that is not valid XML is only logged, so the page status keeps its
                    // "Loading" message.
                    ex = exception;
                    logger.LogError("Error in parsing strategy: " + ex.Message);
                    return;
                }

                // The strategy name shown to the user comes from the first strategyName element in
                // the downloaded document, not from the name passed to LoadStrategy.
                strategyName = xmlDocStrategy.GetElementsByTagName("strategyName")[0].InnerText;
                // The document goes back through the page rather than straight to ImportStrategy.
                repoStrategiesPage.InvokeImportStrategy(xmlDocStrategy, strategyName);
            }
            catch (Exception ex2)
            {
                ExceptionManager.Publish(ex2, this, sender, e, xmlDocStrategy, strategyName, statMsg, ex);
                throw;
            }
        }

        // Dowloads from the Online repository the Strategies Index if it doesnt' run.
        private void DownloadIndex()
        {
            try
            {
                // The guard lasts only while the previous index thread is alive. Once it ends,
                // another call starts a new download.
                if (thread != null && thread.IsAlive)
                    return;

                repoStrategiesPage.UpdateStatus(T("Loading strategy repository index..."));

                thread = new Thread(DownloadStrategiesIndex);
                thread.Name = "StrategyRepoIndexDownload";
                thread.Start();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        // Translates the string.
        private string T(string text)
        {
            try
            {
                // All texts are looked up in the "Interface" section of the translation manager.
                return translationManager.T("Interface", text);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, text);
                throw;
            }
        }

        // Downloads the strategies index.
        private void DownloadStrategiesIndex()
        {
            Uri uri = null;
            Exception ex = null;
            try
            {
                try
                {
                    // The relative path is resolved against the configured repository URL. When
                    // that setting is null, a built-in default base is used instead.
                    uri = new Uri(new Uri(settings.RepositoryUrl ?? "http://strategies.example"), "/repository/strategyXML/getList");

                    WebClient webClient = webService.GetWebClient();
                    webClient.DownloadStringCompleted += DownloadIndexCompleted;
                    webClient.DownloadStringAsync(uri);
                }
                catch (Exception exception)
                {
                    ex = exception;
                    // Failures while starting the index request are shown in the status only and
                    // are not logged.
                    repoStrategiesPage.UpdateStatus(string.Format(T("Error: {0}"), ex.Message));
                }
            }
            catch (Exception ex2)
            {
                ExceptionManager.Publish(ex2, this, uri, ex);
                throw;
            }
        }

        // Completing of downloading the strategies index file.
        private void DownloadIndexCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            XmlDocument xmlDocument = null;
            XmlElement xmlElement = null;
            Exception ex = null;
            DateTime now = default(DateTime);
            try
            {
                if (e.Error != null)
                {
                    repoStrategiesPage.UpdateStatus(string.Format(T("Error: {0}"), e.Error.Message));
                    return;
                }

                if (e.Result == null)
                    return;

                try
                {
                    // The index reply goes through the same ParseXML as a strategy reply. On
                    // failure it is logged and nothing is saved.
                    xmlDocument = ParseXML(e.Result);
                }
                catch (Exception exception)
                {
                    ex = exception;
                    logger.LogError("Error in parsing strategy index: " + ex.Message);
                    return;
                }

                // Appends the download time to the root element in the format LoadCachedIndex
                // parses, so a later start can judge the age of the cache. If the document has no
                // root element, no stamp is added.
                xmlElement = xmlDocument.CreateElement("updateTime");
                now = DateTime.Now;
                xmlElement.InnerText = now.ToString("yyyy-MM-dd HH-mm-ss");
                if (xmlDocument.DocumentElement != null)
                    xmlDocument.DocumentElement.AppendChild(xmlElement);

                // The records are parsed and shown before saving. If ParseIndex throws, it
                // rethrows, so SaveXmlIndex is skipped and the old cache stays.
                ParseIndex(xmlDocument);
                repoManager.SaveXmlIndex(xmlDocument);
            }
            catch (Exception ex2)
            {
                ExceptionManager.Publish(ex2, this, sender, e, xmlDocument, xmlElement, ex, now);
                throw;
            }
        }

        // Parses the repository index.
        private void ParseIndex(XmlDocument xmlDocument)
        {
            string statMsg = null;
            try
            {
                // Replaces the shared list as a whole, so a sort that was applied earlier is not
                // kept.
                strategyRepoRecords = repoManager.ParseIndex(xmlDocument);
                // The default order is newest first, the same as sorting by Created.
                strategyRepoRecords.Sort((strategyRepoRecordOne, strategyRepoRecordTwo) =>
                {
                    DateTime created = strategyRepoRecordTwo.Created;
                    return created.CompareTo(strategyRepoRecordOne.Created);
                });

                statMsg = string.Format(T("Index loaded. Number of strategies: {0}"), strategyRepoRecords.Count);
                repoStrategiesPage.UpdateStatus(statMsg);
                repoStrategiesPage.UpdateStrategiesIndex(strategyRepoRecords);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, xmlDocument, statMsg);
                throw;
            }
        }

        // Parses the XML string recieved.
        private XmlDocument ParseXML(string xmlString)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver set, external resources referenced by the document, such as a
                // DTD, are not fetched while loading.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlString);

                return xmlDocument;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, xmlString);
                throw;
            }
        }
    }
}
