namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class CollectionDto
    {
    }
}
