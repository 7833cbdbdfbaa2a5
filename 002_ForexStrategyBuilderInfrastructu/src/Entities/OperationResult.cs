namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class OperationResult<T>
    {
    }
}
