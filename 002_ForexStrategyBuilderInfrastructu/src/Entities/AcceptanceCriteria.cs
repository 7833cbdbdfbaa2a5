namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class AcceptanceCriteria
    {
    }
}
