/*
 * Builds a System.Timers.Timer whose ticks post a callback, with null state, to the given
 * SynchronizationContext. The callback therefore runs wherever that context dispatches, and the
 * timer starts running only when IsEnabled is true.
 */
using System.Threading;
using System.Timers;

namespace Brilerel.SpectralAnalyser.Services
{
    public static class TimerTool
    {
        public static System.Timers.Timer CreateTimer(SynchronizationContext SynchronizationContext, int timespan, SendOrPostCallback callbackfunc, bool IsEnabled)
        {
            //创建timer
            System.Timers.Timer AnalyserTimer = new System.Timers.Timer(timespan);
            AnalyserTimer.Interval = timespan;
            AnalyserTimer.Enabled = IsEnabled;
            AnalyserTimer.Elapsed += (sender, e) =>
            {
                // Post returns without waiting, so if the callback runs slower than the interval,
                // ticks can queue up on the context.
                SynchronizationContext.Post(callbackfunc, null);
            };
            return AnalyserTimer;
        }
    }
}
