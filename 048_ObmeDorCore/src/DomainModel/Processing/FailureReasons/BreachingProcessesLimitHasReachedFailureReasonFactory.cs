/*
 * Builds the failure reason for a breaching-processes-limit context. Autofac keeps one shared
 * instance, registered only under the generic factory interface for that context.
 */
using Autofac.AttributeExtensions;
using global::GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(
    As = [typeof(IModellerTaskFailureReasonFactory<BreachingProcessesLimitHasReachedContext>)])]
public class BreachingProcessesLimitHasReachedFailureReasonFactory
    : IModellerTaskFailureReasonFactory<BreachingProcessesLimitHasReachedContext>
{
    public IModellerTaskFailureReason Create(BreachingProcessesLimitHasReachedContext context)
    {
        // The context passes straight through.
        return new BreachingProcessesLimitHasReachedFailureReason(context);
    }
}
