namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class LoadJsonDataEventArgs
    {
    }
}
