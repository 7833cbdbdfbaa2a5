/*
 * Names tick kinds; Open is the first member, so an unset value reads as Open.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    public enum TickType
    {
        Open,
        OpenClose,
        Regular,
        Close,
        AfterClose
    }
}
