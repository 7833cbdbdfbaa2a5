/*
 * Sets up a page named "History Center" for the central region and fills its side bar with labels
 * and tabs, then hooks the bar's tab-change and click events to handlers.
 */
using System;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class HistoryCenterPage : ContainerPage
    {
        public HistoryCenterPage(IContainerPagePresenter presenter)
        {
            SetPresenter(presenter);
            PageName = "History Center";
            RegionName = "CentralRegion";
        }

        protected override void InitializeSideBar()
        {
            try
            {
                // Clearing first means a repeated call rebuilds the list instead of appending a
                // second copy of every item.
                SideBar.ClearItems();
                // Items appear in the order added, so each label sits above the tabs that follow
                // it.
                SideBarAddLabel("Loaded files");
                SideBarAddTab("Data Statistics");
                SideBarAddTab("Intrabar Stats");
                SideBarAddLabel("Data Import");
                SideBarAddTab("Data Download");
                SideBarAddTab("JForex Import");
                SideBarAddTab("MT4 HST Import");
                SideBar.Width = DpiHelper.FixWidth(SideBar.Width);
                SideBar.ActiveTabChanged += SideBar_ActiveTabChanged;
                SideBar.Click += SideBarClick;
            }
            catch (Exception exp)
            {
                // `throw;` rethrows the original exception with its stack trace after publishing,
                // so the caller still sees the failure.
                ExceptionManager.Publish(exp, this);
                throw;
            }
        }
    }
}
