/*
 * Immutable record holding one notification's settings: its target Teams conversation, user and
 * resource, its lifecycle timestamps, the condition type and prompt, and an optional schedule with
 * a time zone. For logging it exposes only the Id, UserId and ResourceId.
 */
using System;
using GarmeFen.Core.Settings.New;
using Pelvazo.Logging;

namespace GarmeFen.Core.Copilot.Notifications;
#nullable enable

/// <summary>
/// Configuration for an AI notification
/// </summary>
public record AINotificationConfig : ILoggable
{
    /// <summary>
    /// A new Guid is drawn for each instance unless one is given, and a with-expression copies the
    /// existing Id instead of drawing another.
    /// </summary>
    public Guid    Id                          { get; init; } = Guid.NewGuid();
    public string  TeamsConversationId         { get; init; } = string.Empty;
    public string  UserId                      { get; init; } = string.Empty;
    public Guid    ResourceId                  { get; init; }
    public DateTimeOffset Created              { get; init; } = DateTimeOffset.UtcNow;
    /// <summary>
    /// These three timestamps stay null until explicitly set.
    /// </summary>
    public DateTimeOffset? LastChecked         { get; init; }
    public DateTimeOffset? FailingSince        { get; init; }
    public DateTimeOffset? Disabled            { get; init; }

    public AINotificationConditionType ConditionType { get; init; }
    public TeamsBotEnvironment Environment           { get; init; }

    public string ConditionPrompt                    { get; init; } = string.Empty;

    public string? Schedule                          { get; init; }
    public string TimeZoneId                         { get; init; } = string.Empty;

    public LogContent GetLogContent()
    {
        // The entry is keyed by Id. The prompt, conversation id and schedule are not added to the
        // log.
        var content = new LogContent(Id.ToString());
        content.Add(nameof(UserId),      UserId);
        content.Add(nameof(ResourceId),  ResourceId);
        
        return content;
    }
}
