/*
 * Chooses, per conversation, whether chat calls are stored: a context without a stored
 * conversation id keeps the inner client, and any other context gets a
 * ConversationStoringChatClient sharing the injected repository, tool provider and clock.
 */
using Autofac.AttributeExtensions;

using Microsoft.Extensions.AI;

using System;

using GarmeFen.Core.Copilot;
using Pelvazo.Time;

namespace Pelvazo.Web.Core.Copilot
{
    /// <summary>
    /// Autofac registers one shared instance of this class as ICopilotStorage.
    /// </summary>
    [SingleInstance(As = new Type[] { typeof(ICopilotStorage) })]
    public class CopilotStorage : ICopilotStorage
    {
        IChatMessageRepository store;
        ICopilotToolProvider tools;
        IClock clock;

        public CopilotStorage(IChatMessageRepository store, ICopilotToolProvider tools, IClock clock)
        {
            this.store = store;
            this.tools = tools;
            this.clock = clock;
        }

        public IChatClient ConversationStorage(IChatClient innerClient, CopilotContext context)
        {
            if (context.StoredConversationId == Guid.Empty)
            {
                return innerClient;
            }

            return new ConversationStoringChatClient(innerClient, context, this.store, this.tools, this.clock);
        }
    }
}
