/*
 * Declares parsing of an instruments XmlDocument into a Dictionary of InstrumentProperties keyed
 * by string.
 */
using System.Collections.Generic;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IImportInstrumentXml
    {
        Dictionary<string, InstrumentProperties> ParseInstruments(XmlDocument xmlInstruments);
    }
}
