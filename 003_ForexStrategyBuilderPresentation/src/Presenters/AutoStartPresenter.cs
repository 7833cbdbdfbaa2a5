/*
 * Turns a text script, one line per quoted strategy name and connection id, into opened and
 * trading connections. SetView loads the script from AutoStartTrader.txt in the system folder into
 * the view and subscribes to connection events, and View_Closing unsubscribes and writes the
 * script back. Start parses the script into listPair, loads strategy files that are not held yet,
 * raises one trader mode request per distinct strategy, opens the connections that do not exist
 * yet, then signals that auto start is complete. When a listed connection reports connected, the
 * handler marks its pair as run and requests trading unless it is already trading.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using System.Text.RegularExpressions;

#endregion

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class AutoStartPresenter : IAutoStartPresenter
    {
        #region Class variables

        private IAutoStartPage view;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly IEventAggregator eventAggregator;
        private readonly IStrategyHolder strategyHolder;
        private readonly ITraderManager traderManager;
        private readonly ISettings settings;
        private readonly ILogger logger;

        /// <summary>
        /// One parsed script line; IsRan is set by the connected handler the first time it sees
        /// this connection, so later connected events for the same id do not request trading again.
        /// </summary>
        private sealed class StraregyPair
        {
            #region Properties

            public string StrategyName { get; set; }
            public int ConnectionId { get; set; }
            public bool IsRan { get; set; }

            #endregion
        }

        /// <summary>
        /// Stays null until Start first runs and is rebuilt on each Start; the connected handler
        /// returns early while it is null, so connections made before any auto start are left
        /// alone.
        /// </summary>
        private List<StraregyPair> listPair;

        #endregion

        #region IAutoStartPresenter implementation

        public AutoStartPresenter(ITraderManager traderManager, IDirStructure dirStructure, IIoHelper ioHelper,
            IEventAggregator eventAggregator, IStrategyHolder strategyHolder, ISettings settings, ILogger logger)
        {
            if (traderManager == null)
                throw new ArgumentNullException("traderManager");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (logger == null)
                throw new ArgumentNullException("logger");

            this.traderManager = traderManager;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.eventAggregator = eventAggregator;
            this.strategyHolder = strategyHolder;
            this.settings = settings;
            this.logger = logger;
        }

        public void SetView(IAutoStartPage autoStartPage, object pageDto)
        {
            view = autoStartPage;
            // The view's change reporting is off while it is filled from stored data, and is
            // switched on again only after both the script and the auto run flag are set.
            view.IsReportChanges = false;
            LoadScript();
            view.IsTraderAutoRun = settings.IsTraderAutoRun;
            view.IsReportChanges = true;
            // Subscribing before Start lets the handler see the connections that Start itself
            // opens.
            eventAggregator.TraderConnectionConnected += OnTraderConnectionConnected;

            // pageDto is an optional boolean, and auto start runs at once only when it is true; a
            // non-null value of another type makes the cast throw.
            if (pageDto != null && (bool)pageDto)
                Start();
        }

        public void View_Load()
        {
        }

        public void View_Closing()
        {
            eventAggregator.TraderConnectionConnected -= OnTraderConnectionConnected;
            // Whatever script the view holds on closing overwrites the stored file.
            SaveScript();
        }

        public void View_Enter()
        {
        }

        public void View_Leave()
        {
        }

        public void View_PopulateClicked()
        {
            StringBuilder strBldScript = new StringBuilder();
            foreach (int id in traderManager.Connections)
            {
                // A connection with id 3 running "Trend" gives the line "Trend" 3 in quotes, which
                // is the format Convert parses, so Populate followed by Start reproduces the
                // current connections.
                strBldScript.AppendLine(string.Format("\"{0}\" {1}", traderManager.GetStrategyName(id), id));
            }

            view.Script = strBldScript.ToString();
        }

        public void View_StartClicked()
        {
            Start();
        }

        public void SaveScript()
        {
            // Save the data
            string fileName = Path.Combine(dirStructure.PathSystem, "AutoStartTrader.txt");
            // A write failure is logged instead of thrown, so closing the view goes on.
            try
            {
                ioHelper.WriteTextFile(fileName, view.Script);
            }
            catch (Exception ex)
            {
                logger.LogError("Cannot write file: {0}, {1}", "AutoStartTrader.txt", ex.Message);
            }
        }

        public void AutoRunCheckedChanged(bool isAutoRun)
        {
            settings.IsTraderAutoRun = isAutoRun;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The order matters: strategies are loaded before DoDefaultWork checks
        /// strategyHolder.IsStrategy, and pairs whose strategy is still missing at that point are
        /// skipped.
        /// </summary>
        private void Start()
        {
            PrepareListStrageryPair();
            LoadNeededStrategies();
            LoadNeededTraderModules();
            DoDefaultWork();
            eventAggregator.OnAutoStartCompleted();
        }

        private void OnTraderConnectionConnected(object sender, TraderConnectionEventArgs e)
        {
            // Detect if user have started trader manually
            if (listPair == null)
                return;


            lock (listPair)
            {
                foreach (var pair in listPair)
                {
                    // Only the first connected event for a listed, not yet run connection acts.
                    if (pair.ConnectionId != e.ConnectionId || pair.IsRan)
                        continue;

                    pair.IsRan = true;
                    var traderActions = traderManager.GetTraderActions(e.ConnectionId);
                    // A connection that is already trading gets no start request, and the loop
                    // ends here.
                    if (traderActions.IsTrading)
                        break;

                    traderActions.RequestStartTrade();
                }
            }
        }

        /// <summary>
        /// Deploys to execute
        /// </summary>
        private void LoadNeededTraderModules()
        {
            // Names are made distinct, so a strategy shared by several connections is requested
            // once.
            var cachedStrategyNames = new List<string>();
            foreach (var pair in listPair)
            {
                if (!cachedStrategyNames.Contains(pair.StrategyName))
                    cachedStrategyNames.Add(pair.StrategyName);
            }

            foreach (var cachedStrategyName in cachedStrategyNames)
            {
                eventAggregator.OnTraderModeRequested(new TraderModeRequestedEventArgs(cachedStrategyName));
            }
        }

        /// <summary>
        /// Load needed strategy for each connection
        /// </summary>
        private void LoadNeededStrategies()
        {
            var cachedStrategyNames = new List<string>();
            foreach (var name in listPair.Select(c => c.StrategyName))
            {
                // Strategies already held are not loaded again from disk.
                if (strategyHolder.IsStrategy(name))
                    continue;

                if (!cachedStrategyNames.Contains(name))
                    cachedStrategyNames.Add(name);
            }

            foreach (var cachedStrategyName in cachedStrategyNames)
            {
                // Checking the file name
                string fileName =
                    cachedStrategyName.ToLower().EndsWith(".xml") ? cachedStrategyName : cachedStrategyName + ".xml";
                // A name "Trend" becomes "Trend.xml", while "Trend.XML" is kept as is because the
                // extension check is case-insensitive; a file that does not exist is skipped
                // without a log entry.
                string pathName = ioHelper.PathCombine(dirStructure.PathStrategies, fileName);
                // Loading the file
                if (!string.IsNullOrEmpty(pathName) && ioHelper.FileExists(pathName))
                    eventAggregator.OnLoadStrategyClicked(pathName);
            }
        }

        private void DoDefaultWork()
        {
            foreach (var pair in listPair)
            {
                string name = pair.StrategyName;
                int id = pair.ConnectionId;
                // A connection is created only when its id is not yet in traderManager and its
                // strategy is held, so a repeated Start leaves existing connections untouched.
                bool isTraderModule = traderManager.ContainsId(id);
                bool isStrategy = strategyHolder.IsStrategy(name);
                // If not Trader module then:
                // creates and adds a TraderModule and TraderActionsContainer, then requests Trading etc.
                if (!isTraderModule && isStrategy)
                {
                    ITraderActions item = traderManager.AddConnection(id);
                    item.StrategyName = name;
                    item.Strategy = strategyHolder.GetStrategy(name);

                    // Opening is announced with the strategy name and id, so listeners can set up
                    // the new connection.
                    eventAggregator.OnTraderConnectionOpened(new TraderConnectionEventArgs(name, id));
                }
            }
        }

        /// <summary>
        /// Loads automatically AutoStartTrader.txt file
        /// </summary>
        private void LoadScript()
        {
            string filename = Path.Combine(dirStructure.PathSystem, "AutoStartTrader.txt");
            try
            {
                // When the file is absent, the view keeps its current script.
                if (ioHelper.FileExists(filename))
                {
                    view.Script = ioHelper.ReadTextFile(filename);
                }
            }
            catch (Exception ex)
            {
                logger.LogError("Cannot read file: {0}, {1}", "AutoStartTrader.txt", ex.Message);
            }
        }

        private void PrepareListStrageryPair()
        {
            // Script processing
            var arrScriptLines = view.Script.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The script is split on the platform newline, and lines that yield no strategy name,
            // such as blank lines or lines that fail to parse, are dropped.
            listPair = arrScriptLines.Select(Convert).Where(i => !string.IsNullOrEmpty(i.StrategyName) && i.ConnectionId > -1).ToList();
        }

        /// <summary>
        /// Return instance of StraregyPair
        /// </summary>
        /// <param name="lineScript"></param>
        /// <returns>Instance of StraregyPair</returns>
        private StraregyPair Convert(string lineScript)
        {
            var result = new StraregyPair();
            // Blank lines return an empty pair without logging, and the filter in
            // PrepareListStrageryPair then discards it.
            if (string.IsNullOrEmpty(lineScript))
                return result;

            // For the line "Trend Rider" 5 (name in quotes), name is Trend Rider and id is 5. The
            // pattern is not anchored, so text around a match is ignored, and the greedy name
            // group reaches the last quote that is followed by whitespace and digits.
            Regex rgx = new Regex(@"\""(?<name>(.+))\""\s+(?<id>\d+)");
            Match match = rgx.Match(lineScript);
            try
            {
                result.StrategyName = match.Result("${name}");
                result.ConnectionId = System.Convert.ToInt32(match.Result("${id}"));
            }
            catch (Exception e)
            {
                // A line with no match makes match.Result throw, so that line is logged with its
                // text and the pair returned here carries no name.
                logger.LogError("Error with reading Auto start line {0} {1}", lineScript, e.Message);
                return result;
            }

            return result;
        }

        #endregion
    }
}
