namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class TextMessageEventArgs
    {
    }
}
