/*
 * Stores Teams conversations by string conversation id, with one AddOrUpdate method for saving
 * instead of separate add and update calls.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsConversationRepository
{
    TeamsConversation GetByConversationId(string conversationId);
    IReadOnlyList<TeamsConversation> GetAll();
    void AddOrUpdate(TeamsConversation conversation);
    void Delete(string conversationId);
}
