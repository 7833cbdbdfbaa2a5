namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class CollectionRecordEventArgs
    {
    }
}
