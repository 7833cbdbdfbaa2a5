namespace ForexStrategyBuilder.Infrastructure
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using ForexStrategyBuilder.Infrastructure.Interfaces;

    /// <summary>
    /// The exception hook that catch blocks call, with the values in scope, before they rethrow.
    /// It hands the exception on to the program's logger once, however many frames it passes.
    /// </summary>
    public static class ExceptionManager
    {
        const string PublishedKey = "ExceptionManager.Published";

        /// <summary>
        /// The program's logger. Until it is set, exceptions go to the trace listeners.
        /// </summary>
        public static ILogger Logger { get; set; }

        /// <summary>
        /// Publishes the exception with the values in scope. It never throws: the caller rethrows.
        /// </summary>
        public static void Publish(Exception exception, params object[] values)
        {
            try
            {
                if (exception == null || exception.Data.Contains(PublishedKey))
                    return;
                exception.Data[PublishedKey] = true;

                string context = values == null
                    ? string.Empty
                    : string.Join(", ", values.Select(value => value == null ? "null" : value.ToString()));
                string message = string.Format("{0}: {1} [{2}]{3}{4}", exception.GetType().Name,
                    exception.Message, context, Environment.NewLine, exception.StackTrace);

                if (Logger != null)
                    Logger.LogError("{0}", message);
                else
                    Trace.TraceError(message);
            }
            catch (Exception)
            {
                // Publishing must not replace the exception that the caller rethrows.
            }
        }
    }
}
