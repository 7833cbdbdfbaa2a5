namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class StrategyBuilderModeEventArgs
    {
    }
}
