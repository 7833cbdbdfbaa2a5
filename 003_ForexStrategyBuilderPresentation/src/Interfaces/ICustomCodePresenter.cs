namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Presenter for the custom code page; SetView must be called before the other members, which
    /// act on the page and the custom indicator and code files.
    /// </summary>
    public interface ICustomCodePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(ICustomCodePage customIndicators, object pageDto);

        /// <summary>
        /// Saves the Settings when closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Sends a Postpone event after some time
        /// </summary>
        void SettingsChanged();

        /// <summary>
        /// Reloads custom indicators
        /// </summary>
        void ReloadCustomIndicators();

        /// <summary>
        /// Tests the custom indicators
        /// </summary>
        void TestCustomIndicators();

        /// <summary>
        /// Opens the folder containing the custom indicators
        /// </summary>
        void OpenCustomIndicatorsFolder();

        /// <summary>
        /// Navigates to the Custom Indicators Forum
        /// </summary>
        void GotToCustomIndicatorsForum();

        /// <summary>
        /// Navigates to the developer forum
        /// </summary>
        void GotToDevForum();

        /// <summary>
        /// Reloads the custom code when the script is changed
        /// </summary>
        void ReloadSelectedCustomCode();

        /// <summary>
        /// Opens the folder containing the code files
        /// </summary>
        void OpenCodeFolder();
    }
}
