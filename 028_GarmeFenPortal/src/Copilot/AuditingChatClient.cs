/*
 * Wraps a chat client so that each completed turn, streamed or not, is summarised and handed to a
 * background runner instead of being awaited. Both response methods materialise the incoming
 * messages once, read a start time from the injected clock, collect the response's text and
 * tool-call items and its token counts, then call ReportTurn, which builds a
 * CopilotTurnDiagnostics from the user messages and those figures. The nested background action
 * either logs the counts locally or posts the record to the API service, depending on the cloud
 * setting, and does not rethrow posting failures.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using System.Linq;
using System.Runtime.CompilerServices;
using GarmeFen.Core;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Time;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// An <see cref="IChatClient"/> decorator that records per-turn diagnostics:
/// the full transcript, response timing, and token usage. The record is posted
/// to the API service in the background, so the completion isn't delayed.
/// </summary>
public class AuditingChatClient( IChatClient innerClient, IBackgroundRunner backgroundRunner,
        TenantAlias tenantAlias, IUserProvider userProvider, IClock clock ) : DelegatingChatClient( innerClient )
{
    /// <summary>
    /// Primary-constructor parameters kept in fields for use by the response methods and
    /// ReportTurn.
    /// </summary>
    private IBackgroundRunner runner = backgroundRunner;
    private TenantAlias tenant = tenantAlias;
    private IUserProvider users = userProvider;
    private IClock timeSource = clock;

    public override async Task<ChatResponse> GetResponseAsync( IEnumerable<ChatMessage> messages,
            ChatOptions? options = null, CancellationToken cancellationToken = default )
    {
        // Read before the inner call so the recorded span covers the whole model round trip;
        // EndTime is read later inside ReportTurn.
        DateTime startTime = timeSource.UtcNow;
        // Materialising once lets the same messages go to the inner client and to ReportTurn
        // without enumerating the caller's sequence twice.
        ChatMessage[] messageArray = messages.ToArray();

        ChatResponse response = await base.GetResponseAsync( messageArray, options, cancellationToken ).ConfigureAwait( false );
        // Lazy, and holds nulls for unaudited content such as usage items; it is evaluated and
        // filtered only inside ReportTurn.
        var turnContents = response.Messages.SelectMany( m => m.Contents ).Select( TurnContent );
        // A response without usage records zero input and output tokens, while the cached and
        // reasoning counts stay null.
        ReportTurn( messageArray, startTime, turnContents, response.Usage?.InputTokenCount ?? 0, response.Usage?.OutputTokenCount ?? 0,
                response.Usage?.CachedInputTokenCount, response.Usage?.ReasoningTokenCount, response.ModelId, response.FinishReason?.Value );
        return response;
    }

    public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync( IEnumerable<ChatMessage> messages,
            ChatOptions? options = null, [EnumeratorCancellation]CancellationToken cancellationToken = default )
    {
        ChatMessage[] messageArray = messages.ToArray();
        DateTime startTime = timeSource.UtcNow;
        var turnContents = new List<TurnContent>();
        long inputTokens = 0, outputTokens = 0;
        long? cachedInputTokens = 0, reasoningTokens = 0;
        string? model = null, finishReason = null;

        // Code after this loop runs only if the caller enumerates the stream to its end; stopping
        // early or an exception leaves the turn unreported.
        await foreach( var update in base.GetStreamingResponseAsync( messageArray, options, cancellationToken ).ConfigureAwait( false ) ) {
            // Keeps the first non-null model id seen.
            model ??= update.ModelId;
            // Overwritten on every update, so the record holds whatever the final update carries,
            // including null.
            finishReason = update.FinishReason?.ToString();

            // Unaudited items map to null and are dropped here.
            turnContents.AddRange( update.Contents.Select( TurnContent ).NotNull() );

            // Usage can arrive split across updates, so counts are summed: two usage items
            // reporting 10 and 5 input tokens record 15.
            foreach( var usage in update.Contents.OfType<UsageContent>() ) {
                inputTokens += usage.Details.InputTokenCount ?? 0;
                outputTokens += usage.Details.OutputTokenCount ?? 0;
                cachedInputTokens += usage.Details.CachedInputTokenCount ?? 0;
                reasoningTokens += usage.Details.ReasoningTokenCount ?? 0;
            }

            // Each update is passed on unchanged after it has been inspected.
            yield return update;
        }

        ReportTurn( messageArray, startTime, turnContents, inputTokens, outputTokens, cachedInputTokens, reasoningTokens, model, finishReason );
    }

    /// <summary>Summarises a content item for the audit record; null for content we don't audit.</summary>
    private static TurnContent? TurnContent( AIContent content ) => content switch {
        FunctionCallContent call => new TurnContent( call.Name, ContentType.ToolCall ),
        TextContent text => new TurnContent( text.Text, ContentType.Text ),
        _ => null,
    };

    private void ReportTurn( ChatMessage[] messageArray, DateTime startTime, IEnumerable<TurnContent> turnContents,
        long inputTokens, long outputTokens, long? cachedInputTokens = null, long? reasoningTokens = null,
        string? model = null, string? finishReason = null )
    {
        // Requires at least one user message, since First throws otherwise; the earliest user
        // message's id serves as the conversation id.
        var conversationId = messageArray.First( m => m.Role == ChatRole.User ).MessageId;
        var (parentMessage, latestMessage) = LastTwoUserMessages( messageArray );

        var diagnostics = new CopilotTurnDiagnostics {
            Instance = tenant,
            ConversationId = conversationId,
            UserId = users.User.DisplayId,
            TurnId = latestMessage.MessageId ?? Guid.NewGuid().ToString(),
            ParentTurnId = parentMessage?.MessageId,
            Content = new[] { new TurnContent( latestMessage.Text, ContentType.User ) }.Concat( NormalizeContent( turnContents ) ).ToArray(),
            StartTime = startTime,
            EndTime = timeSource.UtcNow,
            InputTokens = inputTokens,
            OutputTokens = outputTokens,
            CachedInputTokens = cachedInputTokens,
            ReasoningTokens = reasoningTokens,
            Model = model,
            FinishReason = finishReason,
        };

        // Hands the record to the background runner and returns without awaiting delivery.
        runner.Run<RecordTurnDiagnostics, CopilotTurnDiagnostics>( diagnostics );
    }

    /// <summary>Returns the user messages for the turn being recorded: the turn itself and its parent (if any).</summary>
    private static (ChatMessage? Parent, ChatMessage Latest) LastTwoUserMessages( ChatMessage[] messageArray )
    {
        // For system, user A, assistant, user B this gives latest B and parent A; with a single
        // user message the parent is null.
        var userMessages = messageArray.Where( m => m.Role == ChatRole.User ).ToArray();
        var latestMessage = userMessages[userMessages.Length - 1];
        var parentMessage = userMessages.Length > 1 ? userMessages[userMessages.Length - 2] : null;
        return (parentMessage, latestMessage);
    }

    /// <summary>Concatenates consecutive text chunks of a streamed response into single content items.</summary>
    private static IEnumerable<TurnContent> NormalizeContent( IEnumerable<TurnContent> contents )
    {
        // Text batches collapse into one item joined with no separator, so chunks "Hel" and "lo"
        // become "Hello"; tool-call batches pass through item by item.
        return contents.NotNull().BatchBy( c => c.Type )
            .SelectMany( b => b.Key == ContentType.Text
                ? new[] { new TurnContent( b.Select( c => c.Content ).Join( string.Empty ), ContentType.Text ) }
                : (IEnumerable<TurnContent>)b );
    }

    /// <summary>
    /// Singleton background action that posts the record to the API service with a dependency
    /// injected client.
    /// </summary>
    [SingleInstance]
    private class RecordTurnDiagnostics : IBackgroundAction<CopilotTurnDiagnostics>
    {
        /// <summary>
        /// One instance is shared, so these injected services serve every recorded turn.
        /// </summary>
        private IApiServiceClient apiServiceClient;
        private IIsInCloudSetting isInCloud;
        private Serilog.ILogger logger;

        public RecordTurnDiagnostics( IApiServiceClient apiServiceClient, IIsInCloudSetting isInCloud, Serilog.ILogger logger )
        {
            this.apiServiceClient = apiServiceClient;
            this.isInCloud = isInCloud;
            this.logger = logger;
        }

        public async Task Run( CopilotTurnDiagnostics diagnostics )
        {
            // Only worth sending to the API service when it's there to receive it;
            // otherwise the record stays in the local log.
            if( !isInCloud.Value ) {
                logger.Information( "Copilot turn {TurnId} used {InputTokens} input ({CachedInputTokens} cached), {OutputTokens} output, {ReasoningTokens} reasoning on {Model}",
                    diagnostics.TurnId, diagnostics.InputTokens, diagnostics.CachedInputTokens, diagnostics.OutputTokens, diagnostics.ReasoningTokens, diagnostics.Model );
                return;
            }

            try {
                // No cancellation token is passed; the post is not tied to the chat request that
                // produced the record.
                await apiServiceClient.SendCopilotTurnDiagnostics( diagnostics, CancellationToken.None ).ConfigureAwait( false );
            } catch( Exception ex ) {
                // Failures are logged as a warning and not rethrown, so a failed post never
                // propagates to the background runner.
                logger.Warning( ex, "Failed to post copilot turn diagnostics for turn {TurnId}", diagnostics.TurnId );
            }
        }
    }
}
