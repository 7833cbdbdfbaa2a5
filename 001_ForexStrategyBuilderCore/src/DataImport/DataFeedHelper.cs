/*
 * Turns compact integer-coded bars into strategy data: times are whole minutes counted from 1
 * January 2000, and prices are integers that the digit count turns into decimals.
 * DeserializeLightBars reads such bars from a binary stream, GenerateLtfBars merges them into bars
 * of a longer period, and ConvertTimeZone shifts their times from UTC to a named zone.
 * GetDataSetFromLightBars then builds a DataSet from them and attaches the symbol's instrument
 * properties. The private helpers share the minute epoch and price scaling, so encoding and
 * decoding must change together.
 */
namespace ForexStrategyBuilder.Core.DataImport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using ForexStrategyBuilder.Core.Entities;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Interfaces;

    public class DataFeedHelper : IDataFeedHelper
    {
        /// <summary>
        /// Walks the input in order and merges each bar into a bucket whose start is its time
        /// floored to a multiple of period, carrying the first open, the last close, the extreme
        /// high and low, and the summed volume.
        /// </summary>
        public LightBar[] GenerateLtfBars(IEnumerable<LightBar> initialLightBars, int period)
        {
            var bars = new List<LightBar>();
            // Starts with zero volume so the first input always opens a new bucket below.
            var bar = new LightBar();

            foreach (var initBar in initialLightBars)
            {
                // With period 60, times 125 and 170 both floor to 120 and share a bucket, while
                // 185 floors to 180 and closes it.
                var time = initBar.Time - initBar.Time % period;

                if (time > bar.Time && bar.Volume > 0.0)
                {
                    bars.Add(bar);
                    // Zero volume marks the bucket as closed, so the next check starts a fresh
                    // one.
                    bar.Volume = 0;
                }

                // Volume is a float, so emptiness is tested against a small tolerance rather than
                // exact zero.
                if (Math.Abs(bar.Volume) < 0.001)
                {
                    // The high and low start at the opposite extremes, so the first merged bar
                    // sets both.
                    bar = new LightBar
                              {
                                  Time = time,
                                  Open = initBar.Open,
                                  High = int.MinValue,
                                  Low = int.MaxValue
                              };
                }

                if (bar.High < initBar.High)
                {
                    bar.High = initBar.High;
                }

                if (bar.Low > initBar.Low)
                {
                    bar.Low = initBar.Low;
                }

                bar.Close = initBar.Close;
                bar.Volume += initBar.Volume;
            }

            // The last bucket is never closed inside the loop, so it is added here if it holds
            // volume.
            if (bar.Volume > 0.0)
            {
                bars.Add(bar);
            }

            return bars.ToArray();
        }

        /// <summary>
        /// Deserializes the light bars from stream.
        /// </summary>
        public IEnumerable<LightBar> DeserializeLightBars(Stream stream)
        {
            // Reading starts at offset zero whatever the stream's position. The layout is an Int32
            // count, then per bar five Int32 values and one Single, 24 bytes each.
            stream.Seek(0, SeekOrigin.Begin);
            var reader = new BinaryReader(stream);
            int count = reader.ReadInt32();
            var lightBars = new LightBar[count];

            for (int i = 0; i < count; i++)
            {
                lightBars[i] = new LightBar
                                   {
                                       Time = reader.ReadInt32(),
                                       Open = reader.ReadInt32(),
                                       High = reader.ReadInt32(),
                                       Low = reader.ReadInt32(),
                                       Close = reader.ReadInt32(),
                                       Volume = reader.ReadSingle()
                                   };
            }

            return lightBars;
        }

        public IDataSet GetDataSetFromLightBars(IDataSource dataSource, DataId dataId, LightBar[] lightBars)
        {
            int digits = dataSource.InstrumentProperties[dataId.Symbol].Digits;
            var dataSet = GetDataSet(dataId, digits, lightBars);
            dataSet.Properties = (IInstrumentProperties)dataSource.InstrumentProperties[dataId.Symbol].GetClone();
            dataSet.DataId = dataId;
            return dataSet;
        }

        /// <summary>
        /// Converts LightBars TimeZone.
        /// </summary>
        public LightBar[] ConvertTimeZone(LightBar[] lightBars, string timeZoneId)
        {
            // First throws if no system zone has this Id.
            TimeZoneInfo timeZoneInfo = TimeZoneInfo.GetSystemTimeZones().First(timeZoneInfo_ => timeZoneInfo_.Id == timeZoneId);
            var convertedLightBars = new LightBar[lightBars.Length];
            lightBars.CopyTo(convertedLightBars, 0);

            for (int index = 0; index < lightBars.Length; index++)
            {
                // The stored minutes are read as UTC, moved into the target zone and encoded back
                // to minutes.
                var utcDateTime = DateAndTimeConvert(lightBars[index].Time);
                var sourceDateTime = TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, timeZoneInfo);
                convertedLightBars[index].Time = DateTimeToTime(sourceDateTime);
            }

            return convertedLightBars;
        }

        private DataSet GetDataSet(DataId dataId, int digits, LightBar[] lightBars)
        {
            int count = lightBars.Length;
            var dataSet = new DataSet(dataId.Symbol, dataId.Period, count);
            for (int index = 0; index < count; index++)
            {
                dataSet.UpdateBar(index, GetBar(lightBars[index], digits));
            }

            return dataSet;
        }

        private Bar GetBar(LightBar lightBar, int digits)
        {
            // Volume is cast to int, which drops the fraction, so 12.7 becomes 12.
            return new Bar
                       {
                           Time = DateAndTimeConvert(lightBar.Time),
                           Open = DoublePrecision(lightBar.Open, digits),
                           High = DoublePrecision(lightBar.High, digits),
                           Low = DoublePrecision(lightBar.Low, digits),
                           Close = DoublePrecision(lightBar.Close, digits),
                           Volume = (int)lightBar.Volume
                       };
        }

        private int DateTimeToTime(DateTime dateTime)
        {
            var timeSpan = dateTime - new DateTime(2000, 1, 1);
            // Seconds are truncated, keeping only whole minutes.
            return (int)timeSpan.TotalMinutes;
        }

        private DateTime DateAndTimeConvert(int minutes)
        {
            return new DateTime(2000, 1, 1).AddMinutes(minutes);
        }

        private double DoublePrecision(int price, int digits)
        {
            // Four- and five-digit prices are scaled by 100000, so 123456 gives 1.23456. Any other
            // digit count is scaled by 1000, so 123456 gives 123.456.
            if (digits == 5 || digits == 4)
            {
                return price / 100000.0;
            }

            return price / 1000.0;
        }
    }
}
