#nullable enable
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public interface ICopilotStorage
    {
        /// <summary>
        /// Provides a ChatClient middleware that stores Copilot conversations.
        /// </summary>
        IChatClient ConversationStorage(IChatClient innerClient, CopilotContext context);
    }
}
