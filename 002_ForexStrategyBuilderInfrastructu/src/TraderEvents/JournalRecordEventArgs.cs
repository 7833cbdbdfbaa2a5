namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class JournalRecordEventArgs
    {
    }
}
