namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Custom Code repository page; its presenter only keeps it.
    /// </summary>
    public interface IRepoCustomCodePage
    {
    }
}
