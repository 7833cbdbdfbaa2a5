namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Settings of the exchange info that comes with downloaded data files. No caller reads a
    /// member of it yet.
    /// </summary>
    public class ExchangeInfoSettings
    {
    }
}
