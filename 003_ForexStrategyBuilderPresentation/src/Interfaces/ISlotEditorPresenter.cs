namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the slot editor presenter.
    /// </summary>
    public interface ISlotEditorPresenter
    {
        /// <summary>
        /// The slot editor presenter drives the strategy slot dialog.
        /// </summary>
        void SetView(IStrategySlotDialog editorPage);

        void OnPageClosing();

        /// <summary>
        /// Receives the indicator chosen in the list, so its settings can be shown.
        /// </summary>
        void IndicatorsList_SelectedItemChanged(string indicatorName);
    }
}
