using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using MetaTraderTerminal;

namespace ForexStrategyBuilder.Core.Trader
{
    /// <summary>
    /// Hands each trader connection its own bridge to the MT4 terminal.
    /// </summary>
    public class BridgeFactory : IBridgeFactory
    {
        public IBridge GetMT4Bridge()
        {
            return new Terminal();
        }
    }
}
