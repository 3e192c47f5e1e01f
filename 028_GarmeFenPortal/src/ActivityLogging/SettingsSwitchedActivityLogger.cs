/*
 * Gates timed activity logging on the LogUserActions setting. When the setting is off it hands out
 * a do-nothing activity; otherwise it delegates to a TimedActivityLogger built once per lifetime
 * scope from the injected setters and activity logger.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.ActivityLogging
{
  [InstancePerLifetimeScope(As = new[] { typeof(ITimedActivityLogger) })]
  public class SettingsSwitchedActivityLogger : ITimedActivityLogger
  {
    private readonly LogUserActions logUserActions;
    private readonly ITimedActivityLogger _timedActivityLogger;

    public SettingsSwitchedActivityLogger(LogUserActions logUserActions, IEnumerable<IActivityLogInfoSetter> activityLogInfoSetters, IActivityLogger activityLogger)
    {
      this.logUserActions = logUserActions;

      _timedActivityLogger = new TimedActivityLogger(activityLogInfoSetters, new TimedActivityFactory(activityLogger));
    }

    public ITimedActivity StartLog(string task, string details)
    {
      // The setting is checked on every call, not only at construction.
      if (!logUserActions.Value) return new NullTimedActivity();

      return _timedActivityLogger.StartLog(task, details);
    }
  }
}
