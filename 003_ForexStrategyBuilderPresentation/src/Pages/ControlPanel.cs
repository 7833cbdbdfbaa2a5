/*
 * Container page that lists settings tabs and trader tabs in its side bar. The constructor hands
 * the presenter to the base page and sets the page and region names. InitializeSideBar rebuilds
 * the side bar from scratch.
 */
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class ControlPanel : ContainerPage
    {
        public ControlPanel(IContainerPagePresenter presenter)
        {
            SetPresenter(presenter);
            PageName = "Control Panel";
            RegionName = "CentralRegion";
        }

        protected override void InitializeSideBar()
        {
            // Cleared first so the two labelled tab groups are not appended to existing items.
            SideBar.ClearItems();

            SideBarAddLabel("Control Panel");
            SideBarAddTab("General");
            SideBarAddTab("Account");
            SideBarAddTab("Symbols");
            SideBarAddTab("Data Horizon");
            SideBarAddTab("Profiles");
            SideBarAddTab("Data Sources");
            SideBarAddTab("Custom Code");
            SideBarAddTab("Acceptance Criteria");

            SideBarAddLabel("Trader");
            SideBarAddTab("Expert Advisor");
            SideBarAddTab("Trade Settings");
            SideBarAddTab("Auto Start");

            // Width is DPI-scaled after the tabs are added, then tab changes and clicks are hooked
            // up.
            SideBar.Width = DpiHelper.FixWidth(SideBar.Width);
            SideBar.ActiveTabChanged += SideBar_ActiveTabChanged;
            SideBar.Click += SideBarClick;
        }
    }
}
