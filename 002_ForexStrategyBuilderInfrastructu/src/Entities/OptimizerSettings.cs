using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Options of the optimizer kept in the profile.
    /// </summary>
    public class OptimizerSettings
    {
        /// <summary>
        /// A fresh instance, which is also the reset value, sorts by the first method, runs a full
        /// optimization on all data, saves strategies to a collection and uses the Acceptance
        /// Criteria.
        /// </summary>
        public OptimizerSettings()
        {
            SortingMethodIndex = 0;
            FullOptimization = true;
            PushStrategyToCollection = true;
            UseAcceptanceCriteria = true;
            OOSPercent = 0;
        }

        /// <summary> Index of the SortingMethod the best strategy is searched by </summary>
        public int SortingMethodIndex { get; set; }
        /// <summary> Passes all checked parameters once more after a parameter changes </summary>
        public bool FullOptimization { get; set; }
        /// <summary> Saves the optimized strategies to a collection </summary>
        public bool PushStrategyToCollection { get; set; }
        /// <summary> Accepts only strategies that fulfil the Acceptance Criteria </summary>
        public bool UseAcceptanceCriteria { get; set; }
        /// <summary> Out of sample part of the data [%], 0 for all data </summary>
        public int OOSPercent { get; set; }
        /// <summary> The last way the parameters were selected </summary>
        public OptimizerSelectParams LastSelectParams { get; set; }

        /// <summary> Returns a copy of every setting. </summary>
        public OptimizerSettings GetClone()
        {
            return new OptimizerSettings
            {
                SortingMethodIndex = SortingMethodIndex,
                FullOptimization = FullOptimization,
                PushStrategyToCollection = PushStrategyToCollection,
                UseAcceptanceCriteria = UseAcceptanceCriteria,
                OOSPercent = OOSPercent,
                LastSelectParams = LastSelectParams
            };
        }
    }
}
