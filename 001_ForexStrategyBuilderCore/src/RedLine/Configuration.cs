namespace ForexStrategyBuilder.RedLine
{
    /// <summary>
    /// The program's names, addresses and defaults that the other classes read.
    /// </summary>
    public static class Configuration
    {
        public const string ProgramName = "Strategy Builder";
        public const string ProgramSlogan = "Strategy Builder";
        public const string ProgramCopyright = "the program's authors";
        public const string ProgramDistributor = "the program's authors";
        /// <summary> "Icon" or "Icon_TCE": the resource image used as the window icon. </summary>
        public const string ProgramIcon = "Icon";
        /// <summary> "Logo" or "Logo_TCE": the resource image shown in the about box. </summary>
        public const string ProgramLogo = "Logo";
        public const string SupportEmail = "support@vendor-site.example";
        public const string PurchaseUrl = "http://vendor-site.example/purchase";
        public const string RegistryBaseKey = @"Software\Strategy Builder";
        public const string DefaultLanguage = "English";
        public const string LauncherName = "Strategy Builder Launcher";
        public const string UpdaterFile = "Updater.exe";
        public const string ProgReporterAppId = "StrategyBuilder";
    }
}
