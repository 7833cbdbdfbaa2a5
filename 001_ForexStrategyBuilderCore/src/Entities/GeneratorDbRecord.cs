namespace ForexStrategyBuilder.Core.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure.Enums;

    /// <summary>
    /// The generator statistics of one data set: for each slot type, how many collected
    /// strategies used each indicator.
    /// </summary>
    public class GeneratorDbRecord
    {
        public GeneratorDbRecord()
        {
            DbRecord = new Dictionary<SlotTypes, Dictionary<string, int>>
            {
                { SlotTypes.Open, new Dictionary<string, int>() },
                { SlotTypes.OpenFilter, new Dictionary<string, int>() },
                { SlotTypes.Close, new Dictionary<string, int>() },
                { SlotTypes.CloseFilter, new Dictionary<string, int>() }
            };
        }

        /// <summary>
        ///     Gets or sets the indicator counts by slot type
        /// </summary>
        public Dictionary<SlotTypes, Dictionary<string, int>> DbRecord { get; set; }

        /// <summary>
        /// Gets the indicator counts of the slot type; the stored dictionary itself, not a copy.
        /// </summary>
        public Dictionary<string, int> GetData(SlotTypes slotType)
        {
            return DbRecord[slotType];
        }

        /// <summary>
        /// Adds the count to the indicator's count of the slot type.
        /// </summary>
        public void AddData(SlotTypes slotType, string indicatorName, int count)
        {
            Dictionary<string, int> data = DbRecord[slotType];
            int value;
            data.TryGetValue(indicatorName, out value);
            data[indicatorName] = value + count;
        }

        /// <summary>
        /// Scales the counts of each slot type down so that the highest one is maxRate; slot
        /// types whose counts are all within maxRate stay as they are.
        /// </summary>
        public void Normalize(int maxRate)
        {
            foreach (Dictionary<string, int> data in DbRecord.Values)
            {
                int max = data.Count == 0 ? 0 : data.Values.Max();
                if (max <= maxRate)
                    continue;

                foreach (string indicatorName in data.Keys.ToList())
                    data[indicatorName] = (int) Math.Round((double) data[indicatorName] * maxRate / max);
            }
        }
    }
}
