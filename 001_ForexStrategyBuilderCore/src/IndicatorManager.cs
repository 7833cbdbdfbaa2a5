/*
 * Keeps a table of built-in indicator factories and a table of custom indicator prototypes, and
 * turns both into name lists sorted by the slot types each indicator accepts. LoadCustomIndicators
 * or ResetCustomIndicators fill the custom table through AddUpdateCustomIndicator, which keeps
 * CustomIndicatorNames in step with it. Neither of them rebuilds the slot lists, so
 * CombineAllIndicators has to run afterwards for custom names to appear there. CreateIndicator
 * checks the custom table first, so an allowed override wins over the built-in of the same name,
 * and it returns a new instance on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core.Indicators;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Creates indicators by name: the original ones and the custom ones compiled from the source
    /// files in the user's indicators folder. A custom indicator replaces an original one of the
    /// same name only when OverrideMainIndicator is set.
    /// </summary>
    public class IndicatorManager : IIndicatorManager
    {
        private readonly ICompilationManager compilationManager;
        private readonly IDirStructure dirStructure;
        private readonly ISettings settings;
        private readonly ILogger logger;

        /// <summary>
        /// Factories rather than instances, so each CreateIndicator call on a built-in name gets
        /// its own new object and no Initialize or Calculate state is shared between callers.
        /// </summary>
        private readonly Dictionary<string, Func<IIndicator>> originalIndicators = new Dictionary<string, Func<IIndicator>>
        {
            {"Account Percent Stop", () => new AccountPercentStop()},
            {"ATR Stop", () => new AtrStop()},
            {"Average True Range", () => new AverageTrueRange()},
            {"Bar Closing", () => new BarClosing()},
            {"Bar Opening", () => new BarOpening()},
            {"Close and Reverse", () => new CloseAndReverse()},
            {"Enter Once", () => new EnterOnce()},
            {"N Bars Exit", () => new NBarsExit()},
            {"Stop Limit", () => new StopLimit()},
            {"Stop Loss", () => new StopLoss()},
            {"Take Profit", () => new TakeProfit()},
            {"Trailing Stop", () => new TrailingStop()},
            {"Trailing Stop Limit", () => new TrailingStopLimit()}
        };

        /// <summary>
        /// Holds one loaded instance per name. CreateIndicator uses it only to get the type it
        /// instantiates and never hands the stored object out.
        /// </summary>
        private readonly Dictionary<string, IIndicator> customIndicators = new Dictionary<string, IIndicator>();

        public IndicatorManager(ICompilationManager compilationManager, IDirStructure dirStructure, ISettings settings, ILogger logger)
        {
            if (compilationManager == null)
                throw new ArgumentNullException("compilationManager");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (logger == null)
                throw new ArgumentNullException("logger");

            this.compilationManager = compilationManager;
            this.dirStructure = dirStructure;
            this.settings = settings;
            this.logger = logger;

            // Must be set before CombineAllIndicators, because the Union there reads it and LINQ
            // throws on a null sequence. It is empty at this point, so the first lists hold only
            // built-in indicators.
            CustomIndicatorNames = new List<string>();
            CombineAllIndicators();
        }

        public IEnumerable<string> OriginalIndicatorNames
        {
            get { return originalIndicators.Keys; }
        }

        public List<string> CustomIndicatorNames { get; private set; }
        public List<string> OpenPointIndicators { get; private set; }
        public List<string> ClosePointIndicators { get; private set; }
        public List<string> OpenFilterIndicators { get; private set; }
        public List<string> CloseFilterIndicators { get; private set; }

        /// <summary> Closing points that exit at the bar opening or closing, where closing logic conditions apply. </summary>
        public List<string> ClosingIndWithFilters { get; private set; }

        public List<string> AllIndicatorsNames { get; private set; }

        /// <summary>
        /// Replaces the whole custom set with the given indicators. The slot lists keep their old
        /// content until CombineAllIndicators runs.
        /// </summary>
        public void ResetCustomIndicators(IEnumerable<IIndicator> indicatorList)
        {
            customIndicators.Clear();
            CustomIndicatorNames.Clear();
            foreach (IIndicator indicator in indicatorList)
                AddUpdateCustomIndicator(indicator);
        }

        /// <summary> Builds the lists by slot type from the original and the custom indicators. </summary>
        public void CombineAllIndicators()
        {
            // Union drops duplicates, so a custom indicator that overrides a built-in name is
            // listed once, and CreateIndicator then resolves that name to the custom type.
            AllIndicatorsNames = originalIndicators.Keys.Union(CustomIndicatorNames).ToList();
            OpenPointIndicators = new List<string>();
            ClosePointIndicators = new List<string>();
            OpenFilterIndicators = new List<string>();
            CloseFilterIndicators = new List<string>();
            ClosingIndWithFilters = new List<string>();

            foreach (string name in AllIndicatorsNames)
            {
                IIndicator indicator = CreateIndicator(name);
                if (indicator.TestPossibleSlot(SlotTypes.Open))
                    OpenPointIndicators.Add(name);
                if (indicator.TestPossibleSlot(SlotTypes.OpenFilter))
                    OpenFilterIndicators.Add(name);
                if (indicator.TestPossibleSlot(SlotTypes.CloseFilter))
                    CloseFilterIndicators.Add(name);
                if (!indicator.TestPossibleSlot(SlotTypes.Close))
                    continue;
                ClosePointIndicators.Add(name);
                // Only close-slot indicators are initialized, and only to read the execution time
                // chosen for the close slot. For example, Bar Closing initializes with
                // AtBarClosing and so also lands in ClosingIndWithFilters, while ATR Stop runs
                // during the bar and does not.
                indicator.Initialize(SlotTypes.Close);
                ExecutionTime executionTime = indicator.IndParam.ExecutionTime;
                if (executionTime == ExecutionTime.AtBarOpening || executionTime == ExecutionTime.AtBarClosing)
                    ClosingIndWithFilters.Add(name);
            }

            // The ordinal sort compares character codes, so uppercase letters come before
            // lowercase ones whatever the culture.
            foreach (List<string> list in new[] {OpenPointIndicators, ClosePointIndicators, OpenFilterIndicators,
                CloseFilterIndicators, ClosingIndWithFilters, AllIndicatorsNames})
                list.Sort(StringComparer.Ordinal);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy. A later CombineAllIndicators swaps in new
        /// lists, so a reference a caller kept no longer follows changes.
        /// </summary>
        public List<string> GetIndicatorNames(SlotTypes slotType)
        {
            switch (slotType)
            {
                case SlotTypes.Open:
                    return OpenPointIndicators;
                case SlotTypes.OpenFilter:
                    return OpenFilterIndicators;
                case SlotTypes.Close:
                    return ClosePointIndicators;
                // Any slot type other than the three named ones falls back to the close filter
                // list.
                default:
                    return CloseFilterIndicators;
            }
        }

        /// <summary>
        /// Compiles every *.cs file of the indicators folder when custom indicators are in use.
        /// A file that fails is logged with its errors and left out. The lists by slot type are
        /// built again by CombineAllIndicators.
        /// </summary>
        public void LoadCustomIndicators()
        {
            // Clearing happens before the settings check, so when custom indicators are switched
            // off or the folder is missing, the custom set ends up empty.
            customIndicators.Clear();
            CustomIndicatorNames.Clear();
            if (!settings.UseCustomIndicators || !Directory.Exists(dirStructure.PathIndicators))
                return;

            foreach (string path in Directory.GetFiles(dirStructure.PathIndicators, "*.cs"))
            {
                string error;
                // An empty or null source skips compilation and leaves indicator null, so the file
                // is logged with whatever error LoadSourceFile reported.
                string sourceCode = compilationManager.LoadSourceFile(path, out error);
                IIndicator indicator = null;
                if (!string.IsNullOrEmpty(sourceCode))
                {
                    try
                    {
                        // The file name without its extension is passed as the name. A result that
                        // is not an IIndicator becomes null through the as cast and is logged like
                        // a failed compilation. Exceptions are caught so that one bad file does
                        // not stop the loop.
                        indicator = compilationManager.CompileSourceCode(sourceCode,
                            Path.GetFileNameWithoutExtension(path), typeof(Indicator), out error) as IIndicator;
                    }
                    catch (Exception exception)
                    {
                        error = exception.Message;
                    }
                }

                if (indicator == null)
                {
                    logger.LogError("Custom indicator {0}: {1}", Path.GetFileName(path), error);
                    continue;
                }

                AddUpdateCustomIndicator(indicator);
            }

            // Logs the names gathered so far, which leaves out files that failed and names refused
            // by AddUpdateCustomIndicator.
            if (settings.ShowCustomIndicatorsInOutputLog)
                foreach (string name in CustomIndicatorNames)
                    logger.LogInfo("Custom indicator loaded: {0}", name);
        }

        public void SaveIndicator(string sourceCode, string fileName)
        {
            // CreateDirectory does nothing when the folder already exists. WriteAllText then
            // replaces any file of the same name, without loading or compiling it.
            Directory.CreateDirectory(dirStructure.PathIndicators);
            File.WriteAllText(Path.Combine(dirStructure.PathIndicators, fileName), sourceCode);
        }

        public IIndicator GetAverageTrueRange()
        {
            return CreateIndicator("Average True Range");
        }

        /// <summary> A new instance of the named indicator; throws for an unknown name. </summary>
        public IIndicator CreateIndicator(string indicatorName)
        {
            IIndicator custom;
            if (customIndicators.TryGetValue(indicatorName, out custom))
            {
                // The custom type needs a public parameterless constructor for
                // Activator.CreateInstance. The new object is flagged as custom again because the
                // flag belongs to each instance.
                var indicator = (IIndicator) Activator.CreateInstance(custom.GetType());
                var customIndicator = indicator as Indicator;
                if (customIndicator != null)
                    customIndicator.CustomIndicator = true;
                return indicator;
            }

            Func<IIndicator> create;
            if (originalIndicators.TryGetValue(indicatorName, out create))
                return create();

            throw new ArgumentException(string.Format("There is no indicator named \"{0}\".", indicatorName), "indicatorName");
        }

        public void AddUpdateCustomIndicator(IIndicator indicator)
        {
            string name = indicator.IndicatorName;
            if (originalIndicators.ContainsKey(name) && !settings.OverrideMainIndicator)
            {
                logger.LogWarning("Custom indicator {0} has the name of an original indicator and is not loaded.", name);
                return;
            }

            var customIndicator = indicator as Indicator;
            if (customIndicator != null)
                customIndicator.CustomIndicator = true;
            // The indexer assignment replaces an earlier indicator of the same name, so when two
            // files declare one name, the one processed later wins; the name is still listed once.
            customIndicators[name] = indicator;
            if (!CustomIndicatorNames.Contains(name))
                CustomIndicatorNames.Add(name);
        }
    }
}
