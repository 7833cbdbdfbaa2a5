/*
 * Declares expert advisor export and import: GetExpertAdvisor4 and GetExpertAdvisor5 return a
 * strategy's expert advisor as a string, and ImportExpertAdvisor turns a path back into a
 * strategy.
 */
using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IEaManager
    {
        bool ExportEa(IStrategy strategy);
        string FindTerminals();
        string GetExpertAdvisor4(IStrategy strategy);
        string GetExpertAdvisor5(IStrategy strategy);
        IEnumerable<string> PrepareExportPathList(string pathText);
        IStrategy ImportExpertAdvisor(string eaPath);
    }
}
