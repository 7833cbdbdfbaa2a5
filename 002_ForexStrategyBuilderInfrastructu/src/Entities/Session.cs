namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class Session
    {
    }
}
