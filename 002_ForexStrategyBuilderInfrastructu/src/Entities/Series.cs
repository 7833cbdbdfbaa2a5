namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class Series<T>
    {
    }
}
