namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class Order
    {
    }
}
