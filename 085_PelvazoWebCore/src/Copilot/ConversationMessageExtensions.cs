/*
 * Converts stored conversation messages and user approval decisions into Microsoft.Extensions.AI
 * chat messages. Each message keeps its id and has its role mapped one to one. Each content item
 * becomes the matching AIContent type, with tool arguments and results parsed back from their JSON
 * strings.
 */
using Microsoft.Extensions.AI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using BiChatRole = GarmeFen.Core.Copilot.MessageRole;

namespace Pelvazo.Web.Core.Copilot;

public static class ConversationMessageExtensions
{
	public static ChatMessage[] ToChatMessages(this IEnumerable<ConversationMessage> conversation) =>
		[.. conversation.Select(ToChatMessage)];

	private static ChatMessage ToChatMessage(ConversationMessage message) =>
		new(ToChatRole(message.Role), message.Content.Select(ToAIContent).ToArray()) { MessageId = message.Id };

	/// <summary>
	/// A role other than User, Assistant or Tool throws instead of falling back to a default.
	/// </summary>
	private static ChatRole ToChatRole(BiChatRole role) => role switch
	{
		BiChatRole.User => ChatRole.User,
		BiChatRole.Assistant => ChatRole.Assistant,
		BiChatRole.Tool => ChatRole.Tool,
		_ => throw new ArgumentOutOfRangeException(),
	};

	private static AIContent ToAIContent(MessageContent content)
	{
		AIContent result;
		switch (content.ContentType)
		{
			case ContentType.Text:
				result = new TextContent(content.Text);
				break;
			case ContentType.Reasoning:
				result = new TextReasoningContent(content.Text);
				break;
			case ContentType.ToolRequest:
				// Arguments become a dictionary for the function call, while a tool response keeps
				// its result as a raw JsonElement.
				result = new FunctionCallContent(content.CallId, content.ToolName,
					JsonSerializer.Deserialize<IDictionary<string, object>>(content.ToolArguments));
				break;
			case ContentType.ToolResponse:
				result = new FunctionResultContent(content.CallId,
					JsonSerializer.Deserialize<JsonElement>(content.ToolResult));
				break;
			default: throw new ArgumentOutOfRangeException();
		}
		return result;
	}

	/// <summary>
	/// Only ApprovalDecisions produce a message; any other input, such as a prompt, yields an empty
	/// sequence.
	/// </summary>
	public static IEnumerable<ChatMessage> ToApprovalMessages(this UserInput input) =>
		input is ApprovalDecisions approvals ? [ToApprovalMessage(approvals)] : [];

	private static ChatMessage ToApprovalMessage(ApprovalDecisions approvals) =>
		new(ChatRole.User, [.. approvals.Decisions.Select(ToToolApprovalResponse)])
		{
			MessageId = approvals.MessageId
		};

	/// <summary>
	/// Each decision goes back as a user-role approval response wrapping a rebuilt function call.
	/// If the argument JSON is null, the call's arguments are null too.
	/// </summary>
	private static AIContent ToToolApprovalResponse(ApprovalDecision decision) =>
		new ToolApprovalResponseContent(
			decision.RequestId,
			decision.Approved,
			new FunctionCallContent(
				decision.CallId,
				decision.ToolName,
				decision.ArgumentsJson != null
					? JsonSerializer.Deserialize<IDictionary<string, object>>(decision.ArgumentsJson)
					: null)
		) { Reason = decision.Reason };
}
