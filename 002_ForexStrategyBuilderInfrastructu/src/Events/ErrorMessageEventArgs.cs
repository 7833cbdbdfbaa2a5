namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class ErrorMessageEventArgs
    {
    }
}
