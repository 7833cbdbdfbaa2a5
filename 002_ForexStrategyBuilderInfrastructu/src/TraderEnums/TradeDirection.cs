/*
 * Names trade directions; None is the first member, so an unset value reads as None.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    public enum TradeDirection
    {
        None,
        Long,
        Short,
        Both
    }
}
