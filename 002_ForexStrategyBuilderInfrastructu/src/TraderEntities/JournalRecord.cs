namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class JournalRecord
    {
    }
}
