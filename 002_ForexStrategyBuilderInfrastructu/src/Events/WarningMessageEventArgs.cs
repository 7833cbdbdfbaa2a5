namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class WarningMessageEventArgs
    {
    }
}
