namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class ExchangeInfoSettings
    {
    }
}
