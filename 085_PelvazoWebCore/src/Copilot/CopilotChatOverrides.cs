namespace Pelvazo.Web.Core.Copilot;

using System;
using Microsoft.Extensions.AI;

/// <summary>
/// Caller-supplied per-request overrides for the Copilot chat surface.
/// </summary>
/// <remarks>
/// All fields are optional. The reasoning effort is parsed case-insensitively into
/// <see cref="ChatOptions.ReasoningEffort"/> values; an empty or unrecognised value yields null.
/// </remarks>
public record CopilotChatOverrides(string Model, string ReasoningEffort, string SystemPrompt)
{
	/// <summary>
	/// Every field null, so ParsedReasoningEffort is null too.
	/// </summary>
	static public readonly CopilotChatOverrides Empty = new(null, null, null);

	/// <summary>
	/// Types are fully qualified because the string property ReasoningEffort would be found first.
	/// Padded text such as " low" matches no case and yields null.
	/// </summary>
	public ReasoningEffort? ParsedReasoningEffort => ReasoningEffort switch
	{
		null or "" => null,
		var v when v.Equals("low", StringComparison.OrdinalIgnoreCase) => Microsoft.Extensions.AI.ReasoningEffort.Low,
		var v when v.Equals("medium", StringComparison.OrdinalIgnoreCase) => Microsoft.Extensions.AI.ReasoningEffort.Medium,
		var v when v.Equals("high", StringComparison.OrdinalIgnoreCase) => Microsoft.Extensions.AI.ReasoningEffort.High,
		_ => null,
	};
}
