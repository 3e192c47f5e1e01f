using System;

namespace GarmeFen.Core.Copilot.Notifications;
#nullable enable

/// <summary>
/// Result of evaluating an AI notification condition
/// </summary>
public record AINotificationEvaluation
{
    /// <summary>
    /// The notification ID
    /// </summary>
    public Guid ConfigId { get; init; }

    /// <summary>
    /// Time the evaluation was run
    /// </summary>
    public DateTimeOffset RunAt { get; init; }

    /// <summary>
    /// Whether the condition was met or not. This should be null when an error occurs.
    /// </summary>
    public bool? ConditionMet { get; init; }
    
    /// <summary>
    /// Any error encountered during evaluation
    /// </summary>
    public string? Error { get; init; } = string.Empty;
}
