using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Methods used by the output page presenter to link to the output page.
    /// </summary>
    public interface IOutputPage
    {
        void ClearLog();

        /// <summary>
        /// Adds one log record at the end, and ScrollToEnd keeps the newest one in view.
        /// </summary>
        void AppendReccord(LoggerRecord record);

        void ScrollToEnd();
    }
}
