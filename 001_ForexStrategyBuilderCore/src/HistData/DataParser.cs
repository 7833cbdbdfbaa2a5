using System;
using System.Collections.Generic;
using System.Globalization;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Core.HistData
{
    /// <summary>
    /// Reads the bar files that the importers and the data download write: one bar a line with
    /// date, time, open, high, low, close and volume, tab-separated. A comma or semicolon also
    /// separates fields, a decimal comma is read as a point, and date and time may stand in one
    /// field.
    /// </summary>
    public class DataParser : IDataParser
    {
        private static readonly string[] TimeFormats =
        {
            "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy.MM.dd HH:mm", "yyyy.MM.dd HH:mm:ss",
            "yyyy/MM/dd HH:mm", "yyyy/MM/dd HH:mm:ss"
        };

        public DataParser()
        {
            Bar = new List<Bar>();
            LoadingNote = string.Empty;
        }

        public List<Bar> Bar { get; private set; }
        public string LoadingNote { get; private set; }

        /// <summary>
        /// Lines that cannot be read, headers among them, and bars not later than the bar before
        /// are skipped and counted in the loading note.
        /// </summary>
        public int Parse(string dataString, int period)
        {
            Bar.Clear();
            int skipped = 0;
            string[] lines = dataString.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            char separator = lines.Length > 0 && lines[lines.Length - 1].Contains("\t")
                ? '\t'
                : lines.Length > 0 && lines[lines.Length - 1].Contains(";") ? ';' : ',';
            foreach (string line in lines)
            {
                Bar bar;
                if (TryParseBar(line.Split(separator), separator != ',', out bar) &&
                    (Bar.Count == 0 || bar.Time > Bar[Bar.Count - 1].Time))
                    Bar.Add(bar);
                else
                    skipped++;
            }

            if (skipped > 0)
                LoadingNote = string.Format("Skipped lines: {0}", skipped) + Environment.NewLine;

            return Bar.Count;
        }

        private static bool TryParseBar(string[] fields, bool isDecimalComma, out Bar bar)
        {
            bar = new Bar();
            if (fields.Length < 6)
                return false;

            // Date and time stand in two fields when seven or more are given.
            int first = fields.Length >= 7 ? 2 : 1;
            string timeText = first == 2 ? fields[0].Trim() + " " + fields[1].Trim() : fields[0].Trim();
            DateTime time;
            if (!DateTime.TryParseExact(timeText, TimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return false;

            var prices = new double[5];
            for (int i = 0; i < 5; i++)
            {
                string text = fields[first + i].Trim();
                if (isDecimalComma)
                    text = text.Replace(',', '.');
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out prices[i]))
                    return false;
            }

            bar.Time = time;
            bar.Open = prices[0];
            bar.High = prices[1];
            bar.Low = prices[2];
            bar.Close = prices[3];
            bar.Volume = (int) prices[4];
            return true;
        }
    }
}
