namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the IOutputPage.
    /// </summary>
    public interface IOutputPagePresenter
    {
        void SetView(IOutputPage outputPage);

        /// <summary>
        /// Called when the page closes, so that the presenter can drop its subscriptions.
        /// </summary>
        void OnPageClosing();
    }
}
