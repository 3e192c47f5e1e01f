/*
 * Ten conversation content kinds, numbered 0 to 9 in declaration order. Inserting a member shifts
 * every later value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum ConversationContentType
{
	Prompt,
	Text,
	ApprovalRequest,
	ApprovalResponse,
	ToolRequest,
	ToolResponse,
	Reasoning,
	Error,
	Cancellation,
	UnexpectedError
}
