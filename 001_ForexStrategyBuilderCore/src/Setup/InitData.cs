/*
 * Holds fixed setup values behind IInitData: a program version label, a version number string, and
 * limits of 8 open and 8 close filters.
 */
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    public class InitData : IInitData
    {
        public InitData()
        {
            ProgramVersion = "Alpha 1";
            VersionNumber = "0.0.1.0";

            MaxOpenFilters = 8;
            MaxCloseFilters = 8;
        }

        public string ProgramVersion { get; set; }
        public string VersionNumber { get; set; }

        public int MaxOpenFilters { get; set; }
        public int MaxCloseFilters { get; set; }
    }
}
