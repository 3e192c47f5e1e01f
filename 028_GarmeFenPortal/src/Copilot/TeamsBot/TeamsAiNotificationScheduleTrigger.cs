/*
 * Decides whether a notification's cron schedule is due. The cron text is parsed with NCrontab.
 * The baseline (last trigger, else creation time) and the current time are both converted into the
 * notification's time zone. The schedule is due when its first occurrence after the baseline is
 * not later than now. Unknown time zones fall back to UTC, and any failure is logged and reported
 * as not due.
 */
using System;
using Autofac.AttributeExtensions;
using NCrontab;
using Serilog;

namespace GarmeFen.Portal.Copilot.TeamsBot;

[SingleInstance(As = [ typeof(ITeamsAiNotificationScheduleTrigger) ])]
public class TeamsAiNotificationScheduleTrigger : ITeamsAiNotificationScheduleTrigger
{
    private readonly ILogger m_logger;

    public TeamsAiNotificationScheduleTrigger(ILogger logger)
    {
        m_logger = logger;
    }

    public bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now)
    {
        // A null or blank cron expression means the notification is never due.
        if (string.IsNullOrWhiteSpace(notification.ScheduleCron))
        {
            return false;
        }

        try
        {
            var schedule = CrontabSchedule.Parse(notification.ScheduleCron);
            var timeZone = GetTimeZone(notification);

            var baselineUtc = notification.LastTriggered ?? notification.CreatedAt;
            var baselineInTz = TimeZoneInfo.ConvertTimeFromUtc(baselineUtc.UtcDateTime, timeZone);
            var nowInTz = TimeZoneInfo.ConvertTimeFromUtc(now.UtcDateTime, timeZone);

            // Only the first occurrence after the baseline is checked, so several missed
            // occurrences give a single trigger. For example, "0 9 * * *" with a baseline of 08:30
            // and now at 09:05 gives 09:00, which is due.
            var nextOccurrence = schedule.GetNextOccurrence(baselineInTz);
            return nextOccurrence <= nowInTz;
        }
        catch (Exception ex)
        {
            m_logger.Error(ex, "Failed to parse cron expression '{CronExpression}' for notification {NotificationId}", notification.ScheduleCron, notification.Id);
            return false;
        }
    }

    private TimeZoneInfo GetTimeZone(TeamsAiNotification notification)
    {
        try
        {
            return TimeZoneInfo.FindSystemTimeZoneById(notification.TimeZoneId);
        }
        catch (TimeZoneNotFoundException)
        {
            m_logger.Warning("Invalid timezone '{TimeZoneId}' for notification {NotificationId}, falling back to UTC", notification.TimeZoneId, notification.Id);
            return TimeZoneInfo.Utc;
        }
    }
}
