/*
 * Runs a test for a named strategy under settable MonteCarloSettings and returns a BacktestObject.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IMonteCarloService
    {
        BacktestObject CalculateTest(string strategyName);
        MonteCarloSettings Settings { get; set; }
    }
}
