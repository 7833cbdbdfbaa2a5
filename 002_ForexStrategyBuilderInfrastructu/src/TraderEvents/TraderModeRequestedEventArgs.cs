namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class TraderModeRequestedEventArgs
    {
    }
}
