namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class DynamicInfoEventArgs
    {
    }
}
