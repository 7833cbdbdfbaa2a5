/*
 * Declares storage for a strategy repository index: an XmlDocument is loaded or saved whole and
 * parsed into a list of StrategyRepoRecord entries.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using System.Collections.Generic;
using System.Xml;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IStrategyRepoManager
    {
        List<StrategyRepoRecord> ParseIndex(XmlDocument doc);

        void SaveXmlIndex(XmlDocument xmlContent);
        XmlDocument LoadXmlIndex();
    }
}
