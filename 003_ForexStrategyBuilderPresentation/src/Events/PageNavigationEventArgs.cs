using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    /// <summary>
    /// Carries a page's name and region, with the DTO to open it with and the count of pages left.
    /// </summary>
    public class PageNavigationEventArgs : EventArgs
    {
        public PageNavigationEventArgs(string pageName, string regionName)
        {
            PageName = pageName;
            RegionName = regionName;
        }

        public PageNavigationEventArgs(string pageName, string regionName, object pageDto)
            : this(pageName, regionName)
        {
            PageDto = pageDto;
        }

        public string PageName { get; private set; }

        public string RegionName { get; private set; }

        public object PageDto { get; private set; }

        public int TotalPages { get; set; }
    }
}
