using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Keeps the markets of the Multi Markets tool for each strategy data id and persists them
    /// as one JSON file under the system path. Ids are stored in their "Source;Symbol;Period"
    /// form.
    /// </summary>
    public class MultiMarketsHolder : IMultiMarketsHolder
    {
        private const string MarketsFileName = "MultiMarkets.json";
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private readonly object lockMarkets = new object();
        private Dictionary<string, List<string>> markets = new Dictionary<string, List<string>>();

        public MultiMarketsHolder(IDirStructure dirStructure, IIoHelper ioHelper, ILogger logger)
        {
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (logger == null) throw new ArgumentNullException("logger");

            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.logger = logger;
        }

        /// <summary>
        /// A missing or unreadable file leaves no markets; a read failure is logged only.
        /// </summary>
        public void LoadMarkets()
        {
            var loaded = new Dictionary<string, List<string>>();
            string path = Path.Combine(dirStructure.PathSystem, MarketsFileName);
            try
            {
                if (ioHelper.FileExists(path))
                    loaded = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(ioHelper.ReadTextFile(path)) ?? loaded;
            }
            catch (Exception ex)
            {
                logger.LogError("Loading Multi Markets: {0}", ex.Message);
            }

            lock (lockMarkets)
                markets = loaded;
        }

        public void SaveMarkets()
        {
            string path = Path.Combine(dirStructure.PathSystem, MarketsFileName);
            try
            {
                string text;
                lock (lockMarkets)
                    text = JsonConvert.SerializeObject(markets, Formatting.Indented);
                ioHelper.WriteTextFile(path, text);
            }
            catch (Exception ex)
            {
                logger.LogError("Saving Multi Markets: {0}", ex.Message);
            }
        }

        /// <summary>
        /// An id with no stored markets gives an empty sequence.
        /// </summary>
        public IEnumerable<DataId> GetMarkets(DataId baseDataId)
        {
            lock (lockMarkets)
            {
                List<string> list;
                return markets.TryGetValue(baseDataId.ToString(), out list)
                    ? list.Select(id => new DataId(id)).ToList()
                    : new List<DataId>();
            }
        }

        /// <summary>
        /// Replaces the markets stored for the id.
        /// </summary>
        public void SetMarkets(DataId baseDataId, IEnumerable<DataId> dataIds)
        {
            List<string> list = dataIds.Select(id => id.ToString()).ToList();
            lock (lockMarkets)
                markets[baseDataId.ToString()] = list;
        }
    }
}
