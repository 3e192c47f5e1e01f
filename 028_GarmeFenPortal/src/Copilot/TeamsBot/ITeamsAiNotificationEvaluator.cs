/*
 * Evaluates one Teams AI notification asynchronously, returning a NotificationEvaluationResult and
 * taking a cancellation token.
 */
using System.Threading.Tasks;
using System.Threading;

namespace GarmeFen.Portal.Copilot.TeamsBot;

public interface ITeamsAiNotificationEvaluator
{
    Task<NotificationEvaluationResult> Evaluate(TeamsAiNotification notification, CancellationToken cancellationToken);
}
