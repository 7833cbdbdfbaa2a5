/*
 * Operations that carry light bars from a stream through time zone conversion and regeneration at
 * a given period, and then into an IDataSet for a data source and DataId.
 */
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System.Collections.Generic;
using System.IO;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IDataFeedHelper
    {
        IEnumerable<LightBar> DeserializeLightBars(Stream stream);
        LightBar[] ConvertTimeZone(LightBar[] lightBars, string timeZoneId);
        LightBar[] GenerateLtfBars(IEnumerable<LightBar> initialLightBars, int period);
        IDataSet GetDataSetFromLightBars(IDataSource dataSource, DataId dataId, LightBar[] lightBars);
    }
}
