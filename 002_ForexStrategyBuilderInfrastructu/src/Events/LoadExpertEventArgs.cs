namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class LoadExpertEventArgs
    {
    }
}
