using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    /// <summary>
    /// Single job whose work runs synchronously in PerformAction; state, times and result are kept
    /// as for AsyncJob.
    /// </summary>
    public abstract class Job : AsyncJob
    {
        protected abstract void PerformAction(ILogger logger, CancellationToken cancellationToken);

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            PerformAction(logger, cancellationToken);
            return Task.CompletedTask;
        }
    }
}
