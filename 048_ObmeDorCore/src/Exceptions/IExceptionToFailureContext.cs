/*
 * Builds a task failure context for a pipeline, tagged with whether the failure came from the
 * source or the warehouse.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Exceptions
{
    public interface IExceptionToFailureContext
    {
        ITaskFailureContext GetContext(IPipeline pipeline,
                                       OriginOfFailure originOfFailure);
    }
}
