/*
 * Adds a blocking Run to jobs that waits for RunAsync to finish and rethrows any failure directly,
 * not wrapped in an AggregateException.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.Jobs
{
    public static class JobExtensions
    {
        public static void Run(this IJob job, ILogger logger, CancellationToken cancellationToken)
        {
            job.RunAsync(logger, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}
