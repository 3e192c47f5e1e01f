/*
 * Declares one job for parallel running, along with the jobs it depends on, its constraints and
 * its error behavior.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public interface IParallelJobDefinition
    {
        IJob Job { get; }
        IEnumerable<IJob> Dependencies { get; }
        IEnumerable<IJobConstraint> Constraints { get; }
        JobErrorBehavior ParallelErrorBehavior { get; }
    }
}
