using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The Repository page. Provides interface to share the strategies and indicators.
    /// </summary>
    public sealed class RepoPage : ContainerPage
    {
        private bool sideBarWidthFixed;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepoPage(IContainerPagePresenter presenter)
        {
            SetPresenter(presenter);
            PageName = "Repository";
            RegionName = "CentralRegion";
        }

        /// <summary>
        /// Fills the side bar with the repository tabs.
        /// </summary>
        protected override void InitializeSideBar()
        {
            // The bar is cleared first because this runs on every activation, and without it the
            // tabs would repeat.
            SideBar.ClearItems();

            SideBarAddLabel("Local Repository");
            SideBarAddTab("Collections");
            SideBarAddTab("Multi Tester");

            SideBarAddLabel("Online Repository");
            SideBarAddTab("Strategies");
            SideBarAddTab("Indicators");

            // The width is scaled on the first activation only. The handlers are added here and removed
            // again in the base OnClosing, so each activation is paired with a close.
            if (!sideBarWidthFixed)
            {
                SideBar.Width = Utilis.DpiHelper.FixWidth(SideBar.Width);
                sideBarWidthFixed = true;
            }
            SideBar.ActiveTabChanged += SideBar_ActiveTabChanged;
            SideBar.Click += SideBarClick;
        }
    }
}
