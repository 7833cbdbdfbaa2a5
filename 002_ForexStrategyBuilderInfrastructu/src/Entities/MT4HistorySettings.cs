namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class MT4HistorySettings
    {
    }
}
