/*
 * View contract for the acceptance-criteria page: the presenter pushes profile names and criteria,
 * and reads back the selected profile and the current criteria.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAcceptanceCriteriaPage Interface.
    /// </summary>
    public interface IAcceptanceCriteriaPage
    {
        bool IsReportChanges { set; }
        string SelectedProfileName { get; set; }
        string[] ProfilesNames { set; }
        void SetAcceptanceCriteria(AcceptanceCriteria criteria);
        AcceptanceCriteria Criteria { get; }
    }
}
