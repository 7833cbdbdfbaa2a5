namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class DataParams
    {
    }
}
