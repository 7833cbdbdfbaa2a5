namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyImportingEventArgs
    {
    }
}
