namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class DataSourceChangedEventArgs
    {
    }
}
