using System;
using GarmeFen.Core.Copilot;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// One message of a conversation as it is replayed to the model: its id, who sent it, and its
/// contents in order.
/// </summary>
public record ConversationMessage(string Id, MessageRole Role, MessageContent[] Content);

/// <summary>
/// One piece of a message: text, reasoning, a tool call (with its arguments as JSON) or a tool's
/// result (as JSON).
/// </summary>
public record MessageContent
{
    public ContentType ContentType { get; init; }
    public DateTime Created { get; init; }
    public string Text { get; init; }
    public string CallId { get; init; }
    public string ToolName { get; init; }
    public string ToolArguments { get; init; }
    public string ToolResult { get; init; }
}
