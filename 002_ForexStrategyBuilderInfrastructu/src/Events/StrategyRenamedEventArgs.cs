namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyRenamedEventArgs
    {
    }
}
