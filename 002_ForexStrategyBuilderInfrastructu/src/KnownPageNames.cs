namespace ForexStrategyBuilder.Infrastructure
{
    using System.Collections.Generic;

    /// <summary>
    /// Lists the names that the pages are registered and opened under. A strategy tab may not take
    /// one of them, and a restored session opens only pages named here.
    /// </summary>
    public static class KnownPageNames
    {
        private static readonly List<string> knownPages = new List<string>
            {
                "Acceptance Criteria", "Account", "Auto Start", "Auto Trader", "Balance Chart", "Bar Explorer",
                "Collections", "Comparator", "Console", "Control Panel", "Custom Code", "Data Download",
                "Data Horizon", "Data Sources", "Data Statistics", "Editor", "Expert Advisor", "Explorer",
                "General", "Generator", "History Center", "Indicator Chart", "Indicators", "Intrabar Stats",
                "JForex Import", "Journal", "Market Chart", "Monte Carlo", "Multi Markets", "Multi Tester",
                "MT4 HST Import", "Optimizer", "Output Log", "Overview", "Portfolio", "Profiles", "Repo Custom Code",
                "Repository", "Start Page", "Statistics", "Strategies", "Strategy Page", "Symbols", "Trade Journal",
                "Trade Settings", "Trade Status"
            };

        /// <summary>
        /// Gets the known page names.
        /// </summary>
        public static List<string> KnownPages
        {
            get { return knownPages; }
        }
    }
}
