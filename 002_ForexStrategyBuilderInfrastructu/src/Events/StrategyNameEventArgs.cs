namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyNameEventArgs
    {
    }
}
