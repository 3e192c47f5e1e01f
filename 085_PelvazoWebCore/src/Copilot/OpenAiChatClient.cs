/*
 * Turns a conversation into one chat-completions call and the host's answer back into a
 * ChatResponse. GetResponseAsync has BuildRequest shape the request, which runs every ChatMessage
 * through ToWire. It then POSTs the request with the API key as a bearer token and throws on a
 * non-success status or a null reply. Finally ToChatResponse maps the first choice into one
 * assistant message. GetStreamingResponseAsync only wraps that single reply. The fields are set
 * once in the constructor, so calls share no changing state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using Microsoft.Extensions.AI;
using TextContent = Microsoft.Extensions.AI.TextContent;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// The copilot's chat client on a language-model host that speaks the chat-completions protocol: the conversation and
/// the offered tools go out as an <see cref="OpenAiChatCompletionRequest"/> POSTed to "{endpoint}chat/completions",
/// the host's <see cref="OpenAiChatCompletionResponse"/> comes back as the assistant's text and tool calls.
/// The host itself is not part of the product: this is where the portal is joined up to it.
/// </summary>
public sealed class OpenAiChatClient : IChatClient
{
    /// <summary>
    /// Snake-case naming turns MaxCompletionTokens into max_completion_tokens on the wire. Null
    /// properties are left out entirely, so an unset temperature, tool list or limit is never sent.
    /// </summary>
    private static readonly JsonSerializerOptions WireOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    private readonly HttpClient _httpClient;
    private readonly Uri _endpoint;
    private readonly string _apiKey;
    private readonly string _model;
    /// <summary>
    /// Null leaves reasoning_effort out of the request, because WireOptions skips nulls.
    /// </summary>
    private readonly string? _reasoningEffort;
    /// <summary>
    /// Used only when the caller's options give no MaxOutputTokens.
    /// </summary>
    private readonly int? _maxTokens;

    public OpenAiChatClient(HttpClient httpClient, Uri endpoint, string apiKey, string model, string? reasoningEffort = null, int? maxTokens = null)
    {
        _httpClient = httpClient;
        // A base address without a trailing slash would lose its last segment when "chat/completions" is added.
        _endpoint = endpoint.AbsoluteUri.EndsWith("/") ? endpoint : new Uri(endpoint.AbsoluteUri + "/");
        _apiKey = apiKey;
        _model = model;
        _reasoningEffort = reasoningEffort;
        _maxTokens = maxTokens;
    }

    public async Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
    {
        // A ModelId in options overrides _model for this call only.
        var request = BuildRequest(messages, options);
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(_endpoint, "chat/completions"))
        {
            Content = new StringContent(JsonSerializer.Serialize(request, WireOptions), Encoding.UTF8, "application/json"),
        };
        httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _apiKey);

        using var httpResponse = await _httpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false);
        // The body is read before the status check so that a failure can quote what the host said.
        var body = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
        if (!httpResponse.IsSuccessStatusCode)
        {
            // The message reads, for example, "answered 429 Too Many Requests: " followed by the
            // body.
            throw new HttpRequestException($"The language-model host answered {(int)httpResponse.StatusCode} {httpResponse.ReasonPhrase}: {body}");
        }

        var response = JsonSerializer.Deserialize<OpenAiChatCompletionResponse>(body, WireOptions)
                       ?? throw new HttpRequestException("The language-model host sent an empty reply.");
        // The model reported back is the one requested, not any name the host returns.
        return ToChatResponse(response, request.Model);
    }

    /// <summary>
    /// The host is asked for the whole reply at once; it is handed on as one update (its contents and usage), stamped
    /// with the reply's message id and time like every streamed update.
    /// </summary>
    public async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var response = await GetResponseAsync(messages, options, cancellationToken).ConfigureAwait(false);
        // ToChatResponse always builds exactly one message, so index 0 is the whole reply.
        var message = response.Messages[0];
        var contents = new List<AIContent>(message.Contents);
        if (response.Usage != null)
        {
            // Usage rides along as a UsageContent item among the update's contents.
            contents.Add(new UsageContent(response.Usage));
        }

        yield return new ChatResponseUpdate(message.Role, contents)
        {
            MessageId = message.MessageId,
            ResponseId = response.ResponseId,
            CreatedAt = response.CreatedAt,
            FinishReason = response.FinishReason,
            ModelId = response.ModelId,
        };
    }

    /// <summary>
    /// Only an unkeyed request for a type this instance satisfies returns it.
    /// GetService(typeof(IChatClient)) gives this; any serviceKey gives null.
    /// </summary>
    public object? GetService(Type serviceType, object? serviceKey = null)
        => serviceKey == null && serviceType.IsInstanceOfType(this) ? this : null;

    /// <summary>
    /// Nothing is owned here; the HttpClient comes from the caller and stays open.
    /// </summary>
    public void Dispose()
    {
    }

    private OpenAiChatCompletionRequest BuildRequest(IEnumerable<ChatMessage> messages, ChatOptions? options)
    {
        // Only AIFunctionDeclaration tools are offered; any other AITool is skipped. The result is
        // null when options or Tools is null.
        var tools = options?.Tools?.OfType<AIFunctionDeclaration>()
            .Select(f => new OpenAiTool { Function = new OpenAiFunction { Name = f.Name, Description = f.Description, Parameters = f.JsonSchema } })
            .ToArray();
        // Empty instructions add no system message. Otherwise the system message always comes
        // before the conversation.
        var instructions = options?.Instructions is { Length: > 0 } text
            ? new[] { new OpenAiMessage { Role = "system", Content = text } }
            : Array.Empty<OpenAiMessage>();

        // An empty or missing tool list sets both Tools and ToolChoice to null, so neither is
        // sent.
        return new OpenAiChatCompletionRequest
        {
            Model = options?.ModelId ?? _model,
            Messages = instructions.Concat(messages.SelectMany(ToWire)).ToArray(),
            Tools = tools is { Length: > 0 } ? tools : null,
            ToolChoice = tools is { Length: > 0 } ? "auto" : null,
            MaxCompletionTokens = options?.MaxOutputTokens ?? _maxTokens,
            ReasoningEffort = _reasoningEffort,
            Temperature = options?.Temperature,
        };
    }

    /// <summary>
    /// A message holding any FunctionResultContent becomes only tool messages, one per result, and
    /// its other contents are not sent. Two results give two tool messages.
    /// </summary>
    private static IEnumerable<OpenAiMessage> ToWire(ChatMessage message)
    {
        // Each tool result is a message of its own, answering its call by id.
        var results = message.Contents.OfType<FunctionResultContent>().ToArray();
        if (results.Length > 0)
        {
            // A string result is sent as it is; anything else is sent as its JSON text.
            return results.Select(r => new OpenAiMessage
            {
                Role = "tool",
                ToolCallId = r.CallId,
                Content = r.Result as string ?? JsonSerializer.Serialize(r.Result, AIJsonUtilities.DefaultOptions),
            });
        }

        // Arguments go out as JSON text; a null Arguments becomes the text "null".
        var calls = message.Contents.OfType<FunctionCallContent>()
            .Select(c => new OpenAiToolCall
            {
                Id = c.CallId,
                Function = new OpenAiFunctionCall { Name = c.Name, Arguments = JsonSerializer.Serialize(c.Arguments, AIJsonUtilities.DefaultOptions) },
            })
            .ToArray();
        return
        [
            new OpenAiMessage
            {
                // The role's own string, such as "user" or "assistant", is sent unchanged. Empty
                // text becomes null and is left out.
                Role = message.Role.Value,
                Content = message.Text is { Length: > 0 } messageText ? messageText : null,
                ToolCalls = calls.Length > 0 ? calls : null,
            }
        ];
    }

    private static ChatResponse ToChatResponse(OpenAiChatCompletionResponse response, string model)
    {
        // Only the first choice is read; any others are ignored.
        var choice = response.Choices.FirstOrDefault()
                     ?? throw new HttpRequestException("The language-model host sent no choices.");
        var contents = new List<AIContent>();
        // Text comes first in the contents, before any tool calls.
        if (!string.IsNullOrEmpty(choice.Message.Content))
        {
            contents.Add(new TextContent(choice.Message.Content));
        }

        foreach (var call in choice.Message.ToolCalls ?? [])
        {
            // A call with empty or missing arguments gets an empty dictionary instead of a parse
            // failure.
            var arguments = string.IsNullOrEmpty(call.Function.Arguments)
                ? new Dictionary<string, object?>()
                : JsonSerializer.Deserialize<Dictionary<string, object?>>(call.Function.Arguments!, AIJsonUtilities.DefaultOptions);
            contents.Add(new FunctionCallContent(call.Id, call.Function.Name, arguments));
        }

        // The reply's arrival stands as its time; its id names the message it holds.
        var received = DateTimeOffset.UtcNow;
        // The host's completion id serves as both the message id and the response id.
        return new ChatResponse(new ChatMessage(ChatRole.Assistant, contents) { MessageId = response.Id, CreatedAt = received })
        {
            ResponseId = response.Id,
            CreatedAt = received,
            ModelId = model,
            FinishReason = choice.FinishReason switch
            {
                "stop" => ChatFinishReason.Stop,
                "tool_calls" => ChatFinishReason.ToolCalls,
                "length" => ChatFinishReason.Length,
                "content_filter" => ChatFinishReason.ContentFilter,
                null => null,
                var other => new ChatFinishReason(other),
            },
            Usage = response.Usage == null
                ? null
                : new UsageDetails
                {
                    InputTokenCount = response.Usage.PromptTokens,
                    OutputTokenCount = response.Usage.CompletionTokens,
                    TotalTokenCount = response.Usage.TotalTokens,
                },
        };
    }
}
