/*
 * Defines the presenter for the portfolio page. SelectedStrategyChanged passes a strategy name
 * with its new bool state, and StrategyBoxHeight can be both read and written.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the portfolio presenter.
    /// </summary>
    public interface IPortfolioPresenter
    {
        void SetView(IPortfolioPage portfolioPage);

        void View_Closing();

        void SelectedStrategyChanged(string strategy, bool state);

        int StrategyBoxHeight { get; set; }

        void ExportPortfolio();

        void RecalculatePortfolio();
    }
}
