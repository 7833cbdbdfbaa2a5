/*
 * View contract for auto-start settings: an auto-run flag and a script text.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAutoStartPage Interface.
    /// </summary>
    public interface IAutoStartPage
    {
        bool IsReportChanges { set; }

        bool IsTraderAutoRun { get; set; }
        string Script { get; set; }
    }
}
