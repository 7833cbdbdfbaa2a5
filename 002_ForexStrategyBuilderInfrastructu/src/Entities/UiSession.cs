namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class UiSession
    {
    }
}
