namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class CustomSortingSettings
    {
    }
}
