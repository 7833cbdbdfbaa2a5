/*
 * Cleans and validates a loaded price data set held as parallel Time, Open, High, Low, Close and
 * Volume arrays indexed by bar. FillInDataGaps edits the given set in place. CutOffSatSunData,
 * CutBadData and DataHorizon return either the same instance unchanged or a new DataSet built from
 * the kept bars; the copy carries over DataId, DataParams and LoadingNote and appends a translated
 * note. CheckData changes nothing and reports problems as text. All user-facing text goes through
 * the translation manager.
 */
using System;
using System.Text;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.HistData
{
    public class DataFiltering : IDataFiltering
    {
        #region Private data

        private readonly ITranslationManager translationManager;

        #endregion

        #region Constructors

        public DataFiltering(ITranslationManager tm)
        {
            if (tm == null)
            {
                throw new ArgumentNullException("tm");
            }
            translationManager = tm;
        }

        #endregion

        #region IDataFiltering Members

        /// <summary>
        /// Makes each bar open at the previous bar's close, then widens High and Low so that Low ≤
        /// Open, Close ≤ High still holds. Bar 0 is left untouched. Example: previous close 1.2000
        /// and a bar with Low 1.2005, Close 1.2020 gets Open 1.2000 and Low 1.2000.
        /// </summary>
        public void FillInDataGaps(IDataSet dataSet)
        {
            int bar;
            for (bar = 1; bar < dataSet.Bars; bar++)
            {
                // Open
                dataSet.Open[bar] = dataSet.Close[bar - 1];

                // High
                if (dataSet.Open[bar] > dataSet.High[bar] || dataSet.Close[bar] > dataSet.High[bar])
                {
                    dataSet.High[bar] = dataSet.Open[bar] > dataSet.Close[bar] ? dataSet.Open[bar] : dataSet.Close[bar];
                }

                // Low
                if (dataSet.Open[bar] < dataSet.Low[bar] || dataSet.Close[bar] < dataSet.Low[bar])
                {
                    dataSet.Low[bar] = dataSet.Open[bar] < dataSet.Close[bar] ? dataSet.Open[bar] : dataSet.Close[bar];
                }
            }

            dataSet.LoadingNote += translationManager.T("General", "Bar gaps filled in.") + Environment.NewLine;
        }

        /// <summary>
        /// Finds where to start the data. A candidate comes from the longest run of flat bars
        /// (|Open − Close| &lt; 0.00001), and any later gap of more than 5 days can move it
        /// forward. Bars before the chosen bar are dropped only if more than MinimumBars remain.
        /// </summary>
        public IDataSet CutBadData(IDataSet dataSet)
        {
            const double tinyNumber = 0.00001;

            int maxBadLength = 0;
            int maxBadStart = 0;
            int badLength = 0;
            int lastBadStart = 0;
            int period = (int)dataSet.Period;
            int bars = dataSet.Bars;
            DataParams dataParams = dataSet.DataParams;
            int minimumBars = dataParams.MinimumBars;
            int bar;
            int cutOffBar;

            for (bar = 0; bar < bars; bar++)
            {
                // Check for bad data
                if (Math.Abs(dataSet.Open[bar] - dataSet.Close[bar]) < tinyNumber)
                {
                    // A flat bar extends the run when the previous bar was also flat, starts a new
                    // run after a bar with a real body, or starts one when no flat bar has been
                    // seen yet; lastBadStart equal to 0 doubles as that "none yet" marker.
                    if (lastBadStart == bar - 1 ||
                        lastBadStart == 0 || badLength == 0)
                    {
                        // badLength counts the current run. maxBadStart records the bar at which
                        // the longest run reached its length, which is the last bar of that run.
                        badLength++;
                        lastBadStart = bar;

                        if (badLength > maxBadLength)
                        {
                            maxBadLength = badLength;
                            maxBadStart = bar;
                        }
                    }
                }
                else
                {
                    // Any bar with a real body ends the current run.
                    badLength = 0;
                }
            }

            // Ignore bad data of length < 10 bars
            if (maxBadLength < 10)
            {
                // Example: flat bars 100..119 give length 20 and start 119, so bar 119 becomes the
                // cut candidate. A run of 9 flat bars is ignored and the scan starts from 1.
                maxBadStart = 0;
            }

            // Check for long data gaps
            cutOffBar = Math.Max(maxBadStart, 1);
            for (bar = cutOffBar; bar < bars; bar++)
            {
                TimeSpan timeSpan = dataSet.Time[bar] - dataSet.Time[bar - 1];
                // TimeSpan.Days counts whole days only. The scan keeps going, so the last gap
                // larger than 5 days wins; periods of 10080 and above are exempt.
                if (timeSpan.Days > 5 && period < 10080)
                {
                    cutOffBar = bar;
                }
            }

            // Cut off data
            if (cutOffBar == 1)
            {
                // A value of 1 comes either from the Math.Max floor or from a gap at bar 1; in
                // both cases nothing is cut.
                cutOffBar = 0;
            }

            // Example: 2000 bars with cutOffBar 500 keeps bars 500..1999 as 1500 bars, if
            // MinimumBars is below 1500. The note reports the 500 removed bars.
            if (cutOffBar != 0 && bars - cutOffBar > minimumBars)
            {
                IDataSet newDataSet = new DataSet(dataSet.Symbol, dataSet.Period, bars - cutOffBar)
                {
                    DataId = dataSet.DataId,
                    DataParams = dataSet.DataParams,
                    LoadingNote = dataSet.LoadingNote
                };

                for (bar = cutOffBar; bar < bars; bar++)
                {
                    Bar newBar = new Bar
                    {
                        Time = dataSet.Time[bar],
                        Open = dataSet.Open[bar],
                        High = dataSet.High[bar],
                        Low = dataSet.Low[bar],
                        Close = dataSet.Close[bar],
                        Volume = dataSet.Volume[bar]
                    };
                    newDataSet.UpdateBar(bar - cutOffBar, newBar);
                }
                newDataSet.LoadingNote += string.Format(translationManager.T("General", "Cut off {0} bad bars.") + Environment.NewLine, cutOffBar);

                return newDataSet;
            }

            return dataSet;
        }

        /// <summary>
        /// Cuts off end and start according user input.
        /// </summary>
        public IDataSet DataHorizon(IDataSet dataSet)
        {
            int minimumBars = dataSet.DataParams.MinimumBars;
            int maximumBars = dataSet.DataParams.IsLongData ? dataSet.DataParams.MaxIntrabarBars : dataSet.DataParams.MaximumBars;
            DateTime startDate = dataSet.DataParams.IsUseStartDate ? dataSet.DataParams.StartDate : DateTime.MinValue;
            DateTime endDate = dataSet.DataParams.IsUseEndDate ? dataSet.DataParams.EndDate : DateTime.MaxValue;

            int bars = dataSet.Bars;
            // If the loaded file contains less data than the minimum needed there is no reason to cut off
            if (bars < minimumBars)
            {
                // Sets that already hold fewer than MinimumBars bars are returned untouched. This
                // also guarantees that the minimum-length window below fits inside the set.
                return dataSet;
            }

            int startBar = 0;
            int endBar = bars - 1;

            // Cut off
            if (dataSet.Time[0] < startDate)
            {
                // Check startBar value
                int bar;
                // startBar becomes the first bar at or after startDate. If no bar reaches it,
                // startBar stays 0.
                for (bar = 0; bar < bars; bar++)
                {
                    if (dataSet.Time[bar] >= startDate)
                    {
                        startBar = bar;
                        break;
                    }
                }
            }
            // Only applies when endDate falls inside the data. endBar becomes the bar just before
            // the first bar at or after endDate.
            if (dataSet.Time[bars - 1] > endDate && dataSet.Time[0] < endDate)
            {
                // Check the right data bar
                int bar;
                for (bar = 0; bar < bars; bar++)
                {
                    if (dataSet.Time[bar] >= endDate)
                    {
                        break;
                    }
                }
                endBar = bar - 1;
            }
            // Keeps the most recent maximumBars bars. Example: 5000 bars, maximum 3000, no dates:
            // endBar 4999, startBar 2000, and the note reports 2000 bars cut.
            if (endBar - startBar > maximumBars - 1)
            {
                startBar = endBar - maximumBars + 1;
            }
            // Widens the window backwards to the minimum. If that goes before bar 0, the first
            // minimumBars bars are taken instead. Example: start 150, end 199, minimum 300 gives
            // start 0, end 299.
            if (endBar - startBar < minimumBars)
            {
                startBar = endBar - minimumBars + 1;
                if (startBar < 0)
                {
                    startBar = 0;
                    endBar = minimumBars - 1;
                }
            }

            //  Return
            if (startBar == 0 && endBar == bars - 1)
            {
                return dataSet;
            }

            int dataLength = endBar - startBar + 1;

            IDataSet newDataSet = CutData(dataSet, startBar, dataLength);
            newDataSet.LoadingNote += string.Format(translationManager.T("General", "Data Horizon cut off {0} bars.") + Environment.NewLine, bars - dataLength);

            return newDataSet;
        }

        /// <summary>
        /// Cuts off all bars with dates less then startBar and greater then startBar + length.
        /// </summary>
        public IDataSet CutData(IDataSet dataSet, int startBar, int length)
        {
            IDataSet newDataSet = null;
            int bar;
            Bar newBar = new Bar();

            newDataSet = new DataSet(dataSet.Symbol, dataSet.Period, length)
            {
                DataId = dataSet.DataId,
                DataParams = dataSet.DataParams,
                LoadingNote = dataSet.LoadingNote,
            };

            for (bar = 0; bar < length; bar++)
            {
                newBar.Time = dataSet.Time[bar + startBar];
                newBar.Open = dataSet.Open[bar + startBar];
                newBar.High = dataSet.High[bar + startBar];
                newBar.Low = dataSet.Low[bar + startBar];
                newBar.Close = dataSet.Close[bar + startBar];
                newBar.Volume = dataSet.Volume[bar + startBar];
                newDataSet.UpdateBar(bar, newBar);
            }

            return newDataSet;
        }

        /// <summary>
        /// Collects one text line per problem found. Time, Low, High, Volume and gap checks start
        /// at bar 1, so bar 0 is checked only for its range. Reported bar numbers are one-based.
        /// </summary>
        public OperationResult<string> CheckData(IDataSet dataSet)
        {
            IDataSet data = dataSet;
            const double tinyNumber = 0.00001;

            var result = new StringBuilder();

            DataParams dataParams = data.DataParams;
            int minimumBars = dataParams.MinimumBars;

            int bars = data.Bars;
            int maxBadLength = 0;
            int maxBadStart = 0;
            int badLength = 0;
            int lastBadStart = 0;

            Func<string, int, string> format = (s, i) => string.Format("{0} of bar {1} at {2:yyyy-MM-dd HH:mm}.", s, i + 1, data.Time[i]);

            for (int bar = 1; bar < data.Bars; bar++)
            {
                // Time must rise strictly and lie between 1940-01-01 and 2060-01-01.
                if (data.Time[bar] <= data.Time[bar - 1] ||
                    data.Time[bar] < new DateTime(1940, 1, 1) ||
                    data.Time[bar] > new DateTime(2060, 1, 1))
                {
                    result.AppendLine(format("Wrong Time", bar));
                }

                if (data.Low[bar] > data.Open[bar] ||
                    data.Low[bar] > data.Close[bar] ||
                    data.Low[bar] < tinyNumber)
                {
                    result.AppendLine(format("Wrong Low", bar));
                }

                if (data.High[bar] < data.Open[bar] ||
                    data.High[bar] < data.Close[bar])
                {
                    result.AppendLine(format("Wrong High", bar));
                }

                // A bar that has a price range but zero volume is reported.
                if (Math.Abs(data.Volume[bar]) < tinyNumber && data.High[bar] - data.Low[bar] > tinyNumber)
                {
                    result.AppendLine(format("Wrong Volume", bar));
                }
            }

            for (int bar = 1; bar < data.Bars; bar++)
            {
                // Example: previous close 1.0600 and open 1.0000 differ by 0.06, which is more
                // than 5% of the open (0.05), so a Big Gap is reported.
                if (Math.Abs(data.Open[bar] - data.Close[bar - 1]) > data.Open[bar] * 0.05)
                {
                    result.AppendLine(format("Big Gap", bar));
                }
            }

            for (int bar = 0; bar < data.Bars; bar++)
            {
                if (Math.Abs(data.High[bar] - data.Low[bar]) > data.Open[bar] * 0.05)
                {
                    result.AppendLine(format("Big Range", bar));
                }
            }

            #region Missing data

            int maxLength = 0;
            int maxStart = 0;
            int length = 0;
            int lastStart = 0;

            for (int bar = 0; bar < bars; bar++)
            {
                // Check for bad data
                if (Math.Abs(data.Open[bar] - data.Close[bar]) < tinyNumber)
                {
                    // Unlike CutBadData there is no badLength == 0 clause, so once the first flat
                    // run ends, later flat bars are not counted. The threshold here is more than
                    // 10 bars, not 10 or more.
                    if (lastStart == bar - 1 || lastStart == 0)
                    {
                        length++;
                        lastStart = bar;

                        if (length > maxLength)
                        {
                            maxLength = length;
                            maxStart = bar;
                        }
                    }
                }
                else
                {
                    length = 0;
                }
            }

            if (maxLength > 10)
            {
                result.AppendLine(string.Format(translationManager.T("General", "Data is defective till bar number:") + " {0} - {1:yyyy-MM-dd HH:mm}", maxStart + 1, data.Time[maxStart]));
            }

            #endregion Missing data

            // Returns early with too few bars, so the day-gap check below is skipped.
            if (data.Bars < minimumBars)
            {
                result.AppendLine(string.Format(translationManager.T("General", "Loaded less than {0} bars."), minimumBars));

                return new OperationResult<string>(null, result.ToString());
            }

            #region Gaps

            // Gaps
            int gap = 0;
            // Defaults to the last bar's time. Otherwise it records the bar after the first
            // largest gap, since ties do not replace it.
            DateTime lastGap = data.Time[bars - 1];

            for (int bar = 1; bar < bars; bar++)
            {
                TimeSpan timeSpan = data.Time[bar] - data.Time[bar - 1];
                int days = timeSpan.Days;

                if (gap < days)
                {
                    gap = days;
                    lastGap = data.Time[bar];
                }
            }
            // Gaps over 5 days are normal for weekly and longer data, so those periods are exempt.
            if (gap > 5 && data.Period < DataPeriod.W1)
            {
                result.AppendLine(string.Format(translationManager.T("Statistics", "Maximum days off") + ": {0} - {1:yyyy-MM-dd HH:mm}.", gap, lastGap));
            }

            #endregion Gaps

            // Any collected line is returned through the two-argument result instead of the
            // success message.
            if (result.Length != 0)
            {
                return new OperationResult<string>(null, result.ToString());
            }

            return new OperationResult<string>(translationManager.T("General", "Data check completed."));
        }

        /// <summary>
        /// Counts weekend bars first, so the new set can be allocated at its exact size, then
        /// copies the rest in order. Example: 1000 bars with 40 weekend bars become 960. With no
        /// weekend bars the same instance is returned.
        /// </summary>
        public IDataSet CutOffSatSunData(IDataSet dataSet)
        {
            IDataSet data = dataSet;

            int bars = data.Bars;
            int satSunBars = 0;

            // Counting of wrong bars
            for (int bar = 0; bar < bars; bar++)
            {
                if (IsSatOrSun(data.Time[bar]))
                {
                    satSunBars++;
                }
            }

            if (satSunBars == 0)
            {
                return data;
            }

            // Cut off
            int newBars = bars - satSunBars;
            IDataSet newDataSet = new DataSet(data.Symbol, data.Period, newBars)
            {
                DataId = data.DataId,
                DataParams = data.DataParams,
                LoadingNote = data.LoadingNote,
            };

            int newBar = 0;
            for (int bar = 0; bar < bars; bar++)
            {
                if (!IsSatOrSun(data.Time[bar]))
                {
                    Bar bar0 = new Bar
                    {
                        Time = data.Time[bar],
                        Open = data.Open[bar],
                        High = data.High[bar],
                        Low = data.Low[bar],
                        Close = data.Close[bar],
                        Volume = data.Volume[bar]
                    };
                    newDataSet.UpdateBar(newBar, bar0);
                    newBar++;
                }
            }
            newDataSet.LoadingNote += string.Format(translationManager.T("Statistics", "Cut off Sat / Sun data") + ": {0}" + Environment.NewLine, satSunBars);

            return newDataSet;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Uses the stored timestamp's DayOfWeek as it is, with no time-zone conversion.
        /// </summary>
        private bool IsSatOrSun(DateTime dateTime)
        {
            return
                dateTime.DayOfWeek == DayOfWeek.Sunday ||
                dateTime.DayOfWeek == DayOfWeek.Saturday;
        }

        #endregion
    }
}
