/*
 * Hands out chat clients for separate jobs; only the chat client takes an optional model override.
 */
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public interface ICopilotClientProvider
    {
        IChatClient ForChat(string? modelOverride = null);
        IChatClient ForNotificationEvaluation();
        IChatClient ForSummarizing();
        IChatClient ForSqlGeneration();
    }
}
