namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class IndicatorNamesBySlots
    {
    }
}
