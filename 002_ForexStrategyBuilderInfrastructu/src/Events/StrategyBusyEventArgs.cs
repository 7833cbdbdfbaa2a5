namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyBusyEventArgs
    {
    }
}
