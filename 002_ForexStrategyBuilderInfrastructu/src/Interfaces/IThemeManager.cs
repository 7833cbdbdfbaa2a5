namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// The values of the colors of the application 
    /// are changed depending on the current theme.
    /// </summary>
    public interface IThemeManager
    {
        /// <summary>
        /// Easy theme switch provider.
        /// </summary>
        string[] ThemeList { get; set; }

        /// <summary>
        /// Use this property to get the app theme.
        /// </summary>
        ITheme Theme { get; }

        /// <summary>
        /// At application startup, it happens to be
        /// loaded defaul theme and subsequently the selected theme.
        /// </summary>
        void InitializeThemeManager();
    }
}
