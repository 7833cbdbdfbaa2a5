namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class ProfileChangedEventArgs
    {
    }
}
