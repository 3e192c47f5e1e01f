/*
 * Defines one chat client accessor for each use: chatting, evaluating notifications and
 * summarizing.
 */
#nullable enable
using Microsoft.Extensions.AI;

namespace GarmeFen.Portal.Copilot
{
    public interface ICopilotClientProvider
    {
        IChatClient ForChat();
        IChatClient ForNotificationEvaluation();
        IChatClient ForSummarizing();
    }
}
