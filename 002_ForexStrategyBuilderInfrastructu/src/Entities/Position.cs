namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class Position
    {
    }
}
