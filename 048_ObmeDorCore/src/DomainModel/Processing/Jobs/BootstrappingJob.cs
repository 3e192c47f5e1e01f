/*
 * Adapts a synchronous CreateChildren to the async bootstrapping contract. Cancellation is checked
 * once before the call, and the resulting exception is thrown synchronously, so the awaiting job
 * catches it as a cancellation.
 */
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class BootstrappingJob : AsyncBootstrappingJob
    {
        protected abstract void CreateChildren(ILogger logger);

        protected override Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            CreateChildren(logger);

            return Task.CompletedTask;
        }
    }
}
