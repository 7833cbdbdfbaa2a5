namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class GeneratorOptions
    {
    }
}
