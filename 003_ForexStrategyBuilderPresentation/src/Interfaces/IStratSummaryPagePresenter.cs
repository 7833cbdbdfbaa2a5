namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the IStratSummaryPage.
    /// </summary>
    public interface IStratSummaryPagePresenter
    {
        void SetView(IStratSummaryPage stratSummaryPage);
    }
}
