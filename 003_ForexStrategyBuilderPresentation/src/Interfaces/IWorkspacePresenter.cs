/*
 * Workspace presenter that takes its view through SetView, is told of loading through OnLoad, then
 * handles tab closing and auxiliary page closing or changes. It also handles main tab context
 * commands, page switches and warning bar link or button clicks. Sidebar widths and the lower
 * region's height are held as properties.
 */
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IWorkspacePresenter
    {
        void TabPage_OnClosing(string pageName);

        void ClosingAuxiliaryPage(string pageName);
        void ChangedAuxiliaryPage(PageNavigationEventArgs pageNavigationEventArgs);

        void SetView(IWorkspace workspace);
        void OnLoad();

        int LeftSidebarWidth { get; set; }
        int RightSidebarWidth { get; set; }
        int LowerRegionHeight { get; set; }

        void MainTabControl_ContextMenuItemClicked(string command);
        void MainTabControl_SelectedPageChanged(string pageName);

        void WarningBar_NavLinkClicked(object tag);
        void WarningBar_NavButtonClicked(object tag, object subTag);
    }
}
