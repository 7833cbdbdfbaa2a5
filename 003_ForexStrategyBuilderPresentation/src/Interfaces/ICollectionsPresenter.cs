/*
 * Presenter contract for the collections page. Besides binding and the View_* lifecycle calls, it
 * handles collection record clicks by id, strategy record clicks and double clicks carrying the
 * IStrategy, and custom sorting changes. It also handles the merge, prune, delete, load and save
 * commands for collections and strategies, update checks and dynamic info text.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// ICollectionsPresenter Interface.
    /// </summary>
    public interface ICollectionsPresenter
    {
        void SetView(ICollectionsPage collectionsPage, object pageDto);
        void View_Load();
        void View_Closing();
        void View_Enter();
        void View_Leave();
        void CustomSortingSettingsChanged(CustomSortingSettings settings);
        void CollectionRecord_Clicked(string collectionId);
        void TopStrategyRecord_Click(IStrategy strategy);
        void TopStrategyRecord_DoubleClick(IStrategy strategy);
        void CheckForUpdate();
        void MergeUpCollection_Click();
        void MergeDownCollection_Click();
        void PruneCollection_Click();
        void DeleteCollection_Click();
        void OpenStrategy_Click();
        void DeleteStrategy_Click();
        void SaveCollection_Click();
        void SaveAsCollection_Click();
        void LoadCollection_Click();
        void SaveAsStrategy_Click();
        void UpdateDynamicInfo(string info);
    }
}
