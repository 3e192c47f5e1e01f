/*
 * Holds one scheduled notification for a Teams conversation and monitored resource, with the
 * outcome of its last run and a failure count. Create is the factory: it gives the entry a fresh
 * Id, marks it active and starts it with no run recorded.
 */
using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public record TeamsAiNotification
{
    public Guid Id { get; set; } 
    public string ConversationId { get; set; } = string.Empty;
    public string UserId { get; set; } = string.Empty;
    public string ConditionPrompt { get; set; } = string.Empty;
    /// <summary>
    /// SchedulePrompt and ScheduleCron have no initializer, unlike the strings above, so an object
    /// built without Create leaves them null.
    /// </summary>
    public string SchedulePrompt { get; set; }
    public string ScheduleCron { get; set; }
    public string TimeZoneId { get; set; } = "UTC";
    public NotificationEventType EventType { get; set; }
    public DateTimeOffset CreatedAt { get; set; } 
    public DateTimeOffset? LastTriggered { get; set; } 
    public string? LastResult { get; set; } 
    public bool? LastConditionMet { get; set; } 
    public bool IsActive { get; set; } 
    public Guid MonitorResourceId { get; set; }
    public DateTimeOffset? FirstFailureAt { get; set; }
    public int ConsecutiveFailures { get; set; }

    /// <summary>
    /// Event type defaults to Transitional and time zone to "UTC"; CreatedAt comes from the caller,
    /// not the clock.
    /// </summary>
    public static TeamsAiNotification Create(string conversationId, string userId, string conditionPrompt, string schedulePrompt, string scheduleCron, Guid monitorResourceId, DateTimeOffset createdAt, 
        NotificationEventType eventType = NotificationEventType.Transitional, string timeZoneId = "UTC") =>
        new TeamsAiNotification
        {
            Id = Guid.NewGuid(),
            ConversationId = conversationId,
            UserId = userId,
            ConditionPrompt = conditionPrompt,
            SchedulePrompt = schedulePrompt,
            ScheduleCron = scheduleCron,
            TimeZoneId = timeZoneId,
            EventType = eventType,
            CreatedAt = createdAt,
            IsActive = true,
            MonitorResourceId = monitorResourceId,
            ConsecutiveFailures = 0
        };
}
