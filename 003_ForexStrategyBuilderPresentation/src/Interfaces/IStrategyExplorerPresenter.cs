/*
 * Defines the presenter for the strategy explorer. Toolbar buttons arrive as parameterless clicks,
 * and ListView_Action receives the selected items as a sequence of strings.
 */
using System.Collections.Generic;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IStrategyExplorerPresenter
    {
        void SetView(IStrategyExplorerPage strategyExplorerPage);

        void View_Closing();
        
        void BrowseFolderClicked();

        void RefreshClicked();

        void SyncClicked();

        void FolderUpClicked();

        void GoHomeClicked();

        void OpenFolderClicked();

        void ListView_Action(IEnumerable<string> selectedItems);
    }
}
