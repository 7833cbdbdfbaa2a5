using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Options of the multi tester: where the strategies come from, what of them is overridden,
    /// and the collection the results go to.
    /// </summary>
    public class MultiTesterSettings
    {
        /// <summary>
        /// A fresh instance reads a folder, overrides nothing, neither optimizes nor checks the
        /// criteria, and names no collection, profile, data source or symbol.
        /// </summary>
        public MultiTesterSettings()
        {
            InputCollection = string.Empty;
            InputFolder = string.Empty;
            OutputCollection = string.Empty;
            Profile = string.Empty;
            DataSource = string.Empty;
            Symbol = string.Empty;
            Period = DataPeriod.D1;
        }

        /// <summary> Strategies are read from a collection, not from a folder </summary>
        public bool IsInputCollection { get; set; }
        /// <summary> Input collection </summary>
        public string InputCollection { get; set; }
        /// <summary> Input folder </summary>
        public string InputFolder { get; set; }
        /// <summary> Output collection </summary>
        public string OutputCollection { get; set; }

        /// <summary> Override the strategy profile </summary>
        public bool IsOverrideProfile { get; set; }
        /// <summary> Profile </summary>
        public string Profile { get; set; }
        /// <summary> Override the strategy data source </summary>
        public bool IsOverrideDataSource { get; set; }
        /// <summary> Data source </summary>
        public string DataSource { get; set; }
        /// <summary> Override the strategy symbol </summary>
        public bool IsOverrideSymbol { get; set; }
        /// <summary> Symbol </summary>
        public string Symbol { get; set; }
        /// <summary> Override the strategy period </summary>
        public bool IsOverridePeriod { get; set; }
        /// <summary> Period </summary>
        public DataPeriod Period { get; set; }

        /// <summary> Collect only strategies that fulfil the Acceptance Criteria </summary>
        public bool IsFulfilCriteria { get; set; }
        /// <summary> Optimize the strategies </summary>
        public bool IsOptimization { get; set; }
        /// <summary> Index of the SortingMethod </summary>
        public int SortingMethodIndex { get; set; }

        /// <summary> Returns a copy of every setting. </summary>
        public MultiTesterSettings Clone()
        {
            return new MultiTesterSettings
            {
                IsInputCollection = IsInputCollection,
                InputCollection = InputCollection,
                InputFolder = InputFolder,
                OutputCollection = OutputCollection,
                IsOverrideProfile = IsOverrideProfile,
                Profile = Profile,
                IsOverrideDataSource = IsOverrideDataSource,
                DataSource = DataSource,
                IsOverrideSymbol = IsOverrideSymbol,
                Symbol = Symbol,
                IsOverridePeriod = IsOverridePeriod,
                Period = Period,
                IsFulfilCriteria = IsFulfilCriteria,
                IsOptimization = IsOptimization,
                SortingMethodIndex = SortingMethodIndex
            };
        }
    }
}
