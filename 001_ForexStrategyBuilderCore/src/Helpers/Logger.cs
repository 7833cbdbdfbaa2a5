/*
 * Each Log... call formats its message, stamps it with local time, appends it to the in-memory
 * list under a lock and then notifies RecordLogged subscribers on the calling thread. Records are
 * never removed, so the list grows for the life of the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// The program's log: keeps every record and tells the subscribers of each new one.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly List<LoggerRecord> records = new List<LoggerRecord>();

        public event EventHandler<LoggerEventArgs> RecordLogged;

        public void LogError(string messageFormat = "", params object[] args)
        {
            Log(LoggerTags.Error, messageFormat, args);
        }

        public void LogInfo(string messageFormat = "", params object[] args)
        {
            Log(LoggerTags.Information, messageFormat, args);
        }

        public void LogWarning(string messageFormat = "", params object[] args)
        {
            Log(LoggerTags.Warning, messageFormat, args);
        }

        /// <summary>
        /// The records of one tag; LoggerTags.None gives them all.
        /// </summary>
        public List<LoggerRecord> GetLog(LoggerTags tag)
        {
            // Returns a new list built under the lock, so callers can enumerate it while other
            // threads keep logging.
            lock (records)
                return records.Where(record => tag == LoggerTags.None || record.Tag == tag).ToList();
        }

        private void Log(LoggerTags tag, string messageFormat, object[] args)
        {
            var record = new LoggerRecord
            {
                Time = DateTime.Now,
                Tag = tag,
                Message = args == null || args.Length == 0 ? messageFormat : string.Format(messageFormat, args)
            };

            lock (records)
                records.Add(record);

            // The event is raised outside the lock, so a slow handler does not hold up logging on
            // other threads.
            EventHandler<LoggerEventArgs> handler = RecordLogged;
            if (handler != null)
                handler(this, new LoggerEventArgs(record));
        }
    }
}
