namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the strategy description dialog.
    /// </summary>
    public interface IStrategyDescriptionDialogPresenter
    {
        void SetView(IStrategyDescriptionDialog descriptionDialog);

        void SetStrategyName(string name);

        void CloseControl();
    }
}
