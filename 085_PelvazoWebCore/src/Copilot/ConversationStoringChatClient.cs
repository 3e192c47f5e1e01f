using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using Microsoft.Extensions.AI;
using Pelvazo.Time;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// A chat client that stores what the model answers in the context's stored conversation: the reply's updates pass
/// through an <see cref="AgentChatResponseAsyncEnumerator"/>, which appends them to the chat store when the stream
/// ends (or fails). A whole-reply request is served from the same stream.
/// </summary>
internal class ConversationStoringChatClient : DelegatingChatClient
{
    private readonly CopilotContext _context;
    private readonly IChatMessageRepository _store;
    private readonly ICopilotToolProvider _tools;
    private readonly IClock _clock;

    public ConversationStoringChatClient(IChatClient innerClient, CopilotContext context, IChatMessageRepository store,
        ICopilotToolProvider tools, IClock clock)
        : base(innerClient)
    {
        _context = context;
        _store = store;
        _tools = tools;
        _clock = clock;
    }

    public override IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages,
        ChatOptions? options = null, CancellationToken cancellationToken = default)
        => new StoringStream(this, messages, options);

    public override Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null,
        CancellationToken cancellationToken = default)
        => GetStreamingResponseAsync(messages, options, cancellationToken).ToChatResponseAsync(cancellationToken);

    private IAsyncEnumerable<ChatResponseUpdate> InnerStream(IEnumerable<ChatMessage> messages, ChatOptions? options,
        CancellationToken cancellationToken)
        => base.GetStreamingResponseAsync(messages, options, cancellationToken);

    private sealed class StoringStream(ConversationStoringChatClient client, IEnumerable<ChatMessage> messages, ChatOptions? options)
        : IAsyncEnumerable<ChatResponseUpdate>
    {
        public IAsyncEnumerator<ChatResponseUpdate> GetAsyncEnumerator(CancellationToken cancellationToken = default)
            => new AgentChatResponseAsyncEnumerator(
                client.InnerStream(messages, options, cancellationToken).GetAsyncEnumerator(cancellationToken),
                client._context, client._store, client._tools, client._clock);
    }
}
