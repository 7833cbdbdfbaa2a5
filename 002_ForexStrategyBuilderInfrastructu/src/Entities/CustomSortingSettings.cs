namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// How the strategies of a collection are filtered, sorted and cut. Each filter has its own
    /// Use switch; the limits are minimums except MaxDrawdown [%].
    /// </summary>
    public class CustomSortingSettings
    {
        /// <summary>
        /// A fresh instance filters nothing, sorts by the first method and shows the top 100
        /// strategies, the most a collection holds.
        /// </summary>
        public CustomSortingSettings()
        {
            SortingMethodIndex = 0;
            TopStrategiesCount = 100;
            SharpeRatio = 1;
            SystemQualityNumber = 1;
            WinLossRatio = 0.5;
            MaxDrawdown = 20;
            ProfitFactor = 1.5;
            ProfitPerDay = 5;
        }

        /// <summary> Index of the SortingMethod </summary>
        public int SortingMethodIndex { get; set; }
        /// <summary> Count of the top strategies shown </summary>
        public int TopStrategiesCount { get; set; }
        /// <summary> Shows only strategies that fulfil the Acceptance Criteria </summary>
        public bool IsCriteriaPassed { get; set; }

        /// <summary> Use minimum Sharpe ratio </summary>
        public bool UseSharpeRatio { get; set; }
        /// <summary> Minimum Sharpe ratio </summary>
        public double SharpeRatio { get; set; }
        /// <summary> Use minimum system quality number </summary>
        public bool UseSystemQualityNumber { get; set; }
        /// <summary> Minimum system quality number </summary>
        public double SystemQualityNumber { get; set; }
        /// <summary> Use minimum win / loss ratio </summary>
        public bool UseWinLossRatio { get; set; }
        /// <summary> Minimum win / loss ratio </summary>
        public double WinLossRatio { get; set; }
        /// <summary> Use maximum drawdown </summary>
        public bool UseMaxDrawdown { get; set; }
        /// <summary> Maximum drawdown [%] </summary>
        public double MaxDrawdown { get; set; }
        /// <summary> Use minimum profit factor </summary>
        public bool UseProfitFactor { get; set; }
        /// <summary> Minimum profit factor </summary>
        public double ProfitFactor { get; set; }
        /// <summary> Use minimum profit per day </summary>
        public bool UseProfitPerDay { get; set; }
        /// <summary> Minimum profit per day [currency] </summary>
        public double ProfitPerDay { get; set; }
    }
}
