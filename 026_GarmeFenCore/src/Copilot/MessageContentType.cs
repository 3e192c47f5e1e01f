namespace GarmeFen.Core.Copilot;

/// <summary>
/// The kinds of chat message content. Error and UnexpectedError are separate members.
/// </summary>
public enum MessageContentType
{
    UserPrompt,
    Text,
    Reasoning,
    ApprovalRequest,
    ApprovalResponse,
    ToolRequest,
    ToolResponse,
    Error,
    UnexpectedError,
    Cancellation
}
