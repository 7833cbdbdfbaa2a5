namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyEventArgs
    {
    }
}
