namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Container Page Presenter
    /// </summary>
    public interface IContainerPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IContainerPage containerPage);

        /// <summary>
        /// Switches to new subpage
        /// </summary>
        /// <param name="newPageName">Subpage name</param>
        /// <param name="pageDto">Page data</param>
        void SubPageChanged(string newPageName, object pageDto);

        /// <summary>
        /// Exexutes actions when the Main Control is closing
        /// </summary>
        void OnPageClosing();
    }
}
