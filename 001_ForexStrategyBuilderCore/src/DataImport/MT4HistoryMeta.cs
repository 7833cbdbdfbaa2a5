/*
 * Holds one history file's source path and output directory, plus the symbol, period and output
 * path that the importer fills in after reading the file header.
 */
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Core.DataImport
{
    public class MT4HistoryMeta
    {
        public MT4HistoryMeta(string filePath, string targetDir)
        {
            FilePath = filePath;
            TargetDir = targetDir;
        }

        public DataPeriod Period { get; set; }
        public string FilePath { get; private set; }
        public string FileTargetPath { get; set; }
        public string TargetDir { get; private set; }
        public string Symbol { get; set; }
    }
}
