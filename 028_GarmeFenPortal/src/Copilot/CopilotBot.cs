using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Streaming;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Core.Security;
using Role = GarmeFen.Core.Copilot.Role;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// A conversation a bot (chat, Teams) hands to the copilot: its mode, the messages so far (the user's latest last)
/// and, optionally, the resource it is about.
/// </summary>
public record CopilotBotRequest
{
    public CopilotMode BotMode { get; init; }
    public required IReadOnlyList<IMessage> Messages { get; init; }
    public Guid? ContextResourceId { get; init; }
}

/// <summary>
/// A request from the Teams bot, with the Teams conversation it comes from and the user's time zone.
/// </summary>
public record TeamsBotRequest : CopilotBotRequest
{
    public string? ConversationId { get; init; }
    public string? TimeZoneId { get; init; }
}

/// <summary>
/// The bot's reply: the assistant's texts, and the chart images its tools made (referenced from the texts by id).
/// </summary>
public record CopilotBotResponse(IReadOnlyList<string> Messages, IReadOnlyList<CopilotImageAttachment> ImageAttachments);

public record CopilotImageAttachment(Guid ReferenceId, string Base64Png);

/// <summary>
/// Answers a bot's conversation as the current user: the mode's capabilities for all Copilot-enabled resources, with
/// the bot's context prompt, and one agent turn.
/// </summary>
[SingleInstance(As = [typeof(ICopilotBot)])]
public class CopilotBot : ICopilotBot
{
    private static readonly CopilotContextType[] BotContextTypes = [CopilotContextType.CopilotAllEnabledResources];

    private readonly ICopilotAgent _agent;
    private readonly IAgentCapabilitiesGenerator _capabilitiesGenerator;
    private readonly ICopilotBotContextPromptProvider _contextPromptProvider;
    private readonly IUserProvider _userProvider;

    public CopilotBot(ICopilotAgent agent, IAgentCapabilitiesGenerator capabilitiesGenerator,
        ICopilotBotContextPromptProvider contextPromptProvider, IUserProvider userProvider)
    {
        _agent = agent;
        _capabilitiesGenerator = capabilitiesGenerator;
        _contextPromptProvider = contextPromptProvider;
        _userProvider = userProvider;
    }

    public async Task<CopilotBotResponse> Handle(CopilotBotRequest request, CancellationToken cancellationToken)
    {
        var capabilities = await Capabilities(request, cancellationToken).ConfigureAwait(false);
        var result = await _agent.TakeTurn(request.Messages, capabilities, cancellationToken).ConfigureAwait(false);
        return ToCopilotBotResponse(result);
    }

    public async IAsyncEnumerable<MessagePart> StreamHandle(CopilotBotRequest request, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var capabilities = await Capabilities(request, cancellationToken).ConfigureAwait(false);
        await foreach (var message in _agent.StreamTurn(request.Messages, capabilities, cancellationToken).ConfigureAwait(false))
        {
            foreach (var content in message.Content)
            {
                yield return content switch
                {
                    TextContent text => new TextPart(text.Text),
                    ToolInvocationContent call => new ToolInvocationPart(call.Id, call.Name, call.Args),
                    ToolResultContent result => new ToolResultPart(result.Id, result.Content, result.IsError),
                    _ => throw new ArgumentOutOfRangeException(nameof(content), content.GetType().Name),
                };
            }
        }
    }

    private Task<AgentCapabilities> Capabilities(CopilotBotRequest request, CancellationToken cancellationToken)
    {
        var contextPrompt = _contextPromptProvider.GetContextPrompt(request);
        return _capabilitiesGenerator.Create(_userProvider.User, request.BotMode, BotContextTypes,
            contextPrompt is null ? [] : [contextPrompt], viewState: null, request.ContextResourceId, cancellationToken);
    }

    /// <summary>
    /// The texts of the turn's assistant messages (one per message that has text), and the images its tools gave.
    /// </summary>
    public static CopilotBotResponse ToCopilotBotResponse(IReadOnlyList<IMessage> turn)
    {
        var texts = turn.Where(m => m.Role == Role.Assistant)
                        .Select(m => string.Concat(m.Content.OfType<TextContent>().Select(t => t.Text)))
                        .Where(t => t.Length > 0)
                        .ToList();
        var images = turn.SelectMany(m => m.Content.OfType<ToolResultContent>())
                         .Where(r => !r.IsError)
                         .Select(r => ImageOf(r.Content))
                         .Where(i => i != null)
                         .ToList();
        return new CopilotBotResponse(texts, images!);
    }

    /// <summary>
    /// The image of a tool result that is an <see cref="ImageToolResult"/> (the chart tool's), else null.
    /// </summary>
    private static CopilotImageAttachment? ImageOf(string toolResult)
    {
        if (!toolResult.StartsWith("{", StringComparison.Ordinal))
        {
            return null;
        }

        try
        {
            var image = JsonSerializer.Deserialize<ImageToolResult>(toolResult, JsonSerializationOptions.ForCopilot);
            return image?.Base64Png is { Length: > 0 } png ? new CopilotImageAttachment(image.ReferenceId, png) : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
