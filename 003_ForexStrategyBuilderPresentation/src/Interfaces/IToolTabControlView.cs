/*
 * Tool tab control view for one workspace region, named by RegionName. Pages are added under a
 * name and later selected by that name, and the current page can be closed. Events fire when the
 * active tab is closing and when the selected page changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IToolTabControlView
    {
        DockStyle Dock { get; set; }
        Control Parent { get; set; }

        event EventHandler<ActiveTabClosingEventArgs> ActiveTabClosing;

        string SelectedPageName { get; }

        void SelectTabPage(string pageName);

        void AddPage(IPage page, string pageName);
        void CloseCurrentPage();

        int CountPages { get; }
        List<string> TabPagesNames { get; }

        string RegionName { get; set; }

        bool IsFocused { get; }

        bool Focus();
        event EventHandler<PageNavigationEventArgs> SelectedPageChanged;
    }
}
