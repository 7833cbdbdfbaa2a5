/*
 * Names the icon kinds for journal entries, covering messages, connection, trading start and stop,
 * orders, positions, bars and symbols, with Custom as the last member.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    public enum JournalIcons
    {
        Information,
        System,
        Warning,
        Error,
        Connected,
        Currency,
        Blocked,
        Internet,
        StartTrading,
        StopTrading,
        OrderBuy,
        OrderSell,
        OrderClose,
        Recalculate,
        BarOpen,
        BarClose,
        PosBuy,
        PosSell,
        PosSquare,
        Disconnected,
        Symbol,
        Custom
    }
}
