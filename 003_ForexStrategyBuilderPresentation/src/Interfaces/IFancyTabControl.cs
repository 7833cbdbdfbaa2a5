/*
 * Declares what a tabbed container of IPage items must offer: a host docks it, adds or removes
 * pages, marks tabs by name with an asterisk or busy flag, and listens for tab closing, toolbar
 * clicks and selection changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Frame Panel
    /// </summary>
    public interface IFancyTabControl
    {
        // Properties
        List<IPage> TabPages { get; }
        int SelectedIndex { get; set; }

        DockStyle Dock { get; set; }
        Control Parent { get; set; }

        // Command
        int SelectPageByName(string pageName);
        /// <summary>
        /// Tabs are addressed by name in the marking and renaming calls, but by position in
        /// TabPages for RemovePage and SelectedIndex.
        /// </summary>
        void AddPage(IPage tabPage);
        void RemovePage(int index);
        void SetAsterisk(string tabName, bool isAsterisk);
        void SetBusyFlag(string tabName, BusyStatus busyFlag);

        event EventHandler<ActiveTabClosingEventArgs> ActiveTabClosing;
        event EventHandler<ToolStripItemClickedEventArgs> ToolStripItemClicked;
        event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        void RenameTab(string oldName, string newName);
    }
}
