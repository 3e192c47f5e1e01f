using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// What the user sends in one turn of a conversation, under the id of the message it becomes: a
/// prompt, or the decisions on tool calls that waited for approval.
/// </summary>
public abstract record UserInput(string MessageId, DateTime Created);

public record UserPrompt(string MessageId, DateTime Created, string Text) : UserInput(MessageId, Created);

public record ApprovalDecisions(string MessageId, DateTime Created, IReadOnlyList<ApprovalDecision> Decisions)
    : UserInput(MessageId, Created);

/// <summary>
/// The user's answer to one approval request: the tool call it concerns (with its arguments as
/// JSON, if any) and whether, and why, it may run.
/// </summary>
public record ApprovalDecision(string RequestId, string CallId, string ToolName, bool Approved, string Reason, string ArgumentsJson);
