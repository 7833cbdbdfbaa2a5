/*
 * Names order operations; IDataMarket.AddBarStats takes one to record a bar's activity.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    public enum OperationType
    {
        Buy,
        Sell,
        Close,
        Modify
    }
}
