namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class DataId
    {
    }
}
