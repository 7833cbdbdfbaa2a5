using System.Xml;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IStrategyParser
    {
        /// <summary>
        /// Reads a strategy file back. Throws when the file names an unknown indicator or lacks a
        /// required node.
        /// </summary>
        IStrategy ParseStrategy(XmlDocument xmlDocStrategy);
    }
}
