using System.Collections.Generic;

namespace GarmeFen.Core.Copilot.Streaming;

/// <summary>
/// One piece of an agent's reply as it is streamed: the contents of each message the agent produces, in order.
/// </summary>
public abstract record MessagePart;

public record TextPart(string Text) : MessagePart;

public record ToolInvocationPart(string Id, string Name, IDictionary<string, object?>? Args) : MessagePart;

public record ToolResultPart(string Id, string Content, bool IsError) : MessagePart;
