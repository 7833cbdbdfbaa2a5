namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class OptimizerSettings
    {
    }
}
