namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for teh JForex import page
    /// </summary>
    public interface IJForexPage
    {
        /// <summary>
        /// Gets or sets whether to report for changes
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets the Input folder
        /// </summary>
        string InputDir { get; set; }

        /// <summary>
        /// Gets or sets the Output folder
        /// </summary>
        string OutputDir { get; set; }

        /// <summary>
        /// Gets or sets the MaxNumberOfBars
        /// </summary>
        int MaxNumberOfBars { get; set; }

        /// <summary>
        /// Gets or sets the SundayOpenHour
        /// </summary>
        int SundayOpenHour { get; set; }

        /// <summary>
        /// Gets or sets the FridayCloseHour
        /// </summary>
        int FridayCloseHour { get; set; }

        /// <summary>
        /// Sets the current progress
        /// </summary>
        void SetCurrentProgress(int progress);

        /// <summary>
        /// Sets total progress
        /// </summary>
        void SetTotalProgress(int progress);

        /// <summary>
        /// Appends an output log message
        /// </summary>
        void AppendLogMessage(string text);

        /// <summary>
        /// Prepares the form
        /// </summary>
        void ImportStarted();

        /// <summary>
        /// Prepares the form
        /// </summary>
        void ImportStopped();

        /// <summary>
        /// Clears the output log
        /// </summary>
        void ClearOutput();
    }
}
