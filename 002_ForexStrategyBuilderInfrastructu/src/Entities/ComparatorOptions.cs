namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class ComparatorOptions
    {
    }
}
