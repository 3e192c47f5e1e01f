using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// Who sent a message of an agent conversation.
/// </summary>
[TypeScriptEnum]
public enum Role
{
    User,
    Assistant
}

/// <summary>
/// One piece of a message.
/// </summary>
public interface IContent
{
}

/// <summary>
/// A piece a user message can carry (text, or the result of a tool the assistant asked for).
/// </summary>
public interface IUserContent : IContent
{
}

/// <summary>
/// A piece an assistant message can carry (text, or a request to run a tool).
/// </summary>
public interface IAssistantContent : IContent
{
}

public record TextContent : IUserContent, IAssistantContent
{
    public required string Text { get; init; }
}

/// <summary>
/// The assistant's request to run the tool <see cref="Name"/> with <see cref="Args"/>; <see cref="Id"/> pairs it with
/// its <see cref="ToolResultContent"/>.
/// </summary>
public record ToolInvocationContent : IAssistantContent
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public IDictionary<string, object?>? Args { get; init; }
}

/// <summary>
/// What a tool gave back (as JSON), or its error message when <see cref="IsError"/>.
/// </summary>
public record ToolResultContent : IUserContent
{
    public required string Id { get; init; }
    public required string Content { get; init; }
    public bool IsError { get; init; }
}

public interface IMessage
{
    Role Role { get; }
    IReadOnlyList<IContent> Content { get; }
}

/// <summary>
/// A message with any role and contents, as a caller starting a conversation writes it.
/// </summary>
public record Message(Role Role, IReadOnlyList<IContent> Content) : IMessage;

public record UserMessage(IReadOnlyList<IUserContent> Content) : IMessage
{
    public Role Role => Role.User;

    IReadOnlyList<IContent> IMessage.Content => Content;
}

public record AssistantMessage(IReadOnlyList<IAssistantContent> Content, TokenUsage TokenUsage) : IMessage
{
    public Role Role => Role.Assistant;

    IReadOnlyList<IContent> IMessage.Content => Content;
}

/// <summary>
/// The tokens the language model read and wrote for one assistant message.
/// </summary>
public record TokenUsage(long InputTokens, long OutputTokens);

/// <summary>
/// A message of a stored conversation with the time it arrived, the messages of the steps taken to produce it and,
/// when the conversation was debugged, the branches run beside it (each with its own system prompt).
/// </summary>
public record MessageEvent(IMessage Message, DateTime ReceivedTime, IReadOnlyList<IMessage> Steps, BranchedEvents[]? DebugBranches);

public record BranchedEvents(string Title, string? SystemPrompt, IReadOnlyList<MessageEvent> Conversation);
