namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the ExpertAdvisor Page
    /// </summary>
    public interface IExpertAdvisorPage
    {
        /// <summary>
        /// Gets or sets a flag whether to report for changes
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets the export path
        /// </summary>
        string ExportPath { get; set; }

        /// <summary>
        /// Gets ot sets whether to override the Standard (not strategy) Expert at export
        /// </summary>
        bool IsOverrideExpert { get; set; }
    }
}
