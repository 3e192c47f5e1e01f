/*
 * Maps a query plan generation context to its failure reason; registered as one shared instance
 * reachable through the generic factory interface for that context.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<QueryPlanGenerationFailureContext>)])]
public class QueryPlanGenerationFailureReasonFactory : IModellerTaskFailureReasonFactory<QueryPlanGenerationFailureContext>
{
    public IModellerTaskFailureReason Create(QueryPlanGenerationFailureContext context)
    {
        return new QueryPlanGenerationFailureReason(context);
    }
}
