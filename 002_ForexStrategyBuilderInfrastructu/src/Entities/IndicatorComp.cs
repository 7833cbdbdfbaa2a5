namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class IndicatorComp
    {
    }
}
