using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using MetaTraderTerminal;

namespace ForexStrategyBuilder.Core.Trader
{
    /// <summary>
    /// Hands every trader connection the bridge to the one MT4 terminal.
    /// </summary>
    public class BridgeFactory : IBridgeFactory
    {
        private IBridge terminal;

        public IBridge GetMT4Bridge()
        {
            return terminal ?? (terminal = new Terminal());
        }
    }
}
