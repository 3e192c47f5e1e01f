/*
 * Describes one copilot tool around a delegate, pairing it with callbacks that take the function
 * call content and CopilotContext to produce captions, approval messages and cache invalidation
 * keys.
 */
using System;
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot;

public sealed record CopilotTool(Delegate Function)
{
	public Delegate Function { get; init; } = Function;
	/// <summary>
	/// Derived from the delegate's method, so renaming that method changes the tool name.
	/// </summary>
	public string ToolName => Function.Method.Name;
	public ToolCategory Category { get; init; }
	public required Func<FunctionCallContent, CopilotContext, string> Caption { get; init; }
	public Func<CopilotContext, bool> ShouldInclude { get; init; } = _ => true;
	public Func<FunctionCallContent, CopilotContext, string>? ApprovalRequestMessage { get; init; }
	public string Description { get; init; } = string.Empty;
	public Func<FunctionCallContent, CopilotContext, string> CacheInvalidationKey { get; init; }
		= (_, _) => string.Empty;
	public ToolRetentionPolicy RetentionPolicy { get; init; } = ToolRetentionPolicy.Discard;

	public void Deconstruct(out Delegate Function) => Function = this.Function;
}
