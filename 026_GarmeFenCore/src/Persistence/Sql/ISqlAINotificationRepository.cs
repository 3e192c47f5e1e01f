using GarmeFen.Core.Copilot.Notifications;

namespace GarmeFen.Core.Persistence.Sql;

/// <summary>
/// The AI notification store in the portal database, without the retry wrapper (RetryingAINotificationRepository
/// wraps it as the registered <see cref="IAINotificationRepository"/>).
/// </summary>
public interface ISqlAINotificationRepository : IAINotificationRepository
{
}
