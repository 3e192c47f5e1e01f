/*
 * Runs a job's children one after another, in enumeration order. Once the job's Result stops being
 * Success, later children get an already-canceled token, and canceling the children reruns the
 * loop with every child canceled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

public abstract class AggregateJob : JobWithChildren
{
    protected override async Task PerformActionAsync(
        ILogger logger,
        CancellationToken cancellationToken)
    {
        foreach (var c in Jobs)
        {
            await c.RunAsync(logger, GetTokenForJob(cancellationToken))
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Result is read before each child starts, so a change after child 1 affects child 2 onward.
    /// </summary>
    private CancellationToken GetTokenForJob(CancellationToken cancellationToken)
    {
        return Result is JobResult.Success
            ? cancellationToken
            : new CancellationToken(canceled: true);
    }


    public override IReadOnlyList<IJob> Jobs => Children.ToList();

    protected override Task CancelChildrenAsync(ILogger logger)
    {

        return PerformActionAsync(logger, new CancellationToken(canceled: true));
    }

    protected abstract IEnumerable<IJob> Children { get; }
}
