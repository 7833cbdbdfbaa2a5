namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class InstrumentProperties
    {
    }
}
