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
    Cancellation,

    // The same kinds under the names the conversation state provider reads.
    Prompt = UserPrompt,
    ModelResponse = Text,
    ToolCall = ToolRequest,
    ToolOutput = ToolResponse,
    ExceptionRaised = UnexpectedError
}
