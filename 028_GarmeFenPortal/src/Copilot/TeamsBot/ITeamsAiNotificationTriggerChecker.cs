/*
 * Decides whether a notification should trigger at the caller-supplied time.
 */
using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsAiNotificationTriggerChecker
{
    bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now);
}
