namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Settings contract for the custom code page; the page shows flags the presenter reads and
    /// writes, and IsReportChanges is write-only so the presenter can mute change notifications
    /// while it fills the controls.
    /// </summary>
    public interface ICustomCodePage
    {
        /// <summary>
        /// Gets or sets whether to report for changes
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets a flag whether to use custom indicators
        /// </summary>
        bool UseCustomIndicators { get; set; }

        /// <summary>
        /// Gets or sets whether to show custom indicators messages in Output Log
        /// </summary>
        bool ShowCustomIndicatorsInOutputLog { get; set; }

        /// <summary>
        /// Gets or sets whether to override the Initialization of the main indicator
        /// </summary>
        bool OverrideMainIndicator { get; set; }

        /// <summary>
        /// Gets or sets whether to use custom account statistics
        /// </summary>
        bool UseCustomAccountStats { get; set; }
    }
}
