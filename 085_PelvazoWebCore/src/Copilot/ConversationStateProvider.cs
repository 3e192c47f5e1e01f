/*
 * Stores each user input for a conversation and rebuilds the model transcript from the stored
 * entries. UpdateConversation writes the input, reloads every entry and splits the entries into
 * turns at prompts. It converts the earlier turns that completed cleanly into prior messages and
 * keeps the last turn apart as the current one. Tool calls and outputs survive only while their
 * data can still be found in the tool-result cache.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Copilot;

[SingleInstance(As = [typeof(IConversationStateProvider)])]
public class ConversationStateProvider : IConversationStateProvider
{
	public ConversationStateProvider(IChatMessageRepository chatRepository, IToolResultCache toolResultCache)
	{
		_chatRepository = chatRepository;
		_toolResultCache = toolResultCache;
	}

	public IReadOnlyList<ChatSession> GetUserSessions(User user) => _chatRepository.GetUserSessions(user);

	public IReadOnlyList<ConversationEntry> GetConversationEntries(User user, Guid conversationId) =>
		_chatRepository.GetEntries(user, conversationId);

	public Transcript UpdateConversation(Guid conversationId, UserInput input, CopilotContext context)
	{
		// The input is stored before the entries are reloaded, so the turn it starts or answers is
		// among the entries read back.
		StoreUserInput(context.User, conversationId, input);
		IReadOnlyList<ConversationEntry>[] turns = _chatRepository.GetEntries(context.User, conversationId)
			.BatchOnNext(c => c.ContentType == MessageContentType.Prompt).ToArray();
		// An earlier turn is skipped if it holds an approval-request or exception entry, or if any
		// approval request id in it lacks a response. The current turn is never filtered this way.
		IEnumerable<ConversationMessage> messages =
			[.. turns[..^1].Where(turn => IsValidTurn(turn) && !IsPendingApproval(turn)).SelectMany(turn => ToMessages(turn, context))];
		return new(messages.ToArray(), ToMessages(turns[^1], context));
	}

	private void StoreUserInput(User user, Guid conversationId, UserInput input)
	{
		// A prompt whose message id is already stored is saved as a new branch instead of being
		// appended. Approval decisions are always appended.
		if (input is UserPrompt prompt && _chatRepository.MessageExists(user, conversationId, prompt.MessageId))
			_chatRepository.CreateBranch(user, conversationId, ConversationEntries.Prompt(prompt.MessageId, prompt.Created, prompt.Text));
		else
			_chatRepository.AppendMessages(user, conversationId, ToConversationEntries(input));
	}

	private static ConversationEntry[] ToConversationEntries(UserInput input) => input switch
	{
		UserPrompt prompt => [ConversationEntries.Prompt(prompt.MessageId, prompt.Created, prompt.Text)],
		ApprovalDecisions approvals => [.. approvals.Decisions.Select(d => ConversationEntries.ApprovalResponse(approvals.MessageId, approvals.Created, d.RequestId, d.CallId, d.ToolName, d.Approved, d.Reason))],
		_ => throw new ArgumentOutOfRangeException(nameof(input)),
	};

	/// <summary>
	/// Entries are grouped by message id, and any message left with no content after filtering is
	/// dropped.
	/// </summary>
	private ConversationMessage[] ToMessages(IReadOnlyList<ConversationEntry> turn, CopilotContext context) =>
		[.. turn.BatchBy(c => c.MessageId).Select(m => ToConversationMessage(m, context)).Where(m => m.Content.Any())];

	private static bool IsValidTurn(IReadOnlyList<ConversationEntry> turn) => turn.None(IsInterrupt);

	private static bool IsInterrupt(ConversationEntry entry) => entry.ContentType is
		MessageContentType.ApprovalRequest or MessageContentType.ExceptionRaised;

	private static bool IsPendingApproval(IReadOnlyList<ConversationEntry> turn) =>
		turn.Where(c => c.ApprovalRequestId != null)
			.GroupBy(c => c.ApprovalRequestId)
			.Any(toolApproval => toolApproval.None(c => c.ContentType == MessageContentType.ApprovalResponse));

	private ConversationMessage ToConversationMessage(IGrouping<string, ConversationEntry> message, CopilotContext context)
	{
		// Approval and exception entries never reach the model messages.
		ConversationEntry[] transcript = [.. message.Where(IsTranscriptContent)];
		// Each call id is looked up in the cache once. A call id repeated within one message makes
		// ToDictionary throw.
		Dictionary<string, CachedToolCall> resolvedCalls = transcript.Select(c => c.CallId).NotNull()
			.ToDictionary(id => id, id => _toolResultCache.TryGet(id, context));
		// An entry whose call is no longer cached is dropped, so after eviction both a call and
		// its output vanish. Entries without a call id pass through.
		MessageContent[] messageContent = [.. transcript
			.Where(c => c.CallId == null || resolvedCalls[c.CallId] != null)
			.Select(c => ToMessageContent(c, c.CallId.Safe(id => resolvedCalls[id])))];
		return new(
			message.Key,
			GetContentMessageRole(message),
			messageContent);
	}

	private static bool IsTranscriptContent(ConversationEntry content) => content.ContentType is
		MessageContentType.Prompt or MessageContentType.ModelResponse or MessageContentType.Reasoning
			or MessageContentType.ToolCall or MessageContentType.ToolOutput;

	/// <summary>
	/// The role is read from the group's first entry, including entries that the transcript filter
	/// removes.
	/// </summary>
	private static MessageRole GetContentMessageRole(IGrouping<string, ConversationEntry> messageContent) =>
		messageContent.First().ContentType switch
		{
			MessageContentType.Prompt => MessageRole.User,
			MessageContentType.ToolOutput => MessageRole.Tool,
			_ => MessageRole.Assistant
		};

	private static MessageContent ToMessageContent(
		ConversationEntry content,
		CachedToolCall toolData) => new()
		{
			ContentType = content.ContentType switch
			{
				MessageContentType.Prompt or MessageContentType.ModelResponse => ContentType.Text,
				MessageContentType.Reasoning => ContentType.Reasoning,
				MessageContentType.ToolCall => ContentType.ToolRequest,
				MessageContentType.ToolOutput => ContentType.ToolResponse,
				_ => throw new ArgumentOutOfRangeException()
			},
			Created = content.Created,
			Text = content.Text,
			CallId = content.CallId,
			ToolName = content.ToolName,
			ToolArguments = content.ContentType == MessageContentType.ToolCall
				? JsonSerializer.Serialize(toolData.Call.Arguments, Microsoft.Extensions.AI.AIJsonUtilities.DefaultOptions)
				: null,
			ToolResult = content.ContentType == MessageContentType.ToolOutput
				? JsonSerializer.Serialize(toolData.Result, Microsoft.Extensions.AI.AIJsonUtilities.DefaultOptions)
				: null
		};

	public void SetConversationPin(User user, Guid conversationId, bool pinned) =>
		_chatRepository.UpdateSessionPin(user, conversationId, pinned);

	private IChatMessageRepository _chatRepository;
	private IToolResultCache _toolResultCache;
}
