/*
 * Starts a logger writing into a directory and later finishes it.
 */
namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface ILogWriterHelper
    {
        void InitLogger(string logDir);
        void FinishLogger();
    }
}
