/*
 * Creates the processing-time-limit failure reason, as one shared Autofac instance registered only
 * under its context's factory interface.
 */
using Autofac.AttributeExtensions;
using global::GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(
    As = [typeof(IModellerTaskFailureReasonFactory<ProcessingTimeLimitExceededFailureContext>)])]
public class ProcessingTimeLimitExceededFailureReasonFactory
    : IModellerTaskFailureReasonFactory<ProcessingTimeLimitExceededFailureContext>
{
    public IModellerTaskFailureReason Create(ProcessingTimeLimitExceededFailureContext context)
    {
        // The memberless context carries nothing, so it is ignored.
        return new ProcessingTimeLimitExceededFailureReason();
    }
}
