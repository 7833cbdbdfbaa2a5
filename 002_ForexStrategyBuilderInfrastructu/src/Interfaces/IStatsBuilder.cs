/*
 * Builds InfoRecord rows of input parameters for a named strategy, optionally with a given data
 * set, and returns file statistics for a named strategy.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IStatsBuilder
    {
        InfoRecord[] GetInputParameters(string strategyName);
        InfoRecord[] GetInputParameters(string strategyName, IDataSet dataSet);
        StrategyFileStats GetStrategyFileStats(string strategyName);
    }
}
