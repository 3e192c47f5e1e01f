/*
 * Stores Teams AI notifications, each with a Guid id, and looks them up by user, by conversation,
 * by active status and by active status for a resource. Add, Update and Delete return nothing, so
 * the changes are not awaited.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsAiNotificationRepository
{
    TeamsAiNotification GetById(Guid id);
    IReadOnlyList<TeamsAiNotification> GetByUserId(string userId);
    IReadOnlyList<TeamsAiNotification> GetByConversation(string conversationId);
    IReadOnlyList<TeamsAiNotification> GetActive();
    IReadOnlyList<TeamsAiNotification> GetActiveByResourceId(Guid resourceId);
    void Add(TeamsAiNotification notification);
    void Update(TeamsAiNotification notification);
    void Delete(Guid id);
}
