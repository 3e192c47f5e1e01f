/*
 * Sends a SlackMessage asynchronously, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules
{
    public interface ISlackDistributor
    {
        Task Distribute(SlackMessage distributionInfo, CancellationToken cancellationToken);
    }
}
