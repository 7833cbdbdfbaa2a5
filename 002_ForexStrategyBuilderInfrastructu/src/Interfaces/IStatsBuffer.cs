namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IStatsBuffer
    {
    }
}
