/*
 * Writes verbose entries when a work rate lock is acquired or released, each tagged with a
 * WorkPumpLevel property from the limiter type argument.
 */
using Serilog;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
    internal static class WorkPumpLoggingHelper
    {
        public static void LogAcquired<TLimiter>(ILogger log, LockId lockId)
        {
            log.ForContext("WorkPumpLevel", typeof(TLimiter).Name)
                .Verbose("Acquired work rate lock {LockId}", lockId);
        }

        internal static void LogReleased<TLimiter>(LockId lockId, ILogger logger)
        {
            // Here the Type itself is passed rather than its Name, as LogAcquired does.
            logger.ForContext("WorkPumpLevel", typeof(TLimiter))
                .Verbose("Released work rate lock {LockId}", lockId);
        }
    }
}
