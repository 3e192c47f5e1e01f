using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
///     Stored notification monitor metadata.
/// </summary>
public record NotificationSummary(
    Guid Id,
    string Condition,
    string SchedulePrompt,
    string ScheduleCron,
    NotificationEventType EventType,
    DateTimeOffset CreatedAt,
    DateTimeOffset? LastTriggered,
    Guid MonitorResourceId );
