namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicator
    {
    }
}
