namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Custom Code page presenter.
    /// </summary>
    public interface IRepoCustomCodePresenter
    {
        /// <summary>
        /// The page DTO is a plain object that the presenter casts to its own type.
        /// </summary>
        void SetView(IRepoCustomCodePage repoCustomCodePage, object pageDto);

        void OnPageClosing();
    }
}
