using GarmeFen.Core.Copilot.Streaming;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
/// A part of a reply streamed to the Teams bot that only the Teams bot shows (such as an API error).
/// </summary>
public abstract record TeamsBotMessagePart : MessagePart;
