/*
 * Workspace view with a main tab control and three regions: left, right and lower. Pages are added
 * to a region under a name, and that name is used later to select them. Each region reports its
 * page names, its selected page and whether it has focus. Region size is set by width, or by
 * height for the lower region, and warnings are shown from WarningMessageEventArgs.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IWorkspace
    {
        IFancyTabControl MainTabControl { get; }

        void AddLowerRegionPage(IPage tabPage, string pageName);
        void AddLeftRegionPage(IPage tabPage, string pageName);
        void AddRightRegionPage(IPage tabPage, string pageName);

        List<string> LeftRegionPages { get; }
        List<string> LowerRegionPages { get; }
        List<string> RightRegionPages { get; }

        string LeftTabControlSelectedPageName { get; }
        string RightTabControlSelectedPageName { get; }
        string LowerTabControlSelectedPageName { get; }

        bool IsLeftTabControlFocused { get; }
        bool IsRightTabControlFocused { get; }
        bool IsLowerTabControlFocused { get; }

        void SetLeftRegionWidth(int width);
        void SetRightRegionWidth(int width);
        void SetLowerRegionHeight(int height);

        void SelectLeftRegionPage(string pageName);
        void SelectLowerRegionPage(string pageName);
        void SelectRightRegionPage(string pageName);

        void ShowWarningMessage(WarningMessageEventArgs eventArgs);
    }
}
