/*
 * Provides the current time and two ways to run a callback later on background threads, either
 * once or repeatedly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Timer = System.Timers.Timer;

namespace ForexStrategyBuilder.Core.Helpers
{
    public class TimeService : ITimeService
    {
        public TimeService()
        {
        }

        public DateTime TimeNow()
        {
            try
            {
                return DateTime.Now;
            }
            catch
            {
                throw;
            }
        }

        public void SetDelayEvent(int interval, Action action)
        {
            try
            {
                // Returns at once; the action runs on a pool thread after sleeping interval
                // milliseconds, so callers must not expect it on their own thread.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(interval);
                    action.Invoke();
                });
            }
            catch
            {
                throw;
            }
        }

        public void SetRepeatedEvent(int interval, Action action)
        {
            try
            {
                // With AutoReset true, Elapsed keeps firing every interval milliseconds on a pool
                // thread; System.Timers.Timer rejects an interval of zero or less.
                var timer = new Timer {Interval = interval, AutoReset = true};
                timer.Elapsed += (sender, e) => action.Invoke();
                timer.Start();
            }
            catch
            {
                throw;
            }
        }
    }
}
