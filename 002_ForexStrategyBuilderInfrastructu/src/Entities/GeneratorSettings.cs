/*
 * Holds the strategy generator's options as mutable properties with no validation. The constructor
 * assigns the defaults, and GetClone copies the current values into a new, independent instance.
 * Any int or bool is accepted as given, so range checks must happen in whatever code reads these
 * values.
 */
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class GeneratorSettings
    {
        private int sortingMethodIndex;
        private int workingTime;
        private int parallelThreads;
        private int oosPercent;
        private bool isOptimization;
        private bool isNormalization;
        private bool isDefaultNumericValues;
        private bool useAcceptanceCriteria;
        private bool useGeneratorDataBase;
        /// <summary>
        /// Defaults are assigned through the properties: a working time of 5, two parallel threads,
        /// and an OOS percent and sorting index of 0. Optimization, normalization, acceptance
        /// criteria and the generator database are on, and default numeric values are off.
        /// </summary>
        public GeneratorSettings()
        {
            SortingMethodIndex = 0;
            WorkingTime = 5;
            ParallelThreads = 2;
            IsOptimization = true;
            IsNormalization = true;
            IsDefaultNumericValues = false;
            UseAcceptanceCriteria = true;
            UseGeneratorDataBase = true;
            OOSPercent = 0;
        }
        public int SortingMethodIndex
        {
            get { return sortingMethodIndex; }
            set { sortingMethodIndex = value; }
        }
        public int WorkingTime
        {
            get { return workingTime; }
            set { workingTime = value; }
        }
        public int ParallelThreads
        {
            get { return parallelThreads; }
            set { parallelThreads = value; }
        }
        public int OOSPercent
        {
            get { return oosPercent; }
            set { oosPercent = value; }
        }
        public bool IsOptimization
        {
            get { return isOptimization; }
            set { isOptimization = value; }
        }
        public bool IsNormalization
        {
            get { return isNormalization; }
            set { isNormalization = value; }
        }
        public bool IsDefaultNumericValues
        {
            get { return isDefaultNumericValues; }
            set { isDefaultNumericValues = value; }
        }
        public bool UseAcceptanceCriteria
        {
            get { return useAcceptanceCriteria; }
            set { useAcceptanceCriteria = value; }
        }
        public bool UseGeneratorDataBase
        {
            get { return useGeneratorDataBase; }
            set { useGeneratorDataBase = value; }
        }
        /// <summary>
        /// The object initializer runs after the parameterless constructor, so every constructor
        /// default is overwritten by this instance's value, and all nine settings are copied. A
        /// property added later but left out of this list would come back with its constructor
        /// default instead. Every field is a value type, so the clone shares no state with the
        /// original.
        /// </summary>
        public GeneratorSettings GetClone()
        {
            return new GeneratorSettings
            {
                SortingMethodIndex = SortingMethodIndex,
                WorkingTime = WorkingTime,
                ParallelThreads = ParallelThreads,
                IsOptimization = IsOptimization,
                IsNormalization = IsNormalization,
                IsDefaultNumericValues = IsDefaultNumericValues,
                UseAcceptanceCriteria = UseAcceptanceCriteria,
                UseGeneratorDataBase = UseGeneratorDataBase,
                OOSPercent = OOSPercent
            };
        }
    }
}
