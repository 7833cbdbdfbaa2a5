namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyBacktestEventArgs
    {
    }
}
