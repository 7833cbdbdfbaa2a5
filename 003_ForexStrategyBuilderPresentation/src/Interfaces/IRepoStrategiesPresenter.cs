/*
 * Defines the presenter for the strategy repository page. LoadStrategy takes a download URL and a
 * name, ImportStrategy takes the loaded XmlDocument, and SortIndex orders the list by a
 * StrategyRepoSortCriteria.
 */
using System.Xml;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IRepoStrategiesPresenter
    {
        void SetView(IRepoStrategiesPage repoStrategiesPage, object pageDto);

        void OnPageClosing();

        void OpenInBrowser();

        void GetStrategiesIndex();

        void LoadStrategy(string downloadUrl, string stratgeyName);

        void ImportStrategy(XmlDocument xmlDocStrategy, string strategyName);

        void SortIndex(StrategyRepoSortCriteria criterion);
    }
}
