namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class MessagePostedEventArgs
    {
    }
}
