namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class AccountUpdateEventArgs
    {
    }
}
