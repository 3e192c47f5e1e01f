using System.Collections.Generic;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
///     Result of evaluating a notification monitor: whether its condition was met, the
///     messages and image attachments produced, an optional error, and whether the
///     monitor should be disabled immediately.
/// </summary>
public record NotificationEvaluationResult(
    bool IsConditionMet,
    IReadOnlyList<string> Messages,
    IReadOnlyList<CopilotImageAttachment> ImageAttachments,
    string? Error = null,
    bool ImmediatelyDisable = false );
