/*
 * Decides whether a notification should trigger, with the current time passed in by the caller.
 */
using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsAiNotificationModelProcessedTrigger
{
    bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now);
}
