namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class BalanceChartDto
    {
    }
}
