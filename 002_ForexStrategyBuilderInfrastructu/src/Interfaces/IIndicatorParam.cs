namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorParam
    {
    }
}
