/*
 * Asynchronously evaluates an AI notification configuration, with a separate test evaluation; both
 * take a cancellation token so the work can stop early.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot.Notifications;

namespace GarmeFen.Portal.Copilot.Notifications
{
    public interface IAINotificationEvaluator
    {
        Task Evaluate(AINotificationConfig config, CancellationToken cancellationToken);
        Task TestEvaluate(AINotificationConfig config, CancellationToken cancellationToken);
    }
}
