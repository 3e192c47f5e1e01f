/*
 * Reads a user's chat sessions and a conversation's entries, updates a conversation with new user
 * input and returns its transcript, and pins or unpins a conversation.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.AI;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Copilot
{
    public interface IConversationStateProvider
    {
        IReadOnlyList<ChatSession> GetUserSessions(User user);
        IReadOnlyList<ConversationEntry> GetConversationEntries(User user, Guid conversationId);
        Transcript UpdateConversation(Guid conversationId, UserInput input, CopilotContext context);
        void SetConversationPin(User user, Guid conversationId, bool pinned);
    }
}
