using System;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// Wraps the clock and timers so that code using the time can be driven by another
    /// implementation.
    /// </summary>
    public interface ITimeService
    {
        /// <summary>
        /// Gets now.
        /// </summary>
        DateTime TimeNow();

        /// <summary>
        /// Sets the exected delayed event by nterval of time given.
        /// </summary>
        void SetDelayEvent(int interval, Action action);

        /// <summary>
        /// Sets the exected repeated event.
        /// </summary>
        void SetRepeatedEvent(int interval, Action action);
    }
}
