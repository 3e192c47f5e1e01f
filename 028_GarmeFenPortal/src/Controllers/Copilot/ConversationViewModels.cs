/*
 * Serializable records for the TypeScript client: a conversation is a list of timestamped message
 * events, and each event may hold nested branch events.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers.Copilot;

[UsedInTypeScript]
public record ConversationMessageEventViewModel
{
    /// <summary>
    /// null! only satisfies the compiler, so callers must assign Message before it is used.
    /// </summary>
    public MessageViewModel Message { get; init; } = null!;

    public BranchedEventsViewModel[]? BranchEvents { get; init; }

    public DateTime ReceivedTime { get; init; }
}

[UsedInTypeScript]
public record ConversationViewModel
{
    public required List<ConversationMessageEventViewModel> Events { get; init; }

    public ApiErrorResponseViewModel? ApiErrorDetails { get; set; }

    public string? ErrorMessage { get; init; }
}
