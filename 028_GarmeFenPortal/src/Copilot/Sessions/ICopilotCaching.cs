/*
 * Wraps a chat client with tool-result caching tied to a copilot context.
 */
using Microsoft.Extensions.AI;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot.Sessions
{
    public interface ICopilotCaching
    {
        IChatClient ToolResultCaching(IChatClient innerClient, CopilotContext context);
    }
}
