using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers.Copilot;

/// <summary>
/// One piece of a message as the portal shows it: text, a tool call (name and JSON arguments) or a tool's response.
/// <see cref="Id"/> pairs a tool call with its response.
/// </summary>
[UsedInTypeScript]
public record ContentViewModel
{
    public ContentType ContentType { get; init; }
    public string? Text { get; init; }
    public string? Id { get; init; }
    public string? ToolName { get; init; }
    public string? ToolArguments { get; init; }
    public string? ToolResponse { get; init; }
    public bool ToolCallFailed { get; init; }
}

[UsedInTypeScript]
public record TokenUsageViewModel
{
    public long InputTokens { get; init; }
    public long OutputTokens { get; init; }
}

/// <summary>
/// Details of a failed call to the language-model service, attached to a response after it is built.
/// </summary>
[UsedInTypeScript]
public record ApiErrorResponseViewModel;

/// <summary>
/// A portal link found in an assistant's text.
/// </summary>
public record PelvazoLinkInfo;
