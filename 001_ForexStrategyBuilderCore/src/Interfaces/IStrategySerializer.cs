using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IStrategySerializer
    {
        /// <summary>
        /// The strategy file. fileStats may be null, and then the file has no statistics.
        /// </summary>
        XmlDocument SerializeStrategy(IStrategy strategy, StrategyFileStats fileStats);
    }
}
