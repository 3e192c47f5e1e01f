/*
 * Gives a chat client for a Copilot context with debug overrides.
 */
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public interface ICopilotChatProvider
    {
        IChatClient GetClient(CopilotContext context, CopilotChatOverrides debugOverrides);
    }
}
