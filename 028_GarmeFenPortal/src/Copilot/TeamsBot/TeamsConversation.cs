/*
 * Immutable record linking a Teams conversation to its bot environment and user, stamped in UTC on
 * creation and on each WithLastUpdated call.
 */
using System;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public record TeamsConversation(
    string ConversationId,
    TeamsBotEnvironment BotEnvironment,
    string UserId,
    DateTimeOffset LastUpdated
)
{
    public static TeamsConversation Create(string conversationId, TeamsBotEnvironment botEnvironment,string userId) =>
        new TeamsConversation(
            conversationId,
            botEnvironment,
            userId,
            DateTimeOffset.UtcNow);
    
    /// <summary>
    /// Builds a new copy with `with`; the original keeps its old timestamp, so only the returned
    /// value is updated.
    /// </summary>
    public TeamsConversation WithLastUpdated() => this with { LastUpdated = DateTimeOffset.UtcNow };
}

public record ApiErrorPart(int StatusCode, string? Body) : TeamsBotMessagePart;
