/*
 * Presenter contract for the acceptance-criteria page. SetView binds the view and the page DTO,
 * the View_* methods follow the page lifecycle, and the remaining methods react to profile and
 * criteria edits.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAcceptanceCriteriaPresenter Interface.
    /// </summary>
    public interface IAcceptanceCriteriaPresenter
    {
        void SetView(IAcceptanceCriteriaPage criteriaPage, object pageDto);
        void View_Load();
        void View_Closing();
        void View_Enter();
        void View_Leave();
        void SelectedProfileChanged(string profileName);
        void AcceptanceCriteria_OptionChanged(AcceptanceCriteria criteria);
        void ResetCriteria();
    }
}
