namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class OrderCoordinates
    {
    }
}
