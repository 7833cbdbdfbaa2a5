namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class DocStatus
    {
    }
}
