namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class ProgressNumberEventArgs
    {
    }
}
