namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class LoggerEventArgs
    {
    }
}
