using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// Examines the host for named pipes.
    /// </summary>
    public class NamedPipesTool
    {
        public NamedPipesTool()
        {
        }

        /// <summary>
        /// Gets a list of the named pipes on the host.
        /// </summary>
        public IEnumerable<string> GetNamedPipesList()
        {
            try
            {
                // Named pipes appear in this directory in the file system.
                const string PipesDirectory = @"\\.\pipe\";

                // Directory.GetFiles is evaluated at once, but the filter is deferred, so
                // enumeration happens on each iteration of the result. The match is
                // case-sensitive.
                return Directory.GetFiles(PipesDirectory).Where(x => x.Contains("FST"));
            }
            catch
            {
                throw;
            }
        }
    }
}
