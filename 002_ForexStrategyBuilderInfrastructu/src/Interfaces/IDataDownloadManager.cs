/*
 * Declares a data download job: DownloadDataSets takes symbols, a data source and a local path.
 * IsRunning, Progress and OutputLog expose the job's state, and three events report messages,
 * completion and progress.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataDownloadManager
    {
        /// <summary>
        /// The settings are settable. SaveSettings is a separate call from assigning them.
        /// </summary>
        DataFeedSettings Settings { get; set; }
        bool IsRunning { get; }
        int Progress { get; }
        string OutputLog { get; }
        void DownloadDataSets(string[] symbols, IDataSource dataSource, string localPath);
        void SaveSettings();
        event EventHandler<TextMessageEventArgs> MessageShown;
        event EventHandler<EventArgs> ImportFinished;
        event EventHandler<ProgressNumberEventArgs> ProgressChanged;
    }
}
