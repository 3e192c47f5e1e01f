/*
 * Relays a streamed chat response unchanged while keeping each update that has content, then saves
 * those updates as conversation entries on disposal. MoveNextAsync records updates and notes any
 * exception with the clock time before rethrowing it. DisposeAsync persists before disposing the
 * source, so whatever arrived before a normal end, a failure or an abandoned loop is stored.
 * Storage batches updates by message id, merges text and reasoning, adds error entries for
 * unexpected finish reasons and maps the termination, if any, to a closing entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using TextContent = Microsoft.Extensions.AI.TextContent;
using GarmeFen.Core.Copilot;
using Pelvazo.Collections;
using Pelvazo.Time;

namespace Pelvazo.Web.Core.Copilot;

internal class AgentChatResponseAsyncEnumerator : IAsyncEnumerator<ChatResponseUpdate>
{
    /// <summary>
    /// Represents the terminating condition (if any) for the stream.
    /// </summary>
    /// <param name="Exception"></param>
    /// <param name="Occurred"></param>
    private record StreamTermination(Exception Exception, DateTime Occurred);

    private readonly IAsyncEnumerator<ChatResponseUpdate> _source;
    private CopilotContext _context;
    private IChatMessageRepository _store;
    private ICopilotToolProvider _tools;
    private IClock _clock;
    private readonly List<ChatResponseUpdate> _updates;
    /// <summary>
    /// Stays null unless MoveNextAsync caught an exception; when set, storeChatResponse maps it to
    /// a cancellation or error entry.
    /// </summary>
    private StreamTermination? _termination;

    public AgentChatResponseAsyncEnumerator(IAsyncEnumerator<ChatResponseUpdate> source, CopilotContext context,
        IChatMessageRepository store, ICopilotToolProvider tools, IClock clock)
    {
        _source = source;
        _context = context;
        _store = store;
        _tools = tools;
        _clock = clock;
        _updates = new();
    }

    /// <inheritdoc/>
    public async ValueTask<bool> MoveNextAsync()
    {
        try
        {
            if (!await _source.MoveNextAsync().ConfigureAwait(false))
                return false;
            recordUpdate(_source.Current);
            return true;
        }
        catch (Exception e)
        {
            // The exception is rethrown unchanged; recording it here lets DisposeAsync still store
            // why the stream stopped.
            _termination = new(e, _clock.UtcNow);
            throw;
        }
    }

    /// <summary>
    /// Records the provided update for later storage.
    /// </summary>
    /// <param name="update"></param>
    private void recordUpdate(ChatResponseUpdate update)
    {
        // Updates with no contents are dropped, so they reach neither the store nor the
        // finish-reason check in ToMessageContent.
        if (update.Contents.Any())
            _updates.Add(update);
    }

    /// <inheritdoc/>
    public ChatResponseUpdate Current => _source.Current;

    /// <inheritdoc/>
    public async ValueTask DisposeAsync()
    {
        // Update the database
        storeChatResponse();

        await _source.DisposeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Converts the results of persisted updates into the messages to store.
    /// </summary>
    private void storeChatResponse()
    {
        // Message entries come first and any termination entry last, and all of them go to the
        // store in a single AppendMessages call.
        ConversationEntry?[] messages =
        [
            .._updates.BatchBy(m => m.MessageId).SelectMany(ToMessageContent),
            .. _termination.Maybe(ToConversationEntry)
        ];
        _store.AppendMessages(_context.User, _context.StoredConversationId, messages);
    }

    private IEnumerable<ConversationEntry> ToMessageContent(IGrouping<string, ChatResponseUpdate>
        messageUpdates)
    {
        string messageId = messageUpdates.Key ?? Guid.NewGuid().ToString();
        // CreatedAt must be set on every recorded update, since the nullable Value throws
        // otherwise. Each text or reasoning batch is folded into one entry: "Hel" at t1 then "lo"
        // at t2 gives "Hello" with Resolved t2 and the first entry's other fields. Other batches
        // keep each entry.
        return messageUpdates.SelectMany(update => update.Contents, (update, content) =>
                ToContent(content, update.CreatedAt!.Value))
           .BatchBy(c => c?.ContentType)!
           .SelectMany<IGrouping<MessageContentType?, ConversationEntry>, ConversationEntry>(contents =>
                (contents.Key is MessageContentType.Reasoning or MessageContentType.Text
                    ? [contents.NotNull().Aggregate((acc, next) => acc with
                    {
                        Text = acc.Text + next.Text,
                        Resolved = next.Created
                    })]
                    : contents.NotNull()))
           .Concat(messageUpdates.Where(HasUnexpectedFinishReason)
           .Select(update => ConversationEntries.UnexpectedError(messageId, update.CreatedAt!.Value.UtcDateTime)));

        ConversationEntry? ToContent(AIContent content, DateTimeOffset created)
        {
            // Content types not listed map to null and are filtered out by NotNull; an approval
            // request is recorded only when its tool call is a function call.
            return content switch
            {
                ErrorContent error => ConversationEntries.Error(messageId, created.UtcDateTime, error.Message),
                TextContent text => ConversationEntries.Text(messageId, created.UtcDateTime, text.Text),
                TextReasoningContent reasoning => ConversationEntries.Reasoning(messageId, created.UtcDateTime,
                    reasoning.Text),
                FunctionCallContent call => ConversationEntries.ToolRequest(messageId, created.UtcDateTime, call.CallId,
                    call.Name,
                    _tools.GetDisplayName(call, _context)),
                FunctionResultContent result => ConversationEntries.ToolResponse(messageId, created.UtcDateTime,
                    result.CallId,
                    result.Exception?.Message),
                ToolApprovalRequestContent { ToolCall: FunctionCallContent call } approval =>
                    ConversationEntries.ApprovalRequest(messageId, created.UtcDateTime, approval.RequestId, call.CallId,
                        call.Name, _tools.GetDisplayName(call, _context)),
                _ => null,
            };
        }
    }

    /// <summary>
    /// Any finish reason other than ToolCalls or Stop adds one UnexpectedError entry per such
    /// update, dated by that update.
    /// </summary>
    private bool HasUnexpectedFinishReason(ChatResponseUpdate update)
    {
        return update.FinishReason is not null
               && update.FinishReason != ChatFinishReason.ToolCalls
               && update.FinishReason != ChatFinishReason.Stop;
    }

    private static ConversationEntry ToConversationEntry(StreamTermination termination)
    {
        // A cancelled stream becomes a cancellation entry, any other exception an error with its
        // message; both get a fresh GUID because a termination belongs to no message.
        return termination.Exception is OperationCanceledException
            ? ConversationEntries.Cancellation(Guid.NewGuid().ToString(), termination.Occurred)
            : ConversationEntries.UnexpectedError(Guid.NewGuid().ToString(), termination.Occurred,
                termination.Exception.Message);
    }
}
