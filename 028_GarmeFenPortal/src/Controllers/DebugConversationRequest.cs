/*
 * Request body naming a copilot mode, prior messages, an optional resource id and an optional
 * system prompt.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Copilot;
using GarmeFen.Portal.Controllers.Copilot;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record DebugConversationRequest(
    CopilotMode Mode,
    List<MessageViewModel> Messages,
    Guid? ActiveResource,
    string? SystemPrompt)
{
}
