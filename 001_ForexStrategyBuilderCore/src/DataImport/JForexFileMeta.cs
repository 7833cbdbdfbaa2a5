using System.IO;

namespace ForexStrategyBuilder.Core.DataImport
{
    /// <summary>
    /// Describes one JForex export file, read from its name: "EURUSD_Candlestick_1_Hour_BID_...csv"
    /// holds bars of 60 minutes, "EURUSD_Ticks_...csv" holds ticks (period 0). Bars go to
    /// "EURUSD60.csv" and ticks to "EURUSD0.bin" in the target directory.
    /// </summary>
    public class JForexFileMeta
    {
        public JForexFileMeta(string filePath, string targetDir)
        {
            FilePath = filePath;
            string[] parts = Path.GetFileNameWithoutExtension(filePath).Split('_');
            if (parts.Length < 2)
                return;

            Symbol = parts[0].Replace("/", string.Empty);
            if (parts[1] == "Ticks")
            {
                Period = 0;
                IsCorrect = true;
                FileTargetPath = Path.Combine(targetDir, Symbol + "0.bin");
                return;
            }

            int count;
            if (parts[1] != "Candlestick" || parts.Length < 4 || !int.TryParse(parts[2], out count))
                return;

            Period = count*UnitMinutes(parts[3]);
            IsCorrect = Period > 0;
            FileTargetPath = Path.Combine(targetDir, Symbol + Period + ".csv");
        }

        public string FilePath { get; private set; }
        public string FileTargetPath { get; private set; }
        public string Symbol { get; private set; }
        /// <summary> Minutes of a bar, 0 for ticks </summary>
        public int Period { get; private set; }
        public bool IsCorrect { get; private set; }

        private static int UnitMinutes(string unit)
        {
            string u = unit.ToLowerInvariant();
            if (u.StartsWith("m"))
                return u.StartsWith("mo") ? 43200 : 1;
            if (u.StartsWith("h"))
                return 60;
            if (u.StartsWith("d"))
                return 1440;
            return u.StartsWith("w") ? 10080 : 0;
        }
    }
}
