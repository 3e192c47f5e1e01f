/*
 * Completes and writes a timed activity record whose duration was measured on the client,
 * back-dating the start from the moment of logging.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.ActivityLogging
{
  [SingleInstance(As =new[] {typeof(IClientTimedActivityLogger)})]
  public class ClientTimedActivityLogger : IClientTimedActivityLogger
  {
    private readonly IActivityLogger logger;

    public ClientTimedActivityLogger(IActivityLogger logger)
    {
      this.logger = logger;
    }

    public void Log(TimedActivityRecord timedActivityRecord, double duration)
    {
      timedActivityRecord.EndTime = DateTimeOffset.Now;
      // The duration is in milliseconds, so 1500 puts StartTime 1.5 seconds before EndTime.
      timedActivityRecord.StartTime = timedActivityRecord.EndTime.Subtract(TimeSpan.FromMilliseconds(duration));
      timedActivityRecord.Duration = duration;

      logger.Log(timedActivityRecord);
    }
  }
}
