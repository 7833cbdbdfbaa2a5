using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. Methods that the MT4 history import page must implement.
    /// </summary>
    public interface IMT4HistoryPage
    {
        /// <summary>
        /// Write-only; the view uses it to decide whether option edits are passed on to the
        /// presenter.
        /// </summary>
        bool IsReportChanges { set; }

        string InputDir { get; set; }

        string OutputDir { get; set; }

        int MaxNumberOfBars { get; set; }

        DateTime FromDate { get; set; }

        DateTime ToDate { get; set; }

        /// <summary>
        /// The progress value is a percentage and is expected to stay within 0 to 100.
        /// </summary>
        void SetCurrentProgress(int progress); // Sets the Current Progress. 0 - 100.

        void SetTotalProgress(int progress); // Sets the Total Progress. 0 - 100.

        void AppendLogMessage(string text); // Appends log message

        /// <summary>
        /// Called when an import begins so the view can lock its options while the import runs.
        /// </summary>
        void ImportStarted(); // Update the GUI

        void ImportStopped(); // Update the GUI

        void ClearOutput();
    }
}
