/*
 * Asynchronous work pump that runs under a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Helpers
{
    public interface IDrainingWorkPump
    {
        Task Run(CancellationToken cancellationToken);
    }
}
