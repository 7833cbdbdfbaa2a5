/*
 * Holds the Monte Carlo test options in groups: history data changes, spread and slippage ranges,
 * skipped entries and exits, random position closing, indicator parameter changes and first-bar
 * randomization. Most groups pair an on/off flag with numeric limits, but the class stores each
 * value independently and links no flag to its limits. Setters accept any int, so min/max order
 * and percentage ranges are left to the consuming code.
 */
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class MonteCarloSettings
    {
        private int numberOfTests;
        private bool randomizeHistoryData;
        private int changedBarsPercent;
        private int dataMaxChangeAtrPercent;
        private bool randomizeSlippage;
        private bool skipPositionEntries;
        private int skipEntriesProbability;
        private bool skipPositionExits;
        private int skipExitsProbability;
        private bool randomlyClosePositions;
        private int closePositionsProbability;
        private int indParamsChangeProbability;
        private int indParamsMaxChangePercent;
        private int indParamsMinDeviationRange;
        private bool randomizeSpread;
        private int spreadMin;
        private int spreadMax;
        private int slippageMin;
        private int slippageMax;
        private bool randomizeFirstBar;
        /// <summary>
        /// There are 20 tests by default. History, spread, slippage, entry skipping and exit
        /// skipping are on, while random closing, indicator parameters and first bar are off.
        /// Spread runs 10 to 30 and slippage 0 to 20, the skip and close probabilities are 2, and
        /// the three indicator-parameter values are 20.
        /// </summary>
        public MonteCarloSettings()
        {
            RandomizeHistoryData = true;
            RandomizeSpread = true;
            RandomizeSlippage = true;
            SkipPositionEntries = true;
            SkipPositionExits = true;
            RandomlyClosePositions = false;
            RandomizeIndicatorParameters = false;
            RandomizeFirstBar = false;
            NumberOfTests = 20;
            ChangedBarsPercent = 20;
            DataMaxChangeAtrPercent = 20;
            SpreadMin = 10;
            SpreadMax = 30;
            SlippageMin = 0;
            SlippageMax = 20;
            SkipEntriesProbability = 2;
            SkipExitsProbability = 2;
            ClosePositionsProbability = 2;
            IndParamsChangeProbability = 20;
            IndParamsMaxChangePercent = 20;
            IndParamsMinDeviationRange = 20;
        }
        /// <summary>
        /// No lower bound is enforced, so zero or a negative count is stored as is.
        /// </summary>
        public int NumberOfTests
        {
            get { return numberOfTests; }
            set { numberOfTests = value; }
        }
        // Randomize history data
        public bool RandomizeHistoryData
        {
            get { return randomizeHistoryData; }
            set { randomizeHistoryData = value; }
        }
        /// <summary>
        /// ChangedBarsPercent and DataMaxChangeAtrPercent keep their values when
        /// RandomizeHistoryData is false, because nothing here clears or ignores them.
        /// </summary>
        public int ChangedBarsPercent
        {
            get { return changedBarsPercent; }
            set { changedBarsPercent = value; }
        }
        public int DataMaxChangeAtrPercent
        {
            get { return dataMaxChangeAtrPercent; }
            set { dataMaxChangeAtrPercent = value; }
        }
        // Slippage
        public bool RandomizeSlippage
        {
            get { return randomizeSlippage; }
            set { randomizeSlippage = value; }
        }
        // Skip position entries
        public bool SkipPositionEntries
        {
            get { return skipPositionEntries; }
            set { skipPositionEntries = value; }
        }
        /// <summary>
        /// Each probability value is a plain int with no check on its range.
        /// </summary>
        public int SkipEntriesProbability
        {
            get { return skipEntriesProbability; }
            set { skipEntriesProbability = value; }
        }
        // Skip position exits
        public bool SkipPositionExits
        {
            get { return skipPositionExits; }
            set { skipPositionExits = value; }
        }
        public int SkipExitsProbability
        {
            get { return skipExitsProbability; }
            set { skipExitsProbability = value; }
        }
        // Randomly close positions
        public bool RandomlyClosePositions
        {
            get { return randomlyClosePositions; }
            set { randomlyClosePositions = value; }
        }
        public int ClosePositionsProbability
        {
            get { return closePositionsProbability; }
            set { closePositionsProbability = value; }
        }
        // Randomize indicators
        public bool RandomizeIndicatorParameters { get; set; }
        /// <summary>
        /// RandomizeIndicatorParameters, just above, is an auto-property, so unlike its neighbours
        /// it has no named backing field. These three values belong with it but are stored
        /// independently.
        /// </summary>
        public int IndParamsChangeProbability
        {
            get { return indParamsChangeProbability; }
            set { indParamsChangeProbability = value; }
        }
        public int IndParamsMaxChangePercent
        {
            get { return indParamsMaxChangePercent; }
            set { indParamsMaxChangePercent = value; }
        }
        public int IndParamsMinDeviationRange
        {
            get { return indParamsMinDeviationRange; }
            set { indParamsMinDeviationRange = value; }
        }
        // Randomize Spread
        public bool RandomizeSpread
        {
            get { return randomizeSpread; }
            set { randomizeSpread = value; }
        }
        /// <summary>
        /// SpreadMin and SpreadMax are set separately, and nothing keeps SpreadMin at or below
        /// SpreadMax.
        /// </summary>
        public int SpreadMin
        {
            get { return spreadMin; }
            set { spreadMin = value; }
        }
        public int SpreadMax
        {
            get { return spreadMax; }
            set { spreadMax = value; }
        }
        // Randomize Slippage
        public int SlippageMin
        {
            get { return slippageMin; }
            set { slippageMin = value; }
        }
        public int SlippageMax
        {
            get { return slippageMax; }
            set { slippageMax = value; }
        }
        /// <summary>
        /// Unlike the other groups, this flag has no numeric companion in this class, and it
        /// defaults to false.
        /// </summary>
        public bool RandomizeFirstBar
        {
            get { return randomizeFirstBar; }
            set { randomizeFirstBar = value; }
        }
    }
}
