namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class DocStatusChangedEventArgs
    {
    }
}
