namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class MultiTesterSettings
    {
    }
}
