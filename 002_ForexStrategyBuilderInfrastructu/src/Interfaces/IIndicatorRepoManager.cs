/*
 * Declares parsing of an XML index into IndicatorRepoRecord entries, loading and saving that
 * index, and compiling indicator source code. CompileIndicator hands back an IIndicator and
 * reports problems through its out string.
 */
using System.Collections.Generic;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorRepoManager
    {
        List<IndicatorRepoRecord> ParseIndex(XmlDocument doc);

        void SaveXmlIndex(XmlDocument xmlContent);

        XmlDocument LoadXmlIndex();

        IIndicator CompileIndicator(string sourceCode, string name, out string errorMessages);
    }
}
