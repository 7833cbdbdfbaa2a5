/*
 * Supplies the IBridge that trader code uses to reach the terminal.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    public interface IBridgeFactory
    {
        IBridge GetMT4Bridge();
    }
}
