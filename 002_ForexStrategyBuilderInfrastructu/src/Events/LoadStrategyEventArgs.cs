namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class LoadStrategyEventArgs
    {
    }
}
