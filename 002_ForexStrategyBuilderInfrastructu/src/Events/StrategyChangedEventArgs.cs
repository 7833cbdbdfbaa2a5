namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyChangedEventArgs
    {
    }
}
