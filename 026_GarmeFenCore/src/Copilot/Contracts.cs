/*
 * Immutable records hold a copilot chat session summary and one conversation entry, whose nullable
 * properties are grouped by entry kind.
 */
using System;
using Destructurama.Attributed;

namespace GarmeFen.Core.Copilot;

public record ChatSession(Guid Id, string Title, DateTime LastUpdated, bool Pinned, DateTime? ArchivedOn);

public record ConversationEntry
{
    /// <summary>
    /// Object initializers must set MessageId, Created and ContentType, or the code does not
    /// compile.
    /// </summary>
    public required string              MessageId     { get; init; }
    public required DateTime            Created       { get; init; }
    public required MessageContentType  ContentType   { get; init; }
    /// <summary>
    /// Not required and not nullable, so when it is not set it holds DateTime.MinValue rather than
    /// null.
    /// </summary>
    public          DateTime            Resolved      { get; init; }
    
    public          string?             Text               { get; init; }
    
    // Tool call failed
    public          string?             Error              { get; init; }

    // Approval Request
    public          string?             ApprovalRequestId  { get; init; }
    /// <summary>
    /// Nullable, so an entry can hold no approval value at all besides true or false.
    /// </summary>
    public          bool?               Approved           { get; init; }
    
    // Tool Call
    [NotLogged] public string?          CallId             { get; init; }
                public string?          ToolName           { get; init; }
                public string?          ToolDisplayName    { get; init; }
}
