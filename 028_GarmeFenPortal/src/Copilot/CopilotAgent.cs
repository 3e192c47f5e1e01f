using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources.Serialization;
using Microsoft.Extensions.AI;
using AI = Microsoft.Extensions.AI;
using CopilotClientProvider = Pelvazo.Web.Core.Copilot.ICopilotClientProvider;
using TextContent = GarmeFen.Core.Copilot.TextContent;
using ToolResultContent = GarmeFen.Core.Copilot.ToolResultContent;

namespace GarmeFen.Portal.Copilot;

public interface ICopilotAgent
{
    /// <summary>
    /// Runs one turn of the conversation: the messages so far go to the language model with the capabilities' system
    /// prompt and tools; each tool it asks for is run and its result sent back, until it answers without asking for a
    /// tool. Returns the turn's new messages (assistant messages, and user messages holding the tool results) in order.
    /// </summary>
    Task<IReadOnlyList<IMessage>> TakeTurn(IReadOnlyList<IMessage> messages, AgentCapabilities capabilities, CancellationToken cancellationToken);

    /// <summary>
    /// The same turn, yielding each new message as soon as it is made.
    /// </summary>
    IAsyncEnumerable<IMessage> StreamTurn(IReadOnlyList<IMessage> messages, AgentCapabilities capabilities, CancellationToken cancellationToken);
}

[SingleInstance(As = [typeof(ICopilotAgent)])]
public class CopilotAgent : ICopilotAgent
{
    /// <summary>
    /// Requests to the model in one turn at most, so a model that keeps asking for tools ends the turn.
    /// </summary>
    private const int MaxModelRequests = 25;

    private readonly CopilotClientProvider _clientProvider;

    public CopilotAgent(CopilotClientProvider clientProvider)
    {
        _clientProvider = clientProvider;
    }

    public async Task<IReadOnlyList<IMessage>> TakeTurn(IReadOnlyList<IMessage> messages, AgentCapabilities capabilities, CancellationToken cancellationToken)
    {
        var result = new List<IMessage>();
        await foreach (var message in StreamTurn(messages, capabilities, cancellationToken).ConfigureAwait(false))
        {
            result.Add(message);
        }

        return result;
    }

    public async IAsyncEnumerable<IMessage> StreamTurn(IReadOnlyList<IMessage> messages, AgentCapabilities capabilities,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var client = _clientProvider.ForChat();
        var conversation = messages.Select(ToChatMessage).ToList();
        var options = new ChatOptions { Tools = [.. capabilities.Tools] };
        var toolFailed = false;

        for (var request = 0; request < MaxModelRequests; request++)
        {
            // After a failed tool call the model is asked again with the mode's retry prompt added, when it has one.
            var systemPrompt = toolFailed && !string.IsNullOrEmpty(capabilities.Prompts.ToolRetryPrompt)
                ? capabilities.Prompts.SystemPrompt + "\r\n\r\n" + capabilities.Prompts.ToolRetryPrompt
                : capabilities.Prompts.SystemPrompt;
            var response = await client.GetResponseAsync([new ChatMessage(ChatRole.System, systemPrompt), .. conversation], options, cancellationToken)
                                       .ConfigureAwait(false);
            var usage = new TokenUsage(response.Usage?.InputTokenCount ?? 0, response.Usage?.OutputTokenCount ?? 0);

            var calls = new List<FunctionCallContent>();
            foreach (var answer in response.Messages)
            {
                conversation.Add(answer);
                calls.AddRange(answer.Contents.OfType<FunctionCallContent>());
                var content = answer.Contents.Select(ToAssistantContent).Where(c => c != null).ToList();
                if (content.Count > 0)
                {
                    yield return new AssistantMessage(content!, usage);
                }
            }

            if (calls.Count == 0)
            {
                yield break;
            }

            var results = new List<ToolResultContent>();
            foreach (var call in calls)
            {
                results.Add(await Run(call, capabilities, cancellationToken).ConfigureAwait(false));
            }

            toolFailed = results.Any(r => r.IsError);
            conversation.Add(new ChatMessage(ChatRole.Tool, results.Select(ToFunctionResult).ToList()));
            yield return new UserMessage(results);
        }
    }

    private static async Task<ToolResultContent> Run(FunctionCallContent call, AgentCapabilities capabilities, CancellationToken cancellationToken)
    {
        var function = capabilities.Tools.FirstOrDefault(t => t.Name == call.Name);
        if (function == null)
        {
            return new ToolResultContent { Id = call.CallId, Content = $"There is no tool named '{call.Name}'.", IsError = true };
        }
        if (function is ApprovalRequiredAIFunction)
        {
            // The agent's turn has no one to ask: a tool that needs the user's approval is not run.
            return new ToolResultContent { Id = call.CallId, Content = $"The tool '{call.Name}' needs the user's approval.", IsError = true };
        }

        try
        {
            var value = await function.InvokeAsync(new AIFunctionArguments(call.Arguments), cancellationToken).ConfigureAwait(false);
            return new ToolResultContent { Id = call.CallId, Content = JsonSerializer.Serialize(value, JsonSerializationOptions.ForCopilot) };
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            return new ToolResultContent { Id = call.CallId, Content = (e.InnerException ?? e).Message, IsError = true };
        }
    }

    private static IAssistantContent? ToAssistantContent(AIContent content) => content switch
    {
        AI.TextContent { Text.Length: > 0 } text => new TextContent { Text = text.Text },
        FunctionCallContent call => new ToolInvocationContent { Id = call.CallId, Name = call.Name, Args = call.Arguments },
        _ => null,
    };

    private static ChatMessage ToChatMessage(IMessage message)
    {
        var contents = message.Content.Select(ToAIContent).ToList();
        var role = message.Role == Role.Assistant ? ChatRole.Assistant
            : message.Content.Count > 0 && message.Content.All(c => c is ToolResultContent) ? ChatRole.Tool
            : ChatRole.User;
        return new ChatMessage(role, contents);
    }

    private static AIContent ToAIContent(IContent content) => content switch
    {
        TextContent text => new AI.TextContent(text.Text),
        ToolInvocationContent call => new FunctionCallContent(call.Id, call.Name, call.Args),
        ToolResultContent result => ToFunctionResult(result),
        _ => throw new ArgumentOutOfRangeException(nameof(content), content.GetType().Name),
    };

    private static AIContent ToFunctionResult(ToolResultContent result) => new FunctionResultContent(result.Id, result.Content);
}
