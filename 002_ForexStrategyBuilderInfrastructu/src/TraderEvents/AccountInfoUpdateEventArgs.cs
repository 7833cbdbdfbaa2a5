namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class AccountInfoUpdateEventArgs
    {
    }
}
