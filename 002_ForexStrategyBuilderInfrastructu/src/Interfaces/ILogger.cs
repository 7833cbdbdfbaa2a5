/*
 * Logs error, info and warning messages given as a format string with arguments. It returns
 * LoggerRecord lists filtered by a LoggerTags value and exposes a RecordLogged event. All three
 * log methods have optional arguments, so each can be called with none.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ILogger
    {
        void LogError(string messageFormat = "", params object[] args);
        void LogInfo(string messageFormat = "", params object[] args);
        void LogWarning(string messageFormat = "", params object[] args);
        List<LoggerRecord> GetLog(LoggerTags tag);
        event EventHandler<LoggerEventArgs> RecordLogged;
    }
}
