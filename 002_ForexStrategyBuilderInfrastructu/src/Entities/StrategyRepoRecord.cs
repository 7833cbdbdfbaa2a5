namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StrategyRepoRecord
    {
    }
}
