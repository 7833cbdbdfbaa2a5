namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class ValidationResponce
    {
    }
}
