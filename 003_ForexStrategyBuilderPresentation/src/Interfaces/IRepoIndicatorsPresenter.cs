/*
 * Defines the presenter for the indicator repository page. Getting the index and showing it are
 * separate calls, records are loaded one IndicatorRepoRecord at a time, and EaSupport is
 * write-only.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IRepoIndicatorsPresenter
    {
        void SetView(IRepoIndicatorsPage repoIndicatorsPage, object pageDto);

        void OnPageClosing();

        void LoadIndicator(IndicatorRepoRecord record);

        void OpenInBrowser();

        void GetIndicatorsIndex();

        void ShowIndex();

        bool EaSupport { set; }
    }
}
