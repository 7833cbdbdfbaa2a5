namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class LoggerRecord
    {
    }
}
