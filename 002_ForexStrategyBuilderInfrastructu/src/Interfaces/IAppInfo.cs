namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// The running program's version: the number, and the text shown beside the program's name.
    /// </summary>
    public interface IAppInfo
    {
        string ProgramVersion { get; }
        string ProgramVersionText { get; }
    }
}
