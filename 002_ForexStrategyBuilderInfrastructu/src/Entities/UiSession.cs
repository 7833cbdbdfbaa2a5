using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The pages and strategies open at the end of a session, kept so the next session can
    /// open them again.
    /// </summary>
    public class UiSession
    {
        public UiSession()
        {
            AuxiliaryPages = new List<string>();
            MainPages = new List<PageId>();
            Strategies = new List<string>();
        }

        /// <summary> Names of the open side pages </summary>
        public List<string> AuxiliaryPages { get; set; }

        /// <summary> The open pages of the central region, strategies aside </summary>
        public List<PageId> MainPages { get; set; }

        /// <summary> Paths of the open strategies </summary>
        public List<string> Strategies { get; set; }

        /// <summary> Name of the page that had the focus </summary>
        public string FocusedPage { get; set; }
    }
}
