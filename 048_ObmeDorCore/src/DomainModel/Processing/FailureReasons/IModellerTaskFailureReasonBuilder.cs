/*
 * Declares building a failure reason from any ITaskFailureContext.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public interface IModellerTaskFailureReasonBuilder
    {
        IModellerTaskFailureReason Build(ITaskFailureContext context);
    }
}
