/*
 * Builds a read-only market summary of a data set. The constructor reads each bar once, tracking
 * the price extremes and the sums and maximums of the bar ranges and gaps, then turns the sums
 * into averages and the market change. GetInfoRecords only formats the stored values for display,
 * so the statistics reflect the data set as it was when DataStats was created. The constructor
 * needs Properties to be set and at least one bar, since it reads Time[0], Open[0] and the last
 * bar directly.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Market statistics of a data set, worked out once when created. Gaps and ranges are in
    /// points of the data set's instrument.
    /// </summary>
    public class DataStats
    {
        private readonly string symbol;
        private readonly string period;
        private readonly int digits;
        private readonly int bars;
        private readonly DateTime beginning;
        private readonly DateTime end;
        private readonly double minPrice;
        private readonly double maxPrice;
        private readonly double averageGap;
        private readonly double maxGap;
        private readonly double averageHighLow;
        private readonly double maxHighLow;
        private readonly double averageCloseOpen;
        private readonly double maxCloseOpen;
        private readonly double change;

        /// <summary> Calculates the statistics of a data set that has at least one bar </summary>
        public DataStats(IDataSet dataSet)
        {
            double point = dataSet.Properties.Point;
            symbol = dataSet.Symbol;
            period = dataSet.Period.ToString();
            digits = dataSet.Properties.Digits;
            bars = dataSet.Bars;
            beginning = dataSet.Time[0];
            end = dataSet.Time[bars - 1];
            // The extremes start at the opposite ends of the double range, so the first bar's Low
            // and High replace them. The range and gap maximums start at the field default of 0
            // instead, which works because those values are absolute distances.
            minPrice = double.MaxValue;
            maxPrice = double.MinValue;

            double sumGap = 0;
            double sumHighLow = 0;
            double sumCloseOpen = 0;
            for (int bar = 0; bar < bars; bar++)
            {
                minPrice = Math.Min(minPrice, dataSet.Low[bar]);
                maxPrice = Math.Max(maxPrice, dataSet.High[bar]);

                // Dividing by the point size gives points. For example, with point 0.0001, high
                // 1.3050 and low 1.3020 give 30 points.
                double highLow = (dataSet.High[bar] - dataSet.Low[bar])/point;
                sumHighLow += highLow;
                maxHighLow = Math.Max(maxHighLow, highLow);

                double closeOpen = Math.Abs(dataSet.Close[bar] - dataSet.Open[bar])/point;
                sumCloseOpen += closeOpen;
                maxCloseOpen = Math.Max(maxCloseOpen, closeOpen);

                // The first bar has no previous close, so it adds nothing to the gap sums.
                if (bar == 0)
                    continue;
                // A gap is the distance between a bar's open and the previous close.
                double gap = Math.Abs(dataSet.Open[bar] - dataSet.Close[bar - 1])/point;
                sumGap += gap;
                maxGap = Math.Max(maxGap, gap);
            }

            // There are bars - 1 gaps. A single bar gives an average gap of 0 instead of dividing
            // by zero.
            averageGap = bars > 1 ? sumGap/(bars - 1) : 0;
            averageHighLow = sumHighLow/bars;
            averageCloseOpen = sumCloseOpen/bars;
            // This is the percent change from the first open to the last close. For example, open
            // 1.2000 and close 1.2120 give 1.00.
            change = (dataSet.Close[bars - 1] - dataSet.Open[0])/dataSet.Open[0]*100;
        }

        /// <summary> The statistics as translated info records </summary>
        public InfoRecord[] GetInfoRecords(ITranslationManager translationManager)
        {
            Func<string, string> t = phrase => translationManager.T("Statistics", phrase);
            string points = " " + t("points");
            // Prices use the instrument's digits. For example, digits 5 gives "F5", and 1.3 is
            // printed as 1.30000.
            string priceFormat = "F" + digits;
            // The records are listed in display order. Length in days counts only the whole days
            // between the first and last bar times.
            var records = new List<InfoRecord>
            {
                new InfoRecord {Name = t("Symbol"), Value = symbol},
                new InfoRecord {Name = t("Period"), Value = period},
                new InfoRecord {Name = t("Number of bars"), Value = bars.ToString()},
                new InfoRecord {Name = t("Date of beginning"), Value = beginning.ToString("yyyy-MM-dd HH:mm")},
                new InfoRecord {Name = t("Date of end"), Value = end.ToString("yyyy-MM-dd HH:mm")},
                new InfoRecord {Name = t("Length in days"), Value = (end - beginning).Days.ToString()},
                new InfoRecord {Name = t("Market change"), Value = change.ToString("F2") + " %"},
                new InfoRecord {Name = t("Minimum price"), Value = minPrice.ToString(priceFormat)},
                new InfoRecord {Name = t("Maximum price"), Value = maxPrice.ToString(priceFormat)},
                new InfoRecord {Name = t("Average gap"), Value = averageGap.ToString("F2") + points},
                new InfoRecord {Name = t("Maximum gap"), Value = maxGap.ToString("F2") + points},
                new InfoRecord {Name = t("Average High-Low"), Value = averageHighLow.ToString("F2") + points},
                new InfoRecord {Name = t("Maximum High-Low"), Value = maxHighLow.ToString("F2") + points},
                new InfoRecord {Name = t("Average Close-Open"), Value = averageCloseOpen.ToString("F2") + points},
                new InfoRecord {Name = t("Maximum Close-Open"), Value = maxCloseOpen.ToString("F2") + points}
            };
            return records.ToArray();
        }
    }
}
