namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class SendEmailEventArgs
    {
    }
}
