namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Where a page stands: its region and name, and for a page inside a container page, the
    /// container's name as PageName and its own as SubPageName.
    /// </summary>
    public class PageId
    {
        public PageId(string regionName, string pageName, string subPageName)
        {
            RegionName = regionName;
            PageName = pageName;
            SubPageName = subPageName;
        }

        /// <summary> Region name </summary>
        public string RegionName { get; set; }

        /// <summary> Page name </summary>
        public string PageName { get; set; }

        /// <summary> Name of the page inside a container page, else empty </summary>
        public string SubPageName { get; set; }
    }
}
