namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class AdditionalStatsPanelDto
    {
    }
}
