/*
 * Wraps the default Rx scheduler so that exceptions thrown by scheduled work are logged as
 * warnings and then treated as handled.
 */
using System;
using System.Reactive.Concurrency;
using Serilog;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Produces observable schedulers.
    /// </summary>
    public static class SchedulerFactory
    {
        public static IScheduler CreateScheduler()
        {
            return Scheduler.Default.Catch((Exception e) =>
                                           {
                                               Log.Warning(e, "Scheduler exception: " + e.Message);
                                               // Returning true marks the exception as handled, so
                                               // it is not rethrown and the scheduler keeps
                                               // running.
                                               return true;
                                           });
        }
    }
}
