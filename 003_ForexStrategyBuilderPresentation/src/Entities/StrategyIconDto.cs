/*
 * Holds a strategy's name, path, tooltip, net balance and integer balance and equity series;
 * nothing is validated or computed.
 */
namespace ForexStrategyBuilder.Presentation.Entities
{
    public class StrategyIconDto
    {
        public int[] BalanceData { get; set; }
        public int[] EquityData { get; set; }
        public int NetBalance { get; set; }
        public string StrategyName { get; set; }
        public string StrategyPath { get; set; }
        public string ToolTip { get; set; }
    }
}
