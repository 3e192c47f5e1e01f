using System.Text.Json;

namespace GarmeFen.Core.Copilot;

// The rest of the chat-completions wire records (OpenAiChatCompletionRequest/Response, OpenAiChoice beside): a
// message, a tool call, a tool offered and the token usage, with the members the language-model host's
// chat-completions protocol carries (written snake_case: tool_calls, tool_call_id, prompt_tokens...).

/// <summary>
/// One chat message: role "system", "user", "assistant" or "tool"; an assistant message may carry tool calls instead
/// of content, a tool message answers the call named by ToolCallId.
/// </summary>
public record OpenAiMessage
{
    public required string Role { get; init; }
    public string? Content { get; init; }
    public OpenAiToolCall[]? ToolCalls { get; init; }
    public string? ToolCallId { get; init; }
}

/// <summary>
/// A call of a function tool the model asks for; Arguments is the JSON text of the arguments object.
/// </summary>
public record OpenAiToolCall
{
    public required string Id { get; init; }
    public string Type { get; init; } = "function";
    public required OpenAiFunctionCall Function { get; init; }
}

public record OpenAiFunctionCall
{
    public required string Name { get; init; }
    public string? Arguments { get; init; }
}

/// <summary>
/// A function tool offered to the model: its name, what it does and the JSON schema of its arguments.
/// </summary>
public record OpenAiTool
{
    public string Type { get; init; } = "function";
    public required OpenAiFunction Function { get; init; }
}

public record OpenAiFunction
{
    public required string Name { get; init; }
    public string? Description { get; init; }
    public JsonElement Parameters { get; init; }
}

/// <summary>
/// Tokens the request used; a reply may leave it out.
/// </summary>
public record OpenAiUsage
{
    public long PromptTokens { get; init; }
    public long CompletionTokens { get; init; }
    public long TotalTokens { get; init; }
}
