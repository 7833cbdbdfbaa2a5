namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class LibRecord
    {
    }
}
