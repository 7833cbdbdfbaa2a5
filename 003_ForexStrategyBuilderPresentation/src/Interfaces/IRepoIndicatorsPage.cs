/*
 * Defines the view for the indicator repository list. The presenter pushes a status line and the
 * index records, and reads back the filter text, the EA support flag and the sort criterion.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IRepoIndicatorsPage
    {
        void UpdateStatus(string status);

        void UpdateIndex(List<IndicatorRepoRecord> indexList);

        string FilterText { get; }

        bool EaSupport { get; set; }

        StrategyRepoSortCriteria SortingMethod { get; }
    }
}
