namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the strategy summary page that IStratSummaryPagePresenter is given.
    /// </summary>
    public interface IStratSummaryPage
    {
    }
}
