/*
 * Contract for downloading data sets for several symbols from a data source, which reports state,
 * progress and messages through properties and events.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataFeedManager
    {
        DataFeedSettings Settings { get; set; }
        bool IsRunning { get; }
        int Progress { get; }
        string OutputLog { get; }

        /// <summary>
        /// One call takes every symbol together with a single data source and a single path.
        /// </summary>
        void DownloadDataSets(string[] symbols, IDataSource dataSource, string path);
        void SaveSettings();

        event System.EventHandler<TextMessageEventArgs> MessageShown;
        event System.EventHandler<System.EventArgs> ImportFinished;
        event System.EventHandler<ProgressNumberEventArgs> ProgressChanged;
    }
}
