namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class Bar
    {
    }
}
