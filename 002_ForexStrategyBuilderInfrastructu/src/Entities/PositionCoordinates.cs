namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class PositionCoordinates
    {
    }
}
