/*
 * Defines the view for the strategy repository list. InvokeImportStrategy takes a parsed
 * XmlDocument and a strategy name, the same pair that IRepoStrategiesPresenter.ImportStrategy
 * accepts.
 */
using System.Collections.Generic;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IRepoStrategiesPage
    {
        void UpdateStatus(string status);

        void UpdateStrategiesIndex(List<StrategyRepoRecord> indexList);

        void InvokeImportStrategy(XmlDocument xmlDocStrategy, string strategyName);
    }
}
