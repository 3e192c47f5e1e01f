/*
 * Stores chat conversations per user: every member takes the User, and all but GetUserSessions
 * also take a conversation Guid.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Copilot;

public interface IChatMessageRepository
{
    IReadOnlyList<ChatSession> GetUserSessions(User user);

    IReadOnlyList<ConversationEntry> GetEntries(User user, Guid conversationId);

    bool MessageExists(User user, Guid conversationId, string messageId);

    void AppendMessages(User user, Guid conversationId, IReadOnlyList<ConversationEntry> messages);

    /// <summary>
    /// Branches a conversation at a given entry; UpdateSessionPin sets a session's pinned flag on
    /// or off.
    /// </summary>
    void CreateBranch(User user, Guid conversationId, ConversationEntry message);

    void UpdateSessionPin(User user, Guid conversationId, bool pinned);
}
