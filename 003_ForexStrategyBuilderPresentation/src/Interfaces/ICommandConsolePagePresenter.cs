/*
 * Presenter contract for the command console: binds the view, processes a command line and handles
 * closing.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ICommandConsolePagePresenter
    {
        void SetView(ICommandConsolePage commandConsolePage);
        void ProcedeCommand(string commandLine);
        void OnPageClosing();
    }
}
