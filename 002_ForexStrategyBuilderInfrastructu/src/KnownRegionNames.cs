/*
 * Defines the names of layout regions and pages as string constants. It also builds, through
 * reflection, a cached list of every such constant, so a new name only needs to be added as a
 * constant.
 */
namespace ForexStrategyBuilder.Infrastructure
{
    using System.Collections.Generic;
    using System.Reflection;

    public static class KnownRegionNames
    {
        public const string CentralRegion = "CentralRegion";

        public const string LeftRegion = "LeftRegion";

        public const string LowerRegion = "LowerRegion";

        public const string RightRegion = "RightRegion";

        public const string StartPage = "Start Page";

        public const string Repository = "Repository";

        public const string ControlPanel = "Control Panel";

        public const string StrategyPage = "Strategy Page";

        public const string HistoryCenter = "History Center";

        /// <summary>
        /// Stays null until KnownRegions is first read, then holds the shared list that every later
        /// read returns.
        /// </summary>
        private static List<string> knownRegions;

        /// <summary>
        /// Gets the known regions.
        /// </summary>
        /// <value>The known regions.</value>
        public static List<string> KnownRegions
        {
            get
            {
                if (KnownRegionNames.knownRegions != null)
                {
                    return KnownRegionNames.knownRegions;
                }
                else
                {
                    KnownRegionNames.knownRegions = new List<string>();
                    // Constants are public static literal fields, so this finds all nine names;
                    // the private knownRegions field is left out because it isn't public.
                    FieldInfo[] fields = typeof(KnownRegionNames).GetFields(BindingFlags.Static | BindingFlags.Public);
                    foreach (FieldInfo field in fields)
                    {
                        // Only string fields are kept, and GetRawConstantValue reads each
                        // compile-time value, so "Start Page" is added as written.
                        if (field.FieldType == typeof(string))
                        {
                            KnownRegionNames.knownRegions.Add(field.GetRawConstantValue().ToString());
                        }
                    }
                    return KnownRegionNames.knownRegions;
                }
            }
        }
    }
}
