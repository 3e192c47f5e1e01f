/*
 * Decides from a notification and a caller-supplied time whether it should trigger.
 */
using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsAiNotificationScheduleTrigger
{
    bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now);
}
