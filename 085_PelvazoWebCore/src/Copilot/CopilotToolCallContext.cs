/*
 * Holds the identifier of a single copilot tool call.
 */
namespace Pelvazo.Web.Core.Copilot;

public record CopilotToolCallContext
{
	public required string CallId { get; init; }
}
