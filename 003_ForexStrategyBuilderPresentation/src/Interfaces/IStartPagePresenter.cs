/*
 * Defines the presenter for the start page. Its three CheckedChanged handlers take the new bool
 * and share names with the three set-only flags on IStartPage. A strategy can be opened either by
 * list index or by path.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IStartPagePresenter
    {
        void SetView(IStartPage startPage);

        void View_Load();

        void View_Enter();

        void View_Closing();

        void CreateNewStrategy();

        void OpenStrategy();

        void GoStrategyRepo();

        void IsOpenStartPageAtStartup_CheckedChanged(bool isChecked);

        void IsCloseStatPage_CheckedChanged(bool isChecked);

        void OpenStrategyIndex(int selectedIndex);

        void IsSaveAndRestoreLastSession_CheckedChanged(bool isChecked);

        void OpenStrategyPath(string strategyPath);

        void BrowseStrategyFolderClicked();
    }
}
