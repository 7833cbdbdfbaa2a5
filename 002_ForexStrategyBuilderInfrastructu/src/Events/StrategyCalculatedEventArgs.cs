namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyCalculatedEventArgs
    {
    }
}
