/*
 * Routes two message streams into a rolling Serilog text file: records raised by the logger's
 * RecordLogged event and journal records posted through the event aggregator. InitLogger builds
 * the Serilog logger for the given directory and only then subscribes both handlers. FinishLogger
 * unsubscribes them before disposing it, and it needs a prior InitLogger because serilogLogger is
 * otherwise null. Each handler maps the record's severity to a Serilog level, and every method
 * passes its local state to ExceptionManager on failure and then rethrows.
 */
using ForexStrategyBuilder.Infrastructure;
using System.IO;
using Serilog;
using Serilog.Events;

using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEvents;

namespace ForexStrategyBuilder.Core.Helpers
{
  /// <summary>
  /// Writes the journal to a log file.
  /// </summary>
  public class LogWriterWriterHelper : ILogWriterHelper
  {
    readonly IEventAggregator eventAggregator;
    readonly Logger logger;
    /// <summary>
    /// Holds the last Custom journal line written, so that an immediate repeat of it can be
    /// dropped.
    /// </summary>
    string lastCustomLine;
    Serilog.ILogger serilogLogger;

    /// <summary>Initializes a new instance of the LogWriterWriterHelper class</summary>
    public LogWriterWriterHelper(Logger logger, IEventAggregator eventAggregator)
    {
      if (logger == null) throw new System.ArgumentNullException("logger");
      if (eventAggregator == null) throw new System.ArgumentNullException("eventAggregator");

      this.logger = logger;
      this.eventAggregator = eventAggregator;
    }

    /// <summary>Initializes the log file stream.</summary>
    public void InitLogger(string dir)
    {
      string logFile = null;

      try
      {
        // RollingFile replaces {Date} with the current date, giving one file per day.
        logFile = Path.Combine(dir, "Log-{Date}.txt");
        // Verbose lets every level through; files are capped at 1073741824 bytes (1 GiB) and the
        // 31 newest are kept.
        serilogLogger = new LoggerConfiguration()
        .WriteTo.RollingFile(logFile, LogEventLevel.Verbose,
          "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}",
          null, 1073741824L, 31)
        .CreateLogger();
        serilogLogger.Information("Program started!");

        // Subscribing only after the Serilog logger exists keeps the handlers from seeing a null
        // logger, and a failed configuration leaves no handler attached.
        logger.RecordLogged += Logger_RecordLogged;
        eventAggregator.JournalRecordPosted += EventAggregator_JournalRecordPosted;
      }
      catch (System.Exception ex)
      {
        ExceptionManager.Publish(ex, this, dir, logFile);
        throw;
      }
    }

    /// <summary>Finishes the log file stream.</summary>
    public void FinishLogger()
    {
      try
      {
        // Unsubscribing before disposal stops events from writing to a disposed logger.
        logger.RecordLogged -= Logger_RecordLogged;
        eventAggregator.JournalRecordPosted -= EventAggregator_JournalRecordPosted;

        serilogLogger.Information("Program closed!");
        ((System.IDisposable)serilogLogger).Dispose();
      }
      catch (System.Exception ex)
      {
        ExceptionManager.Publish(ex, this);
        throw;
      }
    }

    void EventAggregator_JournalRecordPosted(object sender, JournalRecordEventArgs e)
    {
      // These locals are declared outside the try so the catch can report them.
      JournalRecord eventRecord = null;
      string logLine = null;
      JournalIcons icon = JournalIcons.Information;

      try
      {
        eventRecord = e.Record;
        // For ConnectionId 3, strategy Alpha and message Order sent, this gives: ID=3, "Alpha",
        // Order sent.
        logLine = $"ID={eventRecord.ConnectionId}, \"{eventRecord.StrategyName}\", {eventRecord.Message}";
        icon = e.Record.Icon;

        switch (icon)
        {
          case JournalIcons.Warning:
            serilogLogger.Warning(logLine);
            break;

          case JournalIcons.Error:
            serilogLogger.Error(logLine);
            break;

          case JournalIcons.Custom:
            // Only Custom records update lastCustomLine, so a Custom line repeated after a Warning
            // in between is still dropped.
            if (lastCustomLine == logLine)
              break;

            lastCustomLine = logLine;
            serilogLogger.Information(logLine);
            break;

          default:
            serilogLogger.Information(logLine);
            break;
        }
      }
      catch (System.Exception ex)
      {
        ExceptionManager.Publish(ex, this, sender, e, eventRecord, logLine, icon);
        throw;
      }
    }

    void Logger_RecordLogged(object sender, LoggerEventArgs e)
    {
      LoggerTags tag = default(LoggerTags);

      try
      {
        tag = e.Record.Tag;
        // A tag value not matched by any case here is not written.
        switch (tag)
        {
          case LoggerTags.Information:
          case LoggerTags.Trading:
            serilogLogger.Information(e.Record.Message);
            break;
          case LoggerTags.Warning:
            serilogLogger.Warning(e.Record.Message);
            break;
          case LoggerTags.Error:
            serilogLogger.Error(e.Record.Message);
            break;
        }
      }
      catch (System.Exception ex)
      {
        ExceptionManager.Publish(ex, this, sender, e, tag);
        throw;
      }
    }
  }
}
