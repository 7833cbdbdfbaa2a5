namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class OptimizerParam
    {
    }
}
