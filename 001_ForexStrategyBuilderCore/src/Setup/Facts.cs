namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Default values of the settings.
    /// </summary>
    public static class Facts
    {
        /// <summary> The theme that the Theme class holds by default. </summary>
        public const string DefaultTheme = "Light";
    }
}
