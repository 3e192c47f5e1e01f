/*
 * Carries a conversation id and message text; both start empty rather than null.
 */
namespace GarmeFen.Portal.Controllers;

public class TeamsBotMessageRequest
{
	public string ConversationId { get; set; } = string.Empty;
	public string Message { get; set; } = string.Empty;
}
