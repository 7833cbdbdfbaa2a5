/*
 * View contract for a command console: clear it and append output text.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ICommandConsolePage
    {
        void ClearCommandConsole();
        void AppendOutput(string output);
    }
}
