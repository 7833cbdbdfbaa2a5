/*
 * Parses a text of bars for a period and exposes the parsed bars and a loading note.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IDataParser
    {
        List<Bar> Bar { get; }
        int Parse(string dataString, int period);
        string LoadingNote { get; }
    }
}
