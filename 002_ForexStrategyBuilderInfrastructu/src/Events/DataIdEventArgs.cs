namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class DataIdEventArgs
    {
    }
}
