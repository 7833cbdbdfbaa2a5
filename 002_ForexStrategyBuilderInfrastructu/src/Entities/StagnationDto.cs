namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StagnationDto
    {
    }
}
