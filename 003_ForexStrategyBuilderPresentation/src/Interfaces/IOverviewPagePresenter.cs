namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Overview page presenter.
    /// </summary>
    public interface IOverviewPagePresenter
    {
        void SetView(IOverviewPage overviewPage, object pageDto);

        /// <summary>
        /// Presumably makes a BB code copy of the overview.
        /// </summary>
        void BbCodeClicked();

        void View_Load();

        void View_Enter();

        void View_Leave();

        void View_Closing();
    }
}
