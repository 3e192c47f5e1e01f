/*
 * Refresher that does no work: RefreshInputSchema ignores its logger and token and returns an
 * already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    internal class NullLoaderInputSchemaRefresher : ILoaderInputSchemaRefresher
    {
        public Task RefreshInputSchema(ILogger logger, CancellationToken cancellationToken)
            => Task.CompletedTask;
    }
}
